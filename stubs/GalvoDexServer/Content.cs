// Stand-in for the GalvoDex content servers (projects, bundles, data files, the development project list): answers from the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public sealed class Content
{
	public readonly string folder;
	// URL path prefix → folder under the data folder (server.json "roots").
	readonly KeyValuePair<string, string>[] roots;
	// The development list's folders: [0] release bundles, [1] test bundles (server.json "lists").
	readonly string[] lists;
	public readonly Dictionary<string, JsonElement> projects = new Dictionary<string, JsonElement>();
	public readonly JsonElement settings;

	public Content(string folder)
	{
		this.folder = Path.GetFullPath(folder);
		settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(this.folder, "server.json"))).RootElement;
		roots = settings.GetProperty("roots").EnumerateObject().Select(p => new KeyValuePair<string, string>(p.Name, p.Value.GetString())).OrderByDescending(p => p.Key.Length).ToArray();
		lists = settings.GetProperty("lists").EnumerateArray().Select(e => e.GetString()).ToArray();
		foreach (JsonElement project in JsonDocument.Parse(File.ReadAllText(Path.Combine(this.folder, "projects.json"))).RootElement.EnumerateArray())
			projects[project.GetProperty("id").GetString()] = project;
	}

	// A project that projects.json marks "free" opens for everybody.
	public bool IsFree(string id)
	{
		return projects.TryGetValue(id, out JsonElement p) && p.TryGetProperty("free", out JsonElement free) && free.GetBoolean();
	}

	// The file that a URL path names, or null.
	public string FileFor(string path)
	{
		path = Uri.UnescapeDataString(path);
		foreach (var root in roots)
			if (path.StartsWith(root.Key, StringComparison.OrdinalIgnoreCase))
			{
				string[] parts = path.Substring(root.Key.Length).Split('/', StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0 || parts.Any(p => p == ".." || p == ".")) return null;
				string file = Path.Combine(new[] { folder, root.Value }.Concat(parts).ToArray());
				return File.Exists(file) ? file : null;
			}
		return null;
	}

	// The development list: the main categories, the sub categories of a main one, or the projects of a sub category
	// that have a bundle for the platform; one name a line.
	public string List(bool testMode, string platform, string main, string sub)
	{
		string listFolder = Path.Combine(folder, lists[testMode ? 1 : 0]);
		IEnumerable<string> projectDirs = Directory.Exists(listFolder) ? Directory.GetDirectories(listFolder, "*", SearchOption.AllDirectories)
			.Select(d => Path.GetRelativePath(listFolder, d).Replace('\\', '/'))
			.Where(d => d.Count(c => c == '/') == 2 && File.Exists(Path.Combine(listFolder, d, "bundles", platform ?? "", d.Split('/')[2] + ".a3d"))) : new string[0];
		string[][] found = projectDirs.Select(d => d.Split('/')).ToArray();
		IEnumerable<string> names;
		if (string.IsNullOrEmpty(main)) names = found.Select(p => p[0]);
		else if (string.IsNullOrEmpty(sub)) names = found.Where(p => p[0] == main).Select(p => p[1]);
		else names = found.Where(p => p[0] == main && p[1] == sub).Select(p => p[2]);
		return string.Join("\n", names.Distinct().OrderBy(n => n, StringComparer.Ordinal));
	}

	public static string TypeOf(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".js": case ".txt": return "text/plain; charset=utf-8";
			case ".xml": return "text/xml; charset=utf-8";
			case ".json": return "application/json; charset=utf-8";
			case ".png": case ".jpg": return "image/png"; // the images are placeholder PNGs
			default: return "application/octet-stream";
		}
	}
}
