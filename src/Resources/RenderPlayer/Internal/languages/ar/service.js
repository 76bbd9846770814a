var service = {
	"valdatroApp": {
		"ALLText": "كل المشاهد",
		"NEWText": "مشاهد جديدة",
		"FAVText": "المفضلة",
		"RECText": "شوهدت مؤخرا",
		"SUGText": "مقترحة",
		"header_title": "غالفوديكس",
		"login_button_text": "تسجيل الدخول",
		"login_error": "البريد أو كلمة المرور خاطئة",
		"login_placeholder": "البريد الإلكتروني",
		"password_placeholder": "كلمة المرور",
		"search_placeholder": "بحث",
		"search_results": "نتائج",
		"no_search_result": "لا توجد نتائج",
		"quit_title": "خروج",
		"quit_question": "هل تريد الخروج؟",
		"quit_yes": "نعم",
		"quit_no": "لا",
		"load_more_big": "المزيد",
		"load_more_list": "المزيد"
	},
	"windows": {
		"galvodexOpenPremiumContentDialog": {
			"titleMessage": "مشهد مميز",
			"dialogMessage": "يمكنك فتح %remainingSceneNum% مشاهد أخرى هذا الأسبوع.",
			"yesButton": "شراء",
			"noButton": "فتح"
		},
		"galvodexRegisterNewAccountDialog": {
			"titleMessage": "تسجيل الدخول",
			"dialogMessage": "سجل الدخول لفتح هذا المشهد.",
			"yesButton": "دخول",
			"noButton": "تسجيل"
		},
		"galvodexFreeLimitReachedDialog": {
			"titleMessage": "انتهى الحد الأسبوعي",
			"dialogMessage": "يتجدد الحد في %limitResetDate%.",
			"yesButton": "شراء"
		},
		"game": {
			"title": "لعبة"
		}
	}
};
