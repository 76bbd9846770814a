{ "title": "Koordináta-rendszer" }
