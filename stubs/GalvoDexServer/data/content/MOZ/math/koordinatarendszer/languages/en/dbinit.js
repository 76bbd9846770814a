{ "title": "Coordinate system" }
