using UnityEngine;
using Xunit;

// Animations driven by a control clip's time curve, and audio kept in sync with a timeline.
public class AnimationTests : SceneTest
{
	static AnimationClip Clip(string name, float length) { return new AnimationClip { name = name, length = length }; }

	// A "door" with the clips "open" (2 s) and "close" (1 s).
	static Animation Door()
	{
		Animation door = Make("door").AddComponent<Animation>();
		door.AddClip(Clip("open", 2f), "open");
		door.AddClip(Clip("close", 1f), "close");
		door.clip = door["open"].clip;
		return door;
	}

	public override void Dispose()
	{
		// Tests here turn play mode off. It is put back before the base reset.
		Application.isPlaying = true;
		base.Dispose();
	}

	// In the editor the factory builds the control object and its clip (time and clip curves) and hands it to the
	// player; in play the player's entry drives the door at the animated time and the entry's speed.
	[Fact]
	public void FactoryBuildsControlClipThatThePlayerDrives()
	{
		Animation door = Door();
		var player = Make("player").AddComponent<kAnimationPlayer>();
		player.animationList = new[] { new kAnimationPlayerItem { id = "scene1", animations = new[] { door }, speed = 0.5f } };
		GameObject factoryObject = Make("factory");
		// Kept inactive while its fields are filled, so the factory starts with the complete setup
		// on SetActive(true).
		factoryObject.SetActive(false);
		var factory = factoryObject.AddComponent<AnimateAnimationFactory>();
		factory.player = player;
		var data = new AnimateAnimationFactoryData(door) { name = "door", create = true };
		data.clips = new[] { door["open"].clip, door["close"].clip };
		factory.data = new[] { data };
		factoryObject.SetActive(true);

		// The factory builds only outside play mode, so play mode is off for this frame.
		Application.isPlaying = false;
		Frames(1);

		AnimateAnimation animator = data.animateAnimation;
		Assert.Equal("animateAnimation_door", animator.name);
		Assert.Same(factoryObject.transform, animator.transform.parent);
		AnimationClip control = animator.animation.clip;
		// The control clip is 3 s long: open's 2 s, then close's 1 s.
		Assert.Equal(3f, control.length);
		Assert.Equal(WrapMode.ClampForever, control.wrapMode);
		AnimationCurve timeCurve = control.GetCurve("", typeof(AnimateAnimation), "time");
		// The open key ends at 2 − 1/60 s with value 2. At 1 s that gives 1 × 2 / (2 − 1/60) ≈
		// 1.0084.
		Assert.Equal(2f / (2f - 1f / 60f), timeCurve.Evaluate(1f), 4);   // open runs 0..2 until one frame before close starts
		Assert.Equal(0.5f, timeCurve.Evaluate(2.5f), 4);                   // close runs 0..1 from 2 s
		// A clip value of 1 is close's index in data.clips.
		Assert.Equal(1f, control.GetCurve("", typeof(AnimateAnimation), "clip").Evaluate(2.5f));
		// The player's entry now points at the animator's animation, and its id "scene1" is
		// replaced by the data's name.
		Assert.Same(animator.animation, player.animationList[0].animations[0]);
		Assert.Equal("door", player.animationList[0].id);
		Assert.Same(player, animator.player);

		Application.isPlaying = true;
		player.PlayWithoutNarration();
		FramesUntil(player.IsOpaque);
		animator.time = 0.7f;
		Frames(1);

		Assert.True(player.IsPlaying());
		Assert.Same(door["open"].clip, door.clip);
		Assert.Equal(1f, door["open"].weight);
		Assert.Equal(0.5f, door["open"].speed);
		// Open advances at the entry's speed of 0.5. One frame adds deltaTime × 0.5 to 0.7.
		Assert.Equal(0.7f + Time.deltaTime * 0.5f, door["open"].time, 4);
	}

