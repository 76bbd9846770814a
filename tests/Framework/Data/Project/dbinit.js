{ "id": "quiz1", "categoryId": "MOZ/tool", "settings": { "languages": ["hu", "en"] } }
