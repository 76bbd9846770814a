{ "title": "3D menu" }
