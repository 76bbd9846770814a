{ "id": "koordinatarendszer", "categoryId": "MOZ/math", "settings": { "languages": ["en", "hu"], "skin": "Flat" }, "controlButtons": { "quiz": {} } }
