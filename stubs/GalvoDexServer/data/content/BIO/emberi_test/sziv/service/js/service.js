var service = {
	"settings": { "language": "en", "baseUrl": "http://www.galvodex.example/", "relatedImgAddress": "elnono3D" },
	"supportedLanguages": { "en": { "caption": "English", "captionHu": "Angol", "latin": true, "order": 1, "textDir": "ltr" } }
};
