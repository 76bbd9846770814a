{ "id": "sziv", "categoryId": "BIO/emberi_test", "settings": { "languages": ["en"], "skin": "Flat" } }
