using UnityEngine;
using Xunit;

// kPlatform: the platform queries and the per-platform setup, which the service runs before and
// after it sets up its services.
public class PlatformTests : SceneTest
{
	/// <summary>
	/// Both are global; the tests change them and Dispose puts them back.
	/// </summary>
	readonly RuntimePlatform platform = Application.platform;
	readonly int sleepTimeout = Screen.sleepTimeout;

	public override void Dispose()
	{
		Application.platform = platform;
		Screen.sleepTimeout = sleepTimeout;
		base.Dispose();
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, false, true, false, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, false, true, false, false)]
	[InlineData(RuntimePlatform.WindowsPlayer, true, false, false, false)]
	[InlineData(RuntimePlatform.WindowsEditor, true, false, false, true)]
	[InlineData(RuntimePlatform.OSXWebPlayer, false, false, true, false)]
	public void PlatformQueries(RuntimePlatform runtime, bool desktop, bool mobile, bool web, bool editor)
	{
		// The queries read Application.platform on every call, so setting it here is enough.
		Application.platform = runtime;

		Assert.Equal(new[] { desktop, mobile, web, editor }, new[] { kPlatform.IsDesktopPlatform(), kPlatform.IsMobilePlatform(), kPlatform.IsWebPlatform(), kPlatform.IsEditor() });
	}

	// The screen never sleeps and the performance service takes the mobile low FPS; then the text manager takes the
	// platform's text click distance.
	[Fact]
	public void SetupAppliesThePlatformSettings()
	{
		GameObject root = ServiceScene.Build(typeof(kData), typeof(kControl), typeof(kScreen), typeof(kPerformance), typeof(kFPS), typeof(kTextManager), typeof(kPlatform));
		// Set before activation, because the per-platform setup runs while the service starts.
		root.GetComponent<kPlatform>().android.textClickDistance = 25;
		root.SetActive(true);
		FramesUntil(() => k.service.IsInitialized());

		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(kConstants.FPS_LOW_MOBILE, k.performance.lowFPS);
		Assert.Equal(25f, k.textManager.clickDistance);
	}
}
