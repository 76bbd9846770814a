/*
 * Sets up the start-up help overlay with the services, skin and camera it reads, then steps frames
 * through its show, press-to-fade and destroy stages, checking the layers, texture layout and
 * global text and window flags at each stage.
 */
using UnityEngine;
using Xunit;

// The start-up help overlay.
public class StartupHelpTests : SceneTest
{
	/// <summary>
	/// Puts back the globals, the held button and the registered skin that the test changed, so
	/// later tests start without them.
	/// </summary>
	public override void Dispose()
	{
		kGlobals.texts = true;
		kGlobals.windowsVisible = true;
		Input.SetButton("Fire1", false);
		Resources.Register(kSkinManager.skin.prefix + kConstants.SKIN_GUI_SKIN, null);
		base.Dispose();
	}

	// On ready it takes the original camera's first layer; when the toolbar shows it shows its textures and hides the texts
	// and windows; a press fades it out, and when it is destroyed the texts and windows come back.
	[Fact]
	public void HelpOverlayShowsUntilAPressAndRestoresTexts()
	{
		GameObject cameraObject = Make("camera");
		// Layer 9 is the camera's only culled layer, so the overlay and its textures are expected
		// to move to layer 9.
		cameraObject.AddComponent<Camera>().cullingMask = 1 << 9;
		cameraObject.AddComponent<kCameraControl>();
		ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kSkinManager), typeof(kPageManager), typeof(kToolBar),
			typeof(kControlBar), typeof(kMenuButtonBar), typeof(kCameraManager)).SetActive(true);
		GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
		// The Menu Button width of 64 sets the expected quick-menu x: on a 640-wide screen (640 -
		// 64) / 640 = 0.9.
		skin.customStyles = new[] { new GUIStyle { name = "Menu Button", fixedWidth = 64, fixedHeight = 48 } };
		Resources.Register(kSkinManager.skin.prefix + kConstants.SKIN_GUI_SKIN, skin);
		GameObject help = Make("startupHelp");
		help.SetActive(false);
		// With autoplay off the fade clip runs only once the press is seen, which the isPlaying
		// asserts before and after the press rely on.
		help.AddComponent<Animation>().playAutomatically = false;
		help.animation.clip = new AnimationClip { name = "fade", length = 1f };
		var startupHelp = help.AddComponent<StartupHelp>();
		startupHelp.centerHelp = HelpTexture("centerHelp", help);
		startupHelp.centerHelpVertical = HelpTexture("centerHelpVertical", help);
		startupHelp.changeView = HelpTexture("changeView", help);
		startupHelp.quickMenu = HelpTexture("quickMenu", help);
		startupHelp.quit = HelpTexture("quit", help);
		help.SetActive(true);
		kGlobals.textsVisible = true;

		help.SendMessage("OnReady");
		help.SendMessage("OnToolBarShow");
		Frames(2);

		Assert.Equal(9, help.layer);
		Assert.Equal(9, startupHelp.quit.layer);
		Assert.True(startupHelp.quit.GetComponent<GUITexture>().enabled);
		Assert.Equal((Screen.width - 64f) / Screen.width, startupHelp.quickMenu.GetComponent<StartupHelpGuiTexturePositioner>().positionN.x, 4);
		Assert.False(kGlobals.texts);
		Assert.False(kGlobals.windowsVisible);
		Assert.False(help.animation.isPlaying);

		Input.SetButton("Fire1", true);
		Frames(2);
		Assert.True(help.animation.isPlaying);

		startupHelp.destroy = true;
		Frames(1);
		Assert.True(kGlobals.texts);
		Assert.True(kGlobals.windowsVisible);
		Assert.True(help == null);
	}

	/// <summary>
	/// Each help texture starts as a disabled GUITexture child with its own positioner, so an
	/// enabled texture after OnToolBarShow shows that the overlay turned it on.
	/// </summary>
	static GameObject HelpTexture(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<GUITexture>().texture = new Texture2D(200, 100);
		go.GetComponent<GUITexture>().enabled = false;
		go.AddComponent<StartupHelpGuiTexturePositioner>();
		return go;
	}
}
