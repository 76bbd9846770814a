var service = { "pages": { "search": { "title": "Search" } } };
