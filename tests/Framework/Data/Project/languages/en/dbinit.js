{ "title": "Quiz" }
