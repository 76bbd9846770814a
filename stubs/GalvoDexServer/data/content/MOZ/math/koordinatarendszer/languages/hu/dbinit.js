{ "title": "Koordináta-rendszer", "controlButtons": { "quiz": { "text": "Kvíz" } } }
