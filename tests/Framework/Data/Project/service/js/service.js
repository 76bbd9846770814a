var service = {
	"settings": { "language": "en", "baseUrl": "http://www.galvodex.example" },
	"supportedLanguages": {
		"hu": { "caption": "Magyar", "captionHu": "Magyar", "latin": true, "order": 1, "textDir": "ltr" },
		"en": { "caption": "English", "captionHu": "Angol", "latin": true, "order": 2, "textDir": "ltr" },
		"ar": { "caption": "Arabic", "captionHu": "Arab", "latin": false, "order": 3, "textDir": "rtl" }
	}
};
