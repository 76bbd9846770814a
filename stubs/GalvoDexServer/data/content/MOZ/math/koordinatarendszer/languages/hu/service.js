var service = { "windows": { "quit": { "title": "Kilépés" } } };
