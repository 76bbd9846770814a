using UnityEngine;
using Xunit;

// The battle title banner with its three labels from the data XML.
public class BattleTitleTests : SceneTest
{
	public override void Dispose()
	{
		// The test turns texts off and sets the data XML, so both are put back here.
		kGlobals.texts = true;
		kData.language.dataXML = null;
		base.Dispose();
	}

	// The labels take their texts from [XMLChildren1, XMLChildren2]@text, fit their font size to the label boxes
	// (the side labels share the smaller size), and the banner is visible while texts are on and the scene is ready.
	[Fact]
	public void BannerShowsTheLabelsFromTheDataXml()
	{
		ServiceScene.Build(typeof(kGlobals), typeof(kData), typeof(kSkinManager), typeof(kScreen)).SetActive(true);
		kData.language.dataXML = kXML.Parse("<data><battle><title text=\"Hastings\"/><title text=\"14 October 1066\"/><title text=\"Normans and Saxons\"/></battle></data>");
		GameObject banner = Make("battleTitle");
		banner.SetActive(false);
		var title = banner.AddComponent<BattleTitle>();
		title.titleTexture = new Texture2D(970, 150);
		// XMLChildren2 picks the title element by index: 0, 1 and 2 map to the three titles in the
		// XML.
		title.titleLeft = new Title { XMLChildren2 = 0 };
		title.titleCenter = new Title { XMLChildren2 = 1 };
		title.titleRight = new Title { XMLChildren2 = 2 };
		banner.SetActive(true);
		Frames(1);
		Assert.False(title.visible);

		// The banner becomes visible only after OnReady.
		banner.SendMessage("OnReady");
		Frames(2);

		Assert.True(title.visible);
		Assert.Equal(new[] { "Hastings", "14 October 1066", "Normans and Saxons" }, new[] { title.titleLeft.text, title.titleCenter.text, title.titleRight.text });
		// The centre box is 410 × 34. The side boxes are 160 × 30.
		Assert.Equal(FittedSize("14 October 1066", 410f, 34f), title.titleCenter.fontSize);
		// The two side labels share the smaller of their two fitted sizes.
		int side = Mathf.Min(FittedSize("Hastings", 160f, 30f), FittedSize("Normans and Saxons", 160f, 30f));
		Assert.Equal(new[] { side, side }, new[] { title.titleLeft.fontSize, title.titleRight.fontSize });

		kGlobals.texts = false;
		Frames(1);
		Assert.False(title.visible);
	}

	// The font size at which the text fills the box along its tighter side.
	static int FittedSize(string text, float width, float height)
	{
		Vector2 size = new GUIStyle { fontSize = 16 }.CalcSize(new GUIContent(text));
		// Example: text that measures 200 × 20 at size 16, in a 410 × 34 box. Its ratio of 10 is
		// below the box's ≈12.06, so height limits it: 34 / 20 × 16 = 27.2, giving 27.
		return (int)(size.x / size.y > width / height ? width / size.x * 16f : height / size.y * 16f);
	}
}
