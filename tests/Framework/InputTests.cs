using UnityEngine;
using Xunit;

// kInput: tap, double tap and long press announced to the scene, and the "is the touch free" queries.
// The scene holds the services that the queries ask.
public class InputTests : SceneTest
{
	/// <summary>
	/// Global and screen state saved here and restored in Dispose, since Scene changes both.
	/// </summary>
	readonly bool sceneStarted = kGlobals.sceneStarted;
	readonly float dpi = Screen.dpi;

	public override void Dispose()
	{
		kGlobals.sceneStarted = sceneStarted;
		Screen.dpi = dpi;
		base.Dispose();
	}

	static EventLog Scene()
	{
		// 254 dpi makes 1 cm 100 pixels, so taps 60 pixels apart count as the same place.
		Screen.dpi = 254f;
		GameObject root = ServiceScene.Build(typeof(kInput), typeof(kGUIManager), typeof(kWindowManager), typeof(kPageManager), typeof(kCameraManager), typeof(kVirtualJoystick));
		root.SetActive(true);
		// Set after activation; the touch queries report no free touch until the scene has
		// started.
		kGlobals.sceneStarted = true;
		Frames(1);
		return root.GetComponent<EventLog>();
	}

	static void Finger(TouchPhase phase, float x, float y)
	{
		Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, y) });
		Frames(1);
	}

	static void Lift(int frames)
	{
		Input.SetTouches();
		Frames(frames);
	}

	// Every tap is announced where it began; a second tap within 0.35 s and 1 cm (the screen's dpi) is a double tap,
	// announced at the first tap's place; a late second tap is not.
	[Fact]
	public void TapsAndDoubleTaps()
	{
		EventLog log = Scene();

		Finger(TouchPhase.Began, 100, 100);
		// A two-frame gap keeps the second tap inside the double-tap time.
		Lift(2);
		Finger(TouchPhase.Began, 160, 100);
		Lift(1);

		ClickPosition tap = (ClickPosition)log.Last("OnClickedAnywhere")[0];
		Assert.Equal(new object[] { 160f, 100f, ClickedButton.Touch }, new object[] { tap.x, tap.y, log.Last("OnClickedAnywhere")[1] });
		Assert.Equal(1, log.Count("OnDoubleClicked"));
		// The double tap is reported at the first tap, x = 100, while the plain tap is at 160.
		Assert.Equal(100f, ((ClickPosition)log.Last("OnDoubleClicked")[0]).x);

		// The 30-frame gaps make the next second tap late, so the double-tap count stays at 1.
		Lift(30);
		Finger(TouchPhase.Began, 300, 300);
		Lift(30);
		Finger(TouchPhase.Began, 300, 300);
		Lift(1);
		Assert.Equal(1, log.Count("OnDoubleClicked"));
		// Two taps in each half, four in all.
		Assert.Equal(4, log.Count("OnClickedAnywhere"));
	}

	// A finger held still for over a second is a long press; a finger that moves is announced as moved (once) and
	// is no long press.
	[Fact]
	public void LongPressAndMove()
	{
		EventLog log = Scene();

		Finger(TouchPhase.Began, 200, 200);
		// Sixty still frames have to last over a second to make a long press.
		for (int i = 0; i < 60; i++)
			Finger(TouchPhase.Stationary, 200, 200);
		Lift(20);

		Assert.Equal(1, log.Count("OnLongClicked"));
		Assert.Equal(200f, ((ClickPosition)log.Last("OnLongClicked")[0]).y);

		Finger(TouchPhase.Began, 300, 300);
		for (int i = 0; i < 60; i++)
			Finger(TouchPhase.Moved, 300 + i, 300);
		Lift(1);

		Assert.Equal(1, log.Count("OnPointerMoved"));
		Assert.Equal(1, log.Count("OnLongClicked"));
	}

	// The touch is free while the scene runs and no GUI holds it; what is excluded is not asked.
	[Fact]
	public void TouchFreeQueries()
	{
		Scene();
		Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(50, 50) });

		Assert.True(k.input.IsTouchFree(FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton));
		k.input.SetGUIDragging(true);
		Assert.False(k.input.IsTouchFree(FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton));
		// Excluding the GUI ignores the dragging, but a scene that has not started still gives
		// false.
		Assert.True(k.input.IsTouchFree(FreeExclude.GUI, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton));
		kGlobals.sceneStarted = false;
		Assert.False(k.input.IsTouchFree(FreeExclude.GUI, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton));
	}
}
