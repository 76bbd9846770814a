// Stand-in for the GalvoDex app's web API (the scene list, details, related scenes, accounts) and its images: answers from
// data/projects.json and the request; an image that the data folder lacks is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public sealed partial class GalvoDexServer
{
	const int DefaultPageSize = 10;
	static readonly string[] Suggested = { "_javasolt" };

	// The answer to an app path, or null when the path is not one of the app's.
	Task AppAnswer(HttpContext context, string path)
	{
		IQueryCollection q = context.Request.Query;
		string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);

		if (Is(path, "/Mobile/api/auth"))
		{
			string answer = accounts.Auth(q["loginname"], q["password"], out string session);
			return Json(context, answer, session);
		}
		if (Is(path, "/Mobile/api/logout"))
			return Json(context, accounts.LogoutAnswer(q["login_token"]), null);
		if (Is(path, "/Mobile/api/register"))
			return Json(context, accounts.Register(q["reg_email"], q["reg_name"], q["reg_password"], q["reg_password_conf"], q["reg_country_id"]), null);
		if (parts.Length == 4 && parts[1] == "Media" && parts[2] == "api" && (parts[3] == "list" || parts[3] == "detail"))
		{
			string language = parts[0].ToLowerInvariant();
			string answer = parts[3] == "list"
				? List(language, q["search"], q["subject_id"], Number(q["page"], 1), Number(q["items_per_page"], DefaultPageSize))
				: Detail(language, q["lexikon_id"]);
			return Json(context, answer, Session(q));
		}
		if (Is(path, "/lexikon.php") && q["acmd"] == "related_json")
			return Json(context, Related(((string)q["lang_id"] ?? "en").ToLowerInvariant(), q["azon"]), Session(q));
		if ((path.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) && content.FileFor(path) == null)
		{
			context.Response.StatusCode = 200;
			context.Response.ContentType = "image/png";
			return context.Response.Body.WriteAsync(Placeholder).AsTask();
		}
		return null;
	}

	// The session that the request names (PHPSESSID/SID) or a new one; PHP sends it back as a cookie.
	static string Session(IQueryCollection q)
	{
		string session = q["PHPSESSID"];
		if (string.IsNullOrEmpty(session)) session = q["SID"];
		return string.IsNullOrEmpty(session) ? Guid.NewGuid().ToString("N") : session;
	}

	static int Number(string value, int fallback) { return int.TryParse(value, out int n) && n > 0 ? n : fallback; }

	static Task Json(HttpContext context, string json, string session)
	{
		if (!string.IsNullOrEmpty(session)) context.Response.Headers["Set-Cookie"] = "PHPSESSID=" + session + "; path=/";
		return Text(context, 200, json);
	}

	// The listed projects: all, the new ones, those of a subject (the category prefix) or those whose title or description
	// holds the search words; one page of them, with the number of pages. An empty page has no items.
	string List(string language, string search, string subject, int page, int perPage)
	{
		IEnumerable<JsonElement> found = content.projects.Values.Where(p => !p.TryGetProperty("list", out JsonElement listed) || listed.GetBoolean());
		if (!string.IsNullOrEmpty(search) && !Suggested.Contains(search))
			found = found.Where(p => (Text(p, "title", language) + " " + Text(p, "description", language)).IndexOf(search.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
		else if (string.IsNullOrEmpty(search) && subject == "NEW")
			found = found.Where(p => p.TryGetProperty("new", out JsonElement isNew) && isNew.GetBoolean());
		else if (string.IsNullOrEmpty(search) && !string.IsNullOrEmpty(subject) && subject != "ALL" && subject != "SUG")
			found = found.Where(p => p.GetProperty("category").GetString().Split('/')[0] == subject);
		JsonElement[] all = found.ToArray();
		JsonElement[] items = all.Skip((page - 1) * perPage).Take(perPage).ToArray();
		var data = new JsonObject { ["number_of_pages"] = Math.Max(1, (all.Length + perPage - 1) / perPage) };
		if (items.Length > 0) data["items"] = Items(items, language);
		return new JsonObject { ["data"] = data }.ToJsonString();
	}

	string Detail(string language, string lexikonId)
	{
		JsonElement project = content.projects.Values.FirstOrDefault(p => Text(p, "lexikon", null) == lexikonId);
		if (project.ValueKind == JsonValueKind.Undefined) return new JsonObject { ["error"] = "not_found" }.ToJsonString();
		return new JsonObject { ["data"] = new JsonObject { ["item"] = Item(project, language) } }.ToJsonString();
	}

	// The other listed projects of the scene's main category.
	string Related(string language, string sceneId)
	{
		if (!content.projects.TryGetValue(sceneId ?? string.Empty, out JsonElement scene)) return "{}";
		string main = scene.GetProperty("category").GetString().Split('/')[0];
		return Items(content.projects.Values.Where(p => p.GetProperty("id").GetString() != sceneId && p.GetProperty("category").GetString().Split('/')[0] == main
			&& (!p.TryGetProperty("list", out JsonElement listed) || listed.GetBoolean())), language).ToJsonString();
	}

	static JsonObject Items(IEnumerable<JsonElement> projects, string language)
	{
		var items = new JsonObject();
		foreach (JsonElement p in projects) items[p.GetProperty("id").GetString()] = Item(p, language);
		return items;
	}

	// A scene as the app reads it: its page (under the language folder) is "<id>-<lexikon id>".
	static JsonObject Item(JsonElement p, string language)
	{
		return new JsonObject
		{
			["url"] = p.GetProperty("id").GetString() + "-" + Text(p, "lexikon", null),
			["title"] = Text(p, "title", language),
			["description"] = Text(p, "description", language),
			["isFree"] = p.TryGetProperty("free", out JsonElement free) && free.GetBoolean(),
			["category"] = p.GetProperty("category").GetString()
		};
	}

	// A text of the project in the language (English when it has none), or a plain value.
	static string Text(JsonElement p, string name, string language)
	{
		if (!p.TryGetProperty(name, out JsonElement value)) return string.Empty;
		if (value.ValueKind != JsonValueKind.Object) return value.ToString();
		if (language != null && value.TryGetProperty(language, out JsonElement text)) return text.GetString();
		return value.TryGetProperty("en", out JsonElement en) ? en.GetString() : string.Empty;
	}

	// A blank (white) 16x10 PNG.
	static readonly byte[] Placeholder = BlankPng(16, 10);

	static byte[] BlankPng(int width, int height)
	{
		var raw = new MemoryStream();
		for (int y = 0; y < height; y++)
		{
			raw.WriteByte(0);
			for (int x = 0; x < width * 4; x++) raw.WriteByte(255);
		}
		var packed = new MemoryStream();
		using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
		Chunk(png, "IDAT", packed.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream png, string type, byte[] data)
	{
		byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
		png.Write(BigEndian(data.Length));
		png.Write(typeBytes);
		png.Write(data);
		png.Write(BigEndian((int)Crc(typeBytes.Concat(data).ToArray())));
	}

	static byte[] BigEndian(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

	static uint Crc(byte[] bytes)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in bytes)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		return ~crc;
	}
}
