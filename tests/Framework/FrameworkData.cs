using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// The test project (tests/Framework/Data/Project): service.js, dbinit, data.xml, two languages and a narration config.
public static class FrameworkData
{
	/// <summary>
	/// CallerFilePath is filled in at compile time with this file's path, so the data folder is
	/// found beside the sources whatever the working directory.
	/// </summary>
	public static string ProjectFolder([CallerFilePath] string file = "")
	{
		return Path.Combine(Path.GetDirectoryName(file), "Data", "Project");
	}

	public static string Text(string relativePath)
	{
		return File.ReadAllText(Path.Combine(ProjectFolder(), relativePath));
	}

	public static TextAsset Asset(string relativePath, string name)
	{
		return new TextAsset(Text(relativePath)) { name = name };
	}

	// A copy of the project in a folder (the player's data folder, or the folder that a test server serves).
	public static void CopyProject(string to)
	{
		string from = ProjectFolder();
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			// Keeps the project's subfolders; an existing file is overwritten.
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
	}
}
