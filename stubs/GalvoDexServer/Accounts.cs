// Stand-in for the GalvoDex user accounts and scene access (Mobile/api/access, Mobile/api/log): users from data/users.json, sessions, the weekly limit of non-free scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public sealed partial class Accounts
{
	public sealed class User
	{
		public string username, password, name;
		// The legal notice: whether the user accepted it (users.json; the stand-in never accepts it) and where it is read.
		public string legalNoticeStatus, legalNoticeUrl;
		// No user is premium; only a test's own call (SetPremium) makes one.
		public bool premium;
		// When the user opened a non-free scene (the open-event log).
		public readonly List<DateTime> opened = new List<DateTime>();
	}

	readonly object sync = new object();
	readonly Content content;
	readonly List<User> users = new List<User>();
	readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
	readonly int weeklyLimit;
	readonly string shopUrl;

	public Accounts(Content content)
	{
		this.content = content;
		weeklyLimit = content.settings.GetProperty("weeklyLimit").GetInt32();
		shopUrl = content.settings.GetProperty("shopUrl").GetString();
		foreach (JsonElement u in JsonDocument.Parse(File.ReadAllText(Path.Combine(content.folder, "users.json"))).RootElement.EnumerateArray())
			users.Add(new User { username = u.GetProperty("username").GetString(), password = u.GetProperty("password").GetString(), name = u.GetProperty("name").GetString(),
				legalNoticeStatus = u.GetProperty("legal_notice_status").GetString(), legalNoticeUrl = u.GetProperty("legal_notice_url").GetString() });
	}

	// A new session for the user, or null when the name or password is wrong.
	public string Login(string username, string password)
	{
		lock (sync)
		{
			User user = users.FirstOrDefault(u => string.Equals(u.username, username, StringComparison.OrdinalIgnoreCase) && u.password == password);
			if (user == null) return null;
			string session = Guid.NewGuid().ToString("N");
			sessions[session] = user;
			return session;
		}
	}

	public void Logout(string session) { lock (sync) sessions.Remove(session ?? ""); }

	public User BySession(string session)
	{
		lock (sync) return session != null && sessions.TryGetValue(session, out User user) ? user : null;
	}

	public void SetPremium(string username, bool premium)
	{
		lock (sync) users.First(u => u.username == username).premium = premium;
	}

	// The week runs from Monday 00:00 (UTC); the limit resets at the next Monday.
	static DateTime WeekStart(DateTime now) { return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7)); }

	int Remaining(User user, DateTime now)
	{
		DateTime start = WeekStart(now);
		return Math.Max(0, weeklyLimit - user.opened.Count(t => t >= start));
	}

	// The access answer for {"session_id","scene_id"}: free scenes and premium users open; a user with a session opens a
	// non-free scene from the weekly limit ("session"); without a session a non-free scene does not open.
	public string Access(string request)
	{
		lock (sync)
		{
			Read(request, out string sceneId, out User user);
			var answer = new JsonObject();
			var access = new JsonObject();
			answer["valid"] = false;
			answer["access"] = access;
			DateTime now = DateTime.UtcNow;
			if (!content.projects.ContainsKey(sceneId))
			{
				access["show_dialog"] = false;
				access["reason"] = "not_found";
			}
			else if (content.IsFree(sceneId) || (user != null && user.premium))
			{
				answer["valid"] = true;
				access["show_dialog"] = false;
				access["reason"] = content.IsFree(sceneId) ? "free" : "premium";
				if (user != null && user.premium) access["premium_type"] = "student_premium";
			}
			else if (user != null)
			{
				answer["valid"] = true;
				access["show_dialog"] = true;
				access["reason"] = "session";
				answer["weekly_limit"] = new JsonObject { ["remaining"] = Remaining(user, now), ["reset_date"] = WeekStart(now).AddDays(7).ToString("yyyy-MM-dd"), ["shop_link"] = shopUrl };
			}
			else
			{
				access["show_dialog"] = true;
				access["reason"] = "no_session";
			}
			if (user != null) answer["username"] = user.name;
			return answer.ToJsonString();
		}
	}

	// The open event of a scene that came up: a non-free scene opened from the weekly limit is counted; "ret" is false
	// when the scene may not be open.
	public string LogOpen(string request)
	{
		lock (sync)
		{
			Read(request, out string sceneId, out User user);
			bool ret;
			string reason;
			if (!content.projects.ContainsKey(sceneId)) { ret = false; reason = "not_found"; }
			else if (content.IsFree(sceneId)) { ret = true; reason = "free"; }
			else if (user == null) { ret = false; reason = "no_session"; }
			else if (user.premium) { ret = true; reason = "premium"; }
			else
			{
				reason = "session";
				ret = Remaining(user, DateTime.UtcNow) > 0;
				if (ret) user.opened.Add(DateTime.UtcNow);
			}
			var access = new JsonObject { ["reason"] = reason };
			if (user != null && user.premium) access["premium_type"] = "student_premium";
			return new JsonObject { ["ret"] = ret, ["access"] = access }.ToJsonString();
		}
	}

	void Read(string request, out string sceneId, out User user)
	{
		JsonNode json = null;
		try { json = JsonNode.Parse(request); } catch (JsonException) { }
		sceneId = json?["scene_id"]?.GetValue<string>() ?? string.Empty;
		string session = json?["session_id"]?.GetValue<string>();
		user = sessions.TryGetValue(session ?? "", out User found) ? found : null;
	}
}