	// A fractional clip value cross-fades the clips by the control curve's keys around the control time.
	[Fact]
	public void FractionalClipBlendsByCurveKeys()
	{
		Animation door = Door();
		// The control curve keys are 0, 0 and 1 at 0, 1 and 2 s. The control time of 1.5 s lies
		// between the last two keys.
		AnimateAnimation animator = ControlledDoor(door, new[] { new AnimationCurveKeyStruct { times = new[] { 0f, 1f, 2f }, values = new[] { 0f, 0f, 1f } } });
		animator.clip = 1f;
		animator.time = 0.5f;
		Frames(1);

		Assert.Same(door["close"].clip, door.clip);
		Assert.Equal(new[] { 0f, 1f }, new[] { door["open"].weight, door["close"].weight });
		// The clip's time is taken from animator.time.
		Assert.Equal(0.5f, door["close"].time);

		animator.clip = 0.5f;
		Frames(1);

		// Halfway between clip 0 and clip 1, both clips get weight 0.5.
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { door["open"].weight, door["close"].weight });
	}

	// A fractional clip value with no curve keys for the control clip gives the clip the full weight.
	[Fact]
	public void FractionalClipWithoutCurveKeysGivesFullWeight()
	{
		Animation door = Door();
		// No curve names are given, so there are no keys for the "control" clip.
		ControlledDoor(door, new AnimationCurveKeyStruct[0]).clip = 0.5f;
		Frames(1);

		Assert.Equal(1f, door["open"].weight);
	}

	// The door's clips animated by a control clip of 4 s held at 1.5 s, with the given curve keys for the control clip.
	AnimateAnimation ControlledDoor(Animation door, AnimationCurveKeyStruct[] curves)
	{
		GameObject controlObject = Make("animateAnimation_door");
		// Kept inactive until the animator's fields are set.
		controlObject.SetActive(false);
		Animation control = controlObject.AddComponent<Animation>();
		control.clip = Clip("control", 4f);
		var animator = controlObject.AddComponent<AnimateAnimation>();
		animator.animations = new[] { door };
		animator.clips = new[] { door["open"].clip, door["close"].clip };
		animator.clipCurveNames = curves.Length > 0 ? new[] { "control" } : new string[0];
		animator.clipCurveDatas = curves;
		controlObject.SetActive(true);
		// Speed 0 holds the control clip at 1.5 s.
		control["control"].speed = 0f;
		control["control"].time = 1.5f;
		return animator;
	}

	// A source plays only inside its [start, end] window of the master timeline, pitched to fit and time-locked to it;
	// an entry without a source before it is passed over.
	[Fact]
	public void AudioFollowsTheMasterTimeline()
	{
		GameObject voiceObject = Make("voice");
		AudioSource voice = voiceObject.AddComponent<AudioSource>();
		voice.playOnAwake = false;
		// 2000 samples at 1000 Hz make a 2 s clip.
		voice.clip = AudioClip.Create("voice", 2 * 1000, 1, 1000, false, false, null, null);
		GameObject managerObject = Make("audioTime");
		managerObject.SetActive(false);
		var manager = managerObject.AddComponent<AudioTimeManager>();
		manager.length = 10f;
		// The first entry has no source and must be passed over.
		manager.data = new[] { new AudioTimeManagerData { startTime = 1f, endTime = 5f },
			new AudioTimeManagerData { audio = voice, startTime = 1f, endTime = 5f } };
		managerObject.SetActive(true);
		// The manager's own AudioSource is the master timeline.
		managerObject.GetComponent<AudioSource>().Play();

		FramesUntil(() => managerObject.GetComponent<AudioSource>().time > 0.9f);
		// At 0.9 s the master is still before the window's start at 1 s.
		Assert.False(voice.isPlaying);

		FramesUntil(() => managerObject.GetComponent<AudioSource>().time > 3f);
		float master = managerObject.GetComponent<AudioSource>().time;
		Frames(1);

		Assert.True(voice.isPlaying);
		// The 2 s clip stretched over the 4 s window (1 s to 5 s) gives a pitch of 0.5.
		Assert.Equal(0.5f, voice.pitch);
		// The voice time is (master − 1) × 0.5, plus one frame at pitch 0.5. A master at 3.2 s
		// gives 1.1 s before that frame.
		Assert.Equal((master - 1f) * 0.5f + Time.deltaTime * 0.5f, voice.time, 3);
	}
}
