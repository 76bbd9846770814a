/*
 * Checks that images named in the data XML are read from a local bundle folder and become the main
 * textures of the renderers whose texture names match, with a multi-language image taken from the
 * current language's folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Textures replaced from the data XML.
public class ExternalTextureTests : SceneTest
{
	/// <summary>
	/// Clears the data XML and language that this test sets before the base cleanup runs.
	/// </summary>
	public override void Dispose()
	{
		kData.language.dataXML = null;
		kGlobals.languageId = string.Empty;
		base.Dispose();
	}

	// The images that the data XML names are loaded (a multi-language one from the current language's folder), and each
	// renderer whose texture name matches an image file gets it as its main texture.
	[Fact]
	public void RenderersGetTheImagesThatTheDataXmlNames()
	{
		string folder = Path.Combine(Application.dataFolder, "bundle");
		Directory.CreateDirectory(Path.Combine(folder, "img"));
		Directory.CreateDirectory(Path.Combine(folder, "languages", "en", "img"));
		// The two images get different sizes, 4x2 and 3x5, so the asserts can tell which file
		// reached which renderer.
		File.WriteAllBytes(Path.Combine(folder, "img", "map.png"), new Texture2D(4, 2).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(folder, "languages", "en", "img", "legend.png"), new Texture2D(3, 5).EncodeToPNG());
		ServiceScene.Build(typeof(kData), typeof(kDataSource)).SetActive(true);
		k.dataSource.SetBundlePath("file://" + folder);
		kGlobals.languageId = "en";
		// Only the legend carries nolang_multilang, so it has to be found under languages/en/img;
		// no img/legend.png is ever written.
		kData.language.dataXML = kXML.Parse("<data><textures cim=\"Maps\"><image nolang_file=\"img/map.png\"/><image nolang_file=\"img/legend.png\" nolang_multilang=\"1\"/></textures></data>");
		GameObject map = GameObject.CreatePrimitive(PrimitiveType.Quad);
		GameObject legend = GameObject.CreatePrimitive(PrimitiveType.Quad);
		GameObject textures = Make("externalTextures");
		textures.SetActive(false);
		textures.AddComponent<ImageLoader>();
		var manager = textures.AddComponent<ExternalTextureManager>();
		manager.rendererData = new[] {
			new ExternalTextureRendererStruct { textureName = "map", renderer = map.GetComponent<Renderer>() },
			new ExternalTextureRendererStruct { textureName = "legend", renderer = legend.GetComponent<Renderer>() } };
		textures.SetActive(true);

		// OnReady is sent by hand to start the loads, and both renderers are polled because the
		// two images may arrive in either order.
		textures.SendMessage("OnReady");
		FramesUntil(() => legend.GetComponent<Renderer>().material.mainTexture != null && map.GetComponent<Renderer>().material.mainTexture != null);

		Assert.Equal(4, map.GetComponent<Renderer>().material.mainTexture.width);
		Assert.Equal(5, legend.GetComponent<Renderer>().material.mainTexture.height);
	}
}
