{ "title": "The human heart" }
