{ "title": "3D menü" }
