// Stand-in for the legacy UnityEngine.Animation, AnimationClip, AnimationState and WrapMode (Unity engine, not available here):
// clips by name; a playing state's time advances each frame by Time.deltaTime * speed and it stops at its length unless it loops. A clip keeps the curves set on it; nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public AnimationClip() { name = ""; }

		// Stand-in only: settable, since no curves are imported here; the host gives a clip its length.
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		// The curves set on the clip, by object path, component type and property; the clip lasts until its last key, as in Unity.
		readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves[relativePath + "/" + type + "/" + propertyName] = curve;
			Keyframe[] keys = curve.keys;
			if (keys.Length > 0) length = Mathf.Max(length, keys[keys.Length - 1].time);
		}

		// Stand-in only: the curve that was set, or null.
		public AnimationCurve GetCurve(string relativePath, System.Type type, string propertyName)
		{
			AnimationCurve curve;
			return curves.TryGetValue(relativePath + "/" + type + "/" + propertyName, out curve) ? curve : null;
		}
	}

	public sealed class AnimationState
	{
		internal readonly Animation animation;
		internal readonly string name;
		internal WrapMode wrapMode;

		internal AnimationState(Animation animation, AnimationClip clip, string name) { this.animation = animation; this.clip = clip; this.name = name; }

		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		// A state is a reference into its Animation; it is true when it is there, as Unity's TrackedReference.
		public static implicit operator bool(AnimationState state) { return state != null; }

		// The state's own wrap mode, else its clip's, else its Animation's.
		internal WrapMode EffectiveWrapMode()
		{
			if (wrapMode != WrapMode.Default) return wrapMode;
			if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
			return animation.wrapMode;
		}

		internal void Stop() { enabled = false; time = 0f; }

		// Once (and Default) stops at the end, and time goes back to 0 as in Unity; Loop, PingPong and ClampForever go on.
		internal void Advance(float deltaTime)
		{
			time += deltaTime * speed;
			WrapMode mode = EffectiveWrapMode();
			if (mode != WrapMode.Default && mode != WrapMode.Once) return;
			if (speed >= 0f ? time >= length : time <= 0f) Stop();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// The clips and their state names are what an Instantiate copies; the states are made from them.
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[System.NonSerialized] readonly List<AnimationState> states = new List<AnimationState>();
		AnimationClip clipField;
		WrapMode wrapModeField;

		public bool playAutomatically { get; set; } = true;

		static Animation() { EngineLoop.onFrame += AdvanceAll; }

		// The default clip. Setting a clip that has no state yet adds it, as Unity's inspector does.
		public AnimationClip clip
		{
			get { return clipField; }
			set
			{
				clipField = value;
				if (value != null && this[value.name] == null) AddClip(value, value.name);
			}
		}

		// Setting it sets it on every state; a state that has none uses its clip's, else this.
		public WrapMode wrapMode
		{
			get { return wrapModeField; }
			set
			{
				wrapModeField = value;
				foreach (AnimationState s in States()) s.wrapMode = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States()) if (s.enabled) return true;
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States()) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = clipNames.IndexOf(newName);
			if (i >= 0)
			{
				clips[i] = clip;
				States()[i].clip = clip;
				return;
			}
			clips.Add(clip);
			clipNames.Add(newName);
			States();
		}

		// Plays the default clip from where its state is, and stops the others.
		public bool Play()
		{
			AnimationState state = clipField != null ? this[clipField.name] : null;
			if (state == null) return false;
			foreach (AnimationState s in States()) if (s != state) s.Stop();
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		// Stops every state and rewinds it.
		public void Stop() { foreach (AnimationState s in States()) s.Stop(); }

		// Nothing is animated here.
		public void Sample() { }

		internal override void OnEnabled() { if (playAutomatically && clipField != null) Play(); }

		List<AnimationState> States()
		{
			for (int i = states.Count; i < clips.Count; i++)
				states.Add(new AnimationState(this, clips[i], clipNames[i]));
			return states;
		}

		static void AdvanceAll()
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is Animation a && !a.destroyed && a.enabled)
						foreach (AnimationState s in a.States().ToArray())
							if (s.enabled) s.Advance(Time.deltaTime);
			}
		}
	}
}
