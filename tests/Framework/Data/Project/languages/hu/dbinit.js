{ "title": "Kvíz" }
