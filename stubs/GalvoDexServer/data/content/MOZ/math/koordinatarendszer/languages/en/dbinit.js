{ "title": "Coordinate system", "controlButtons": { "quiz": { "text": "Quiz" } } }
