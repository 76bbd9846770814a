var service = {
	"pages": { "search": { "title": "Search" } },
	"windows": {
		"quit": { "title": "Quit", "message": "Do you want to quit?", "yes": "Yes", "no": "No", "cancel": "Cancel" },
		"backToMenu3D": { "title": "3D menu", "message": "Do you want to go back to the 3D menu?", "yes": "Yes", "no": "No", "cancel": "Cancel" },
		"navigateToMenu3D": { "title": "3D menu", "message": "Do you want to open the 3D menu?", "yes": "Yes", "no": "No", "cancel": "Cancel" },
		"openRelated": { "title": "Related scene", "message": "Do you want to open the related scene?", "yes": "Yes", "no": "No", "cancel": "Cancel" },
		"loadFailed": { "title": "Loading failed", "message": "The scene could not be loaded. Do you want to try again?", "yes": "Retry", "no": "Quit", "cancel": "Cancel" },
		"narrationLoading": { "title": "Narration", "message": "The narration is loading. Do you want to play without it?", "yes": "Play", "no": "Wait", "cancel": "Cancel" },
		"accessForbidden": { "title": "No access", "message": "You have no access to this scene.", "yes": "OK", "no": "Quit", "cancel": "Cancel" },
		"unknownErrorContact": { "title": "Error", "message": "An error occurred. Do you want to write to us?", "yes": "Write", "no": "No", "cancel": "Cancel" },
		"bigScreen": { "title": "Big screen", "message": "This licence is not for big screens.", "yes": "OK", "no": "No", "cancel": "Cancel" },
		"bigScreenBookLicence": { "title": "Big screen", "message": "The book licence is not for big screens.", "yes": "OK", "no": "No", "cancel": "Cancel" },
		"bigScreenStudent": { "title": "Big screen", "message": "The student licence is not for big screens.", "yes": "OK", "no": "No", "cancel": "Quit" },
		"bigScreenFreeUser": { "title": "Big screen", "message": "Free users cannot use big screens.", "yes": "OK", "no": "Quit", "cancel": "Cancel" },
		"galvodexFreeLimitReached": { "title": "Weekly limit", "message": "You have opened all your free scenes this week. New ones come on %LIMIT_RESET_DATE%.", "yes": "Buy premium", "no": "Close", "cancel": "Cancel" },
		"galvodexOpenPremium": { "title": "Premium scene", "message": "You can open %REMAINING_SCENE_NUMBER% more premium scenes this week.", "yes": "Buy premium", "no": "Open it", "cancel": "Cancel" },
		"galvodexRegisterAccount": { "title": "Sign in", "message": "Sign in or register to open this scene.", "yes": "Sign in", "no": "Register", "cancel": "Cancel" }
	}
};
