var service = {
	"pages": { "search": { "title": "Keresés" } },
	"windows": {
		"quit": { "title": "Kilépés", "message": "Biztosan kilép?", "yes": "Igen", "no": "Nem", "cancel": "Mégse" },
		"backToMenu3D": { "title": "3D menü", "message": "Visszatér a 3D menübe?", "yes": "Igen", "no": "Nem", "cancel": "Mégse" },
		"navigateToMenu3D": { "title": "3D menü", "message": "Megnyitja a 3D menüt?", "yes": "Igen", "no": "Nem", "cancel": "Mégse" },
		"openRelated": { "title": "Kapcsolódó jelenet", "message": "Megnyitja a kapcsolódó jelenetet?", "yes": "Igen", "no": "Nem", "cancel": "Mégse" },
		"loadFailed": { "title": "Sikertelen betöltés", "message": "A jelenetet nem sikerült betölteni. Újrapróbálja?", "yes": "Újra", "no": "Kilépés", "cancel": "Mégse" },
		"narrationLoading": { "title": "Narráció", "message": "A narráció töltődik. Lejátssza nélküle?", "yes": "Lejátszás", "no": "Várok", "cancel": "Mégse" },
		"accessForbidden": { "title": "Nincs hozzáférés", "message": "Ehhez a jelenethez nincs hozzáférése.", "yes": "Rendben", "no": "Kilépés", "cancel": "Mégse" },
		"unknownErrorContact": { "title": "Hiba", "message": "Hiba történt. Ír nekünk?", "yes": "Írok", "no": "Nem", "cancel": "Mégse" },
		"bigScreen": { "title": "Nagy képernyő", "message": "Ez a licenc nem nagy képernyőre szól.", "yes": "Rendben", "no": "Nem", "cancel": "Mégse" },
		"bigScreenBookLicence": { "title": "Nagy képernyő", "message": "A könyvlicenc nem nagy képernyőre szól.", "yes": "Rendben", "no": "Nem", "cancel": "Mégse" },
		"bigScreenStudent": { "title": "Nagy képernyő", "message": "A diáklicenc nem nagy képernyőre szól.", "yes": "Rendben", "no": "Nem", "cancel": "Kilépés" },
		"bigScreenFreeUser": { "title": "Nagy képernyő", "message": "Ingyenes felhasználó nem használhat nagy képernyőt.", "yes": "Rendben", "no": "Kilépés", "cancel": "Mégse" },
		"galvodexFreeLimitReached": { "title": "Heti keret", "message": "Ezen a héten minden ingyenes jelenetét megnyitotta. Újak ekkor jönnek: %LIMIT_RESET_DATE%.", "yes": "Prémium vásárlása", "no": "Bezárás", "cancel": "Mégse" },
		"galvodexOpenPremium": { "title": "Prémium jelenet", "message": "Ezen a héten még %REMAINING_SCENE_NUMBER% prémium jelenetet nyithat meg.", "yes": "Prémium vásárlása", "no": "Megnyitom", "cancel": "Mégse" },
		"galvodexRegisterAccount": { "title": "Bejelentkezés", "message": "A jelenet megnyitásához jelentkezzen be vagy regisztráljon.", "yes": "Bejelentkezés", "no": "Regisztráció", "cancel": "Mégse" }
	}
};
