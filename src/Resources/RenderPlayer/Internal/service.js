var service = {
	"settings": { "language": "en", "skin": "Flat", "baseUrl": "http://www.galvodex.example/" },
	"supportedLanguages": {
		"EN": { "caption": "English", "captionHu": "Angol", "latin": true, "arNum": false, "order": 1, "textDir": "ltr" },
		"HU": { "caption": "Magyar", "captionHu": "Magyar", "latin": true, "arNum": false, "order": 2, "textDir": "ltr" },
		"AR": { "caption": "العربية", "captionHu": "Arab", "latin": false, "arNum": true, "order": 3, "textDir": "rtl" }
	}
};
