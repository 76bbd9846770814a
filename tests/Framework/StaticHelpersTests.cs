using LitJson;
using UnityEngine;
using Xunit;

// The static helpers' rules that the data, URL, text and app jobs rest on.
public class StaticHelpersTests : SceneTest
{
	// Slash paths into a service.js text (wrapped as a script), as the access check and the data loaders read it.
	[Theory]
	[InlineData("access/reason", true, "limit")]
	[InlineData("access/", true, "{\"reason\":\"limit\",\"show_dialog\":\"1\"}")]
	[InlineData("access/missing", false, "")]
	[InlineData("valid/deeper", false, "")]
	public void JsonSlashPaths(string path, bool contains, string text)
	{
		// The text carries a leading BOM and the "var service = ...;" script wrapper; JsonMapper
		// parses it only after CleanJsonDataString has stripped both.
		JsonData json = JsonMapper.ToObject(kJson.CleanJsonDataString("\uFEFFvar service = {\"valid\":true,\"access\":{\"reason\":\"limit\",\"show_dialog\":\"1\"}};\n"));

		// A trailing slash names the object itself. A key under a non-object value
		// ("valid/deeper") counts as missing, just like an absent key.
		Assert.Equal(contains, kJson.JsonContainsKey(json, path));
		Assert.Equal(text, kJson.JsonToString(kJson.JsonGetData(json, path)));
		// JsonToBoolean accepts both a JSON true and the string "1".
		Assert.True(kJson.JsonToBoolean(kJson.JsonGetData(json, "valid")) && kJson.JsonToBoolean(kJson.JsonGetData(json, "access/show_dialog")));
	}

	// Right-to-left runs reversed (brackets mirrored), digits and Latin words kept as written, line by line.
	[Theory]
	[InlineData("שלום עולם", "םלוע םולש")]
	[InlineData("שלום 2024", "2024 םולש")]
	[InlineData("שלום, big world!", "!big world ,םולש")]
	[InlineData("(אב)\nגד", "(בא)\nדג")]
	public void TextToRTLReversesRightToLeftRuns(string text, string expected)
	{
		Assert.Equal(expected, kConverter.TextToRTL(text));
	}

	// Wrapped between words to the width (the stand-in measures 5 px a character at font size 10), first words on the first line.
	[Fact]
	public void TextToRTLWrapsToWidth()
	{
		GUIStyle style = new GUIStyle { fontSize = 10 };

		// "אב גד" is 5 characters, which is 25 px and just fits. The whole 8-character text is 40
		// px, so "הו" moves to a second line.
		Assert.Equal("דג בא\nוה", kConverter.TextToRTL("אב גד הו", 25, style));
		// With the three trailing flags false, the same text comes back reversed on one line.
		Assert.Equal("וה דג בא", kConverter.TextToRTL("אב גד הו", 25, style, false, false, false));
	}

	// Data URLs as kDataSource.GetFileUrl cleans them: double slashes and "dir/.." resolved, the protocol's slashes kept.
	[Theory]
	[InlineData("file:///root/Data//../service/js/service.js", "file:///root/service/js/service.js")]
	[InlineData("http://www.galvodex.example//cat/sub/../../languages//en/data.xml", "http://www.galvodex.example/languages/en/data.xml")]
	[InlineData("http://host/a/b/c/../../d/../e.js", "http://host/a/e.js")]
	public void DataUrlsAreCleaned(string url, string expected)
	{
		// Order matters: double slashes go first, so "Data//.." becomes "Data/.." and then cancels
		// out. Each ".." drops the one segment before it.
		Assert.Equal(expected, kConverter.ApplyParentsInUrl(kConverter.RemoveDoubleSlashes(url)));
	}

	// data.xml: the root's element children in order with their attributes; a malformed text gives no node.
	[Fact]
	public void XmlParseGivesChildrenAndAttributes()
	{
		// The declaration and the comment node are not children, so the first group yields exactly
		// the two text elements.
		XMLNode root = kXML.Parse("<?xml version=\"1.0\"?>\n<data><group><text text=\"a\" hint=\"h\"/><!-- note --><text text=\"b\"/></group><group/></data>");

		Assert.Equal(2, root.children.Length);
		XMLNode[] texts = root.children[0].children;
		Assert.Equal(new[] { "a", "b" }, new[] { texts[0].attributes["text"], texts[1].attributes["text"] });
		Assert.True(texts[0].HasAttribute("hint") && !texts[1].HasAttribute("hint"));
		// An unclosed element gives null rather than a partial tree, so callers must check the
		// result.
		Assert.Null(kXML.Parse("<data><group></data>"));
	}
}
