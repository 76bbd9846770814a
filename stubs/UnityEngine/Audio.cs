// Stand-in for UnityEngine.AudioClip, AudioSource, AudioListener, AudioSettings and AudioType (Unity engine, not available here): nothing is heard;
// a playing source's time advances with the frames and it stops at the end of its clip unless it loops.
namespace UnityEngine
{
	public enum AudioType { UNKNOWN = 0, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }

	public static class AudioSettings
	{
		public static int outputSampleRate { get; set; } = 44100;
	}

	public sealed class AudioListener : Behaviour
	{
		// The master volume, kept as set (full again for each test run of the loop).
		public static float volume { get; set; } = 1f;
		static AudioListener() { EngineLoop.onReset += () => volume = 1f; }
	}

	public sealed class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		int samples, channels, frequency;
		bool is3D, stream;
		// Kept as given; nothing reads samples here.
		PCMReaderCallback reader;
		PCMSetPositionCallback setPosition;

		AudioClip() { }

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, is3D = _3D, stream = stream, reader = pcmreadercallback, setPosition = pcmsetpositioncallback };
		}
	}

	public class AudioSource : Behaviour
	{
		[System.NonSerialized] bool playing, paused;

		static AudioSource() { EngineLoop.onFrame += AdvanceAll; }

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get { return playing; } }

		// Plays from the start, or from where Pause left it.
		public void Play()
		{
			if (clip == null) return;
			if (!paused) time = 0f;
			playing = true;
			paused = false;
		}
		public void Stop()
		{
			playing = paused = false;
			time = 0f;
		}

		// As in Unity, a source plays when it is enabled if playOnAwake is set, and stops when it is disabled.
		internal override void OnEnabled() { if (playOnAwake && clip != null) Play(); }
		internal override void OnDisabled() { Stop(); }

		// Sound plays in real time: by Time.unscaledDeltaTime * pitch.
		void Advance(float deltaTime)
		{
			if (clip == null) { Stop(); return; }
			time += deltaTime * pitch;
			float length = clip.length;
			if (time < length && time >= 0f) return;
			if (loop && length > 0f) time = Mathf.Repeat(time, length);
			else Stop();
		}

		static void AdvanceAll()
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is AudioSource a && !a.destroyed && a.enabled && a.playing) a.Advance(Time.unscaledDeltaTime);
			}
		}
	}
}
