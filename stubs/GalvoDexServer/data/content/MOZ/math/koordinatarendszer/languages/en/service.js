var service = { "windows": { "quit": { "title": "Quit" } } };
