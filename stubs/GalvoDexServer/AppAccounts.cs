// Stand-in for the GalvoDex app's account API (Mobile/api/auth, logout, register): the users of data/users.json and those registered here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public sealed partial class Accounts
{
	readonly Dictionary<string, string> countries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	// The auth answer: the user's data and a new session (the login token), or an error for a wrong name or password.
	public string Auth(string username, string password, out string session)
	{
		session = Login(username, password);
		User user = BySession(session);
		if (user == null) return new JsonObject { ["error"] = "wrong_login" }.ToJsonString();
		var answer = new JsonObject
		{
			["login_token"] = session,
			["premium"] = user.premium ? "1" : "0",
			["loginname"] = user.username,
			["userNev"] = user.name,
			["userEmail"] = user.username,
			["country_code"] = countries.TryGetValue(user.username, out string country) ? country : string.Empty,
			["legal_notice_status"] = user.legalNoticeStatus,
			["legal_notice_url"] = user.legalNoticeUrl,
			["avatar"] = "avatar/" + user.username.Split('@')[0] + ".jpg"
		};
		if (user.premium) answer["premiumExpirationDate"] = DateTime.UtcNow.Date.AddYears(1).ToString("yyyy-MM-dd") + " 00:00:00";
		return answer.ToJsonString();
	}

	// The logout answer: the session of the token ends.
	public string LogoutAnswer(string token)
	{
		bool known = BySession(token) != null;
		Logout(token);
		return new JsonObject { ["success"] = known }.ToJsonString();
	}

	// A new user: the e-mail is the login name; it needs an e-mail address, a name, a password of 8 characters that the
	// confirmation repeats, and an e-mail that no user has.
	public string Register(string email, string name, string password, string confirmation, string country)
	{
		lock (sync)
		{
			string error = null;
			if (string.IsNullOrEmpty(email) || !email.Contains("@")) error = "email";
			else if (string.IsNullOrEmpty(name)) error = "name";
			else if (string.IsNullOrEmpty(password) || password.Length < 8 || password != confirmation) error = "password";
			else if (users.Any(u => string.Equals(u.username, email, StringComparison.OrdinalIgnoreCase))) error = "email_taken";
			if (error != null) return new JsonObject { ["error"] = error }.ToJsonString();
			// The app's form says that registering accepts the terms.
			users.Add(new User { username = email, password = password, name = name, legalNoticeStatus = "ACCEPTED", legalNoticeUrl = "http://www.galvodex.example/legal.php" });
			countries[email] = country ?? string.Empty;
			return new JsonObject { ["loginname"] = email }.ToJsonString();
		}
	}
}
