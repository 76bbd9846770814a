var service = { "pages": { "search": { "title": "Keresés" } } };
