// Stand-in for the UnityCookies helper (a community script, not available here): reads the cookies of a WWW response's Set-Cookie header.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class UnityCookies
{
	// Several cookies may stand in one header, separated by commas; a comma inside an expiry date is not followed by "name=".
	public static Dictionary<string, string> ParseCookies(WWW www)
	{
		var cookies = new Dictionary<string, string>();
		if (www == null || !www.responseHeaders.TryGetValue("SET-COOKIE", out string header)) return cookies;
		foreach (string cookie in Regex.Split(header, @",(?=\s*[^;,=\s]+=)"))
		{
			string pair = cookie.Split(';')[0].Trim();
			int eq = pair.IndexOf('=');
			if (eq > 0) cookies[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
		}
		return cookies;
	}
}
