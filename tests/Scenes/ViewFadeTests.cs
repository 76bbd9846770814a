/*
 * Drives two scene components frame by frame and checks what they show. SlideshowManager places
 * image quads under its camera, pans them and cross-fades between queued images. FadeObjects fades
 * one view's items out, switches the camera's layers, plays a change animation and fades the next
 * view in. Each test builds its objects inactive, fills the public fields, and then activates them
 * so the components wake with their data in place. It then advances frames and reads back alphas,
 * positions, layer masks and animation state.
 */
using UnityEngine;
using Xunit;

// The Ken-Burns slideshow and the view fading.
public class ViewFadeTests : SceneTest
{
	// Four images in a queue; quads in front of the slideshow camera at separate depths, as wide as the image aspect,
	// panning between their anchors; the shown image is alone at full alpha and cross-fades into the next one at its end.
	[Fact]
	public void SlideshowPansAndCrossFades()
	{
		// The services are brought up and active before the camera and the slideshow wake.
		ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kSkinManager), typeof(kPageManager), typeof(kToolBar), typeof(kControlBar)).SetActive(true);
		GameObject cameraObject = Make("slideshowCamera");
		// The camera object stays inactive until the Camera settings are in place, so
		// kCameraControl wakes with a 60 degree view and clip planes from 1 to 11.
		cameraObject.SetActive(false);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.fieldOfView = 60f;
		camera.nearClipPlane = 1f;
		camera.farClipPlane = 11f;
		kCameraControl control = cameraObject.AddComponent<kCameraControl>();
		cameraObject.SetActive(true);
		GameObject slideshow = Make("slideshow");
		// Kept inactive until every array below is assigned, so SlideshowManager wakes with
		// complete data.
		slideshow.SetActive(false);
		var manager = slideshow.AddComponent<SlideshowManager>();
		manager.slideshowCamera = control;
		manager.imageData = new SlideshowImageData[4];
		// Each texture is 200 by 100, an aspect of 2, which the quad's width-to-height check below
		// expects.
		for (int i = 0; i < 4; i++)
			manager.imageData[i] = new SlideshowImageData {
				material = new Material(Shader.Find("Transparent/Diffuse")) { name = "image" + i, mainTexture = new Texture2D(200, 100) },
				text2D = Make("caption" + i).AddComponent<kText2D>() };
		manager.movementData = new SlideshowMovementData[3];
		// Three movement entries, each panning from the middle-left anchor to the middle-right
		// one, which is why the quad moves from negative to positive x.
		for (int i = 0; i < 3; i++)
			manager.movementData[i] = new SlideshowMovementData { active = true, index = i, anchorFrom = TextAnchor.MiddleLeft, anchorTo = TextAnchor.MiddleRight, magnitude = 0.1f };
		manager.transitionData = new SlideshowTransitionData();
		// The queue starts with image 3, so imageData[3] is shown first and its quad is the one
		// sampled; image 1 comes next.
		manager.imageQueue = new[] { 3, 1, 0, 2 };
		manager.movementSpeed = 1f;
		slideshow.SetActive(true);

		Frames(15);
		// Sampled after 15 frames, early in the pan, while the quad still sits left of the camera
		// axis.
		Transform quad = manager.imageData[3].renderer.transform;
		float leftX = quad.localPosition.x;
		Frames(20);

		Assert.Equal(new[] { 0f, 0f, 0f, 1f }, Alphas(manager));
		Assert.Equal(1f, manager.imageData[3].text2D.textColor.a);
		Assert.Same(camera.transform, quad.parent);
		// Each quad gets its own depth between the near plane at 1 and the far plane at 11, two
		// units apart in imageData order.
		Assert.Equal(new[] { 3f, 5f, 7f, 9f }, System.Array.ConvertAll(manager.imageData, d => d.renderer.transform.localPosition.z));
		Assert.Equal(2f, quad.localScale.x / quad.localScale.y, 4);
		Assert.True(leftX < 0f && quad.localPosition.x > 0f);

		Frames(13);   // 0.96 s: 0.06 into the 0.2 s transition from image 3 to image 1

		float[] alphas = Alphas(manager);
		// Traced: 0.06 / 0.2 = 0.3 of the cross-fade, so the incoming image 1 has alpha 0.3 and
		// the outgoing image 3 has 1 - 0.3 = 0.7; rounding to three places absorbs float drift
		// from frame time.
		Assert.Equal(new[] { 0f, 0.3f, 0f, 0.7f }, new[] { alphas[0], (float)System.Math.Round(alphas[1], 3), alphas[2], (float)System.Math.Round(alphas[3], 3) });
	}

	/// <summary>
	/// Alphas come back in imageData order, not queue order, so index 3 is the first image shown.
	/// </summary>
	static float[] Alphas(SlideshowManager manager)
	{
		return System.Array.ConvertAll(manager.imageData, d => d.material.color.a);
	}

	// Switching the view fades the old view's items out, switches the camera's layers, plays the change animation
	// and fades the new view's items to their colour.
	[Fact]
	public void FadeViewSwitchesLayersAndFades()
	{
		ServiceScene.Build(typeof(kTextManager)).SetActive(true);
		Camera camera = Make("sceneCamera").AddComponent<Camera>();
		GameObject outside = GameObject.CreatePrimitive(PrimitiveType.Quad);
		GameObject inside = GameObject.CreatePrimitive(PrimitiveType.Quad);
		// The inside quad starts hidden, and the view switch must enable it.
		inside.GetComponent<Renderer>().enabled = false;
		Animation door = Make("door").AddComponent<Animation>();
		var swing = new AnimationClip { name = "swing", length = 1f };
		door.AddClip(swing, "swing");
		GameObject faderObject = Make("fader");
		// Inactive while the views are assigned, so FadeObjects wakes with both; the mask check
		// after 30 frames shows that the first view, outside, is the starting one.
		faderObject.SetActive(false);
		var fader = faderObject.AddComponent<FadeObjects>();
		fader.sceneCamera = camera;
		fader.views = new[] {
			new FadeViewData { name = "outside", cameraLayerMask = 1 << 8, objects = new[] { new FadeObjectData { items = new[] { outside }, color = Color.white } } },
			new FadeViewData { name = "inside", cameraLayerMask = 1 << 9, objects = new[] { new FadeObjectData { items = new[] { inside }, color = Color.red, setRGB = true } },
				changeAnim = new FadeAnimationData { animation = door, clip = swing } } };
		faderObject.SetActive(true);
		Frames(30);
		Assert.Equal(1 << 8, camera.cullingMask);

		// FadeView is reached by message, with its arguments packed in an object array and the
		// view name first.
		faderObject.SendMessage("FadeView", new object[] { "inside" });
		Frames(2);
		// Two frames in, the outgoing item is partway through its fade, neither opaque nor gone.
		Assert.InRange(outside.GetComponent<Renderer>().material.color.a, 0.01f, 0.99f);
		// The layer mask switches only after the fade-out, so the test waits for it instead of
		// counting frames.
		FramesUntil(() => camera.cullingMask == 1 << 9);
		Assert.False(outside.GetComponent<Renderer>().enabled);
		Assert.True(inside.GetComponent<Renderer>().enabled);
		Assert.Same(swing, door.clip);
		Assert.True(door.isPlaying);
		Frames(25);

		// With setRGB the target red replaces the material colour, so red stays 1, green falls to
		// about 0, and alpha nears 1 after 25 frames.
		Color color = inside.GetComponent<Renderer>().material.color;
		Assert.Equal(1f, color.r);
		Assert.InRange(color.g, 0f, 0.1f);
		Assert.InRange(color.a, 0.9f, 1f);
	}
}
