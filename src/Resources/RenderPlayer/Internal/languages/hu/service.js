var service = {
	"renderPlayer": {
		"errors": {
			"errorForbidden": "Ehhez a projekthez nincs hozzáférése.",
			"errorNotFound": "A projekt nem található.",
			"errorProxyAuthenticationRequired": "A proxy szerver felhasználónevet és jelszót kér.",
			"errorTimeout": "A szerver nem válaszolt időben.",
			"errorHostNotFound": "A szerver nem érhető el. Ellenőrizze az internetkapcsolatot.",
			"errorUnknown": "A projektet nem sikerült betölteni."
		}
	},
	"valdatroApp": {
		"ALLText": "Összes jelenet",
		"NEWText": "Új jelenetek",
		"FAVText": "Kedvencek",
		"RECText": "Legutóbbiak",
		"SUGText": "Ajánlott",
		"FOLText": "Földrajz",
		"KEMText": "Kémia",
		"BIOText": "Biológia",
		"MATText": "Matematika",
		"FIZText": "Fizika",
		"TCHText": "Technika",
		"TORText": "Történelem",
		"VIZText": "Vizuális kultúra",
		"header_title": "GalvoDex 3D",
		"login_button_text": "Belépés",
		"login_error": "Hibás e-mail vagy jelszó",
		"login_no_fill": "Adja meg az e-mail címét és jelszavát",
		"login_placeholder": "E-mail",
		"password_placeholder": "Jelszó",
		"login_toast": "Bejelentkezett",
		"logout": "Kijelentkezett",
		"search_placeholder": "Keresés",
		"search_results": "Találatok:",
		"no_search_result": "Nincs a keresésnek megfelelő jelenet",
		"favorites_empty": "Még nincsenek kedvencei",
		"recent_empty": "Még nem játszott le jelenetet",
		"favorite_deleted": "Kedvencek törölve",
		"recent_deleted": "Legutóbbiak törölve",
		"options_energy_enabled": "Energiatakarékos mód bekapcsolva",
		"options_energy_disabled": "Energiatakarékos mód kikapcsolva",
		"options_eu_server": "Európa",
		"options_us_server": "Egyesült Államok",
		"options_server_pick": "Válasszon szervert",
		"quit_title": "Kilépés",
		"quit_question": "Ki szeretne lépni?",
		"quit_yes": "Igen",
		"quit_no": "Nem",
		"profile_free": "Ingyenes felhasználó",
		"profile_premium": "Prémium felhasználó",
		"register_neccesary": "Töltse ki a kötelező mezőket",
		"register_failure": "A regisztráció nem sikerült. Próbálja újra.",
		"register_country_placeholder": "Ország"
	},
	"windows": {
		"galvodexOpenPremiumContentDialog": {
			"titleMessage": "Prémium jelenet",
			"dialogMessage": "Ezen a héten még %remainingSceneNum% prémium jelenetet nyithat meg. Vesz prémiumot?",
			"yesButton": "Prémium vásárlás",
			"noButton": "Megnyitás"
		},
		"galvodexRegisterNewAccountDialog": {
			"titleMessage": "Belépés",
			"dialogMessage": "Lépjen be vagy regisztráljon a jelenet megnyitásához.",
			"yesButton": "Belépés",
			"noButton": "Regisztráció"
		},
		"galvodexFreeLimitReachedDialog": {
			"titleMessage": "Elérte a heti korlátot",
			"dialogMessage": "Ezen a héten minden jelenetét megnyitotta. A korlát %limitResetDate% napon újraindul.",
			"yesButton": "Prémium vásárlás"
		},
		"game": {
			"title": "Játék"
		}
	}
};
