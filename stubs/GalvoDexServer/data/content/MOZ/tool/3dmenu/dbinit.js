{ "id": "3dmenu", "categoryId": "MOZ/tool", "settings": { "languages": ["en", "hu"], "skin": "Flat" } }
