// Stand-in for UnityEngine.WWW (Unity engine, not available here): real GET requests through HttpClient and file:// reads, done when the whole body is in (taken once per frame, as in Unity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static HttpClient client;
		static readonly object clientLock = new object();

		readonly string urlField;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool fetched;
		// Unity's isDone only changes between frames: the worker's state is taken at the first look in a frame and kept for the rest of it.
		int takenFrame = -1;
		bool takenDone;
		bool done
		{
			get
			{
				if (takenFrame != Time.frameCount) { takenFrame = Time.frameCount; takenDone = fetched; }
				return takenDone;
			}
		}
		long received;
		long expected = -1;
		byte[] data = new byte[0];
		string errorText;
		Encoding charset;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		AssetBundle bundle;

		public WWW(string url)
		{
			urlField = url;
			Task.Run(() => Fetch(url));
		}

		// Nothing is cached here: the bundle is downloaded each time.
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public float progress
		{
			get
			{
				long total = Interlocked.Read(ref expected);
				return done ? 1f : total > 0 ? Interlocked.Read(ref received) / (float)total : 0f;
			}
		}
		public int bytesDownloaded { get { return (int)Interlocked.Read(ref received); } }
		public string url { get { return urlField; } }

		// null on success; otherwise Unity 4's text, such as "404 Not Found".
		public string error { get { return done ? errorText : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text
		{
			get
			{
				if (!done) return "";
				return (charset ?? Encoding.UTF8).GetString(data).TrimStart('\uFEFF');
			}
		}
		// Header names in upper case, as Unity 4 gives them; "STATUS" holds the status line.
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

		// A new texture at each call, as in Unity.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				if (done) tex.LoadImage(data);
				return tex;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!done || errorText != null) return null;
				return bundle ?? (bundle = AssetBundle.FromBytes(data));
			}
		}

		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		// The clip takes its channels, rate and length from a WAV or Ogg Vorbis header; it holds no samples.
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (!done || errorText != null) return null;
			int channels = 1, frequency = 44100, samples = 0;
			if (!AudioHeader.Wav(data, ref channels, ref frequency, ref samples)) AudioHeader.Ogg(data, ref channels, ref frequency, ref samples);
			string name = Path.GetFileNameWithoutExtension(urlField.Split('?')[0]);
			return AudioClip.Create(name, samples, channels, frequency, threeD, stream, (AudioClip.PCMReaderCallback)null, (AudioClip.PCMSetPositionCallback)null);
		}

		public void Dispose() { cancel.Cancel(); }

		// Unity's form encoding: space is "+", control, non-ASCII and @&;:<>=?"'/\!#%+$,{}|^[]` bytes of the UTF-8 text are %xx in lower case.
		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				if (b == 32) sb.Append('+');
				else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			}
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
			var buffer = new List<byte>();
			byte[] input = Encoding.ASCII.GetBytes(s);
			for (int i = 0; i < input.Length; i++)
			{
				if (input[i] == '+') buffer.Add(32);
				else if (input[i] == '%' && i + 2 < input.Length && Uri.IsHexDigit((char)input[i + 1]) && Uri.IsHexDigit((char)input[i + 2]))
				{
					buffer.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else buffer.Add(input[i]);
			}
			return e.GetString(buffer.ToArray());
		}

		async Task Fetch(string address)
		{
			try
			{
				if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) ReadFile(address);
				else await Download(address);
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				errorText = cancel.IsCancellationRequested ? "aborted" : inner.Message;
			}
			fetched = true;
		}

		void ReadFile(string address)
		{
			string path = Uri.UnescapeDataString(address.Substring(5).TrimStart('/'));
			if (!Path.IsPathRooted(path)) path = "/" + path;
			if (!File.Exists(path)) { errorText = "Couldn't open file " + path; return; }
			byte[] file = File.ReadAllBytes(path);
			Interlocked.Exchange(ref expected, file.Length);
			data = file;
			Interlocked.Exchange(ref received, file.Length);
		}

		async Task Download(string address)
		{
			using (HttpResponseMessage response = await Client().GetAsync(address, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
			{
				var found = new Dictionary<string, string>();
				found["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + Reason(response);
				foreach (var h in response.Headers.Concat(response.Content.Headers))
					found[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				headers = found;
				Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
				string cs = response.Content.Headers.ContentType?.CharSet;
				if (!string.IsNullOrEmpty(cs)) try { charset = Encoding.GetEncoding(cs.Trim('"')); } catch (ArgumentException) { }
				var body = new MemoryStream();
				using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
				{
					var buffer = new byte[81920];
					int n;
					while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
					{
						body.Write(buffer, 0, n);
						Interlocked.Add(ref received, n);
					}
				}
				data = body.ToArray();
				if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + Reason(response);
			}
		}

		static string Reason(HttpResponseMessage response)
		{
			return string.IsNullOrEmpty(response.ReasonPhrase) ? response.StatusCode.ToString() : response.ReasonPhrase;
		}

		static HttpClient Client()
		{
			lock (clientLock)
			{
				if (client == null)
				{
					var handler = new SocketsHttpHandler { Proxy = new EnvironmentProxy(), UseProxy = true };
					client = new HttpClient(handler);
				}
				return client;
			}
		}

		// HttpClient's default proxy reads http_proxy/HTTP_PROXY, https_proxy/HTTPS_PROXY, all_proxy and no_proxy once per process;
		// this one reads them at each request, so that a host or test may point them at a new server.
		sealed class EnvironmentProxy : IWebProxy
		{
			public ICredentials Credentials { get; set; }

			public Uri GetProxy(Uri destination)
			{
				string proxy = destination.Scheme == "https" ? Env("https_proxy") : Env("http_proxy");
				proxy = proxy ?? Env("all_proxy");
				if (string.IsNullOrEmpty(proxy)) return null;
				return new Uri(proxy.Contains("://") ? proxy : "http://" + proxy);
			}

			public bool IsBypassed(Uri host)
			{
				if (GetProxy(host) == null) return true;
				string noProxy = Env("no_proxy");
				if (string.IsNullOrEmpty(noProxy)) return false;
				foreach (string item in noProxy.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
				{
					if (item == "*") return true;
					string domain = item.TrimStart('*');
					if (host.Host.Equals(domain.TrimStart('.'), StringComparison.OrdinalIgnoreCase)) return true;
					if (domain.StartsWith(".") && host.Host.EndsWith(domain, StringComparison.OrdinalIgnoreCase)) return true;
				}
				return false;
			}

			static string Env(string lower)
			{
				string v = Environment.GetEnvironmentVariable(lower);
				if (string.IsNullOrEmpty(v)) v = Environment.GetEnvironmentVariable(lower.ToUpperInvariant());
				return string.IsNullOrEmpty(v) ? null : v;
			}
		}
	}

	// Reads the channel count, sample rate and length (in samples per channel) from a sound file's header.
	static class AudioHeader
	{
		public static bool Wav(byte[] d, ref int channels, ref int frequency, ref int samples)
		{
			if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return false;
			int blockAlign = 0;
			for (int pos = 12; pos + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, pos, 4);
				int size = BitConverter.ToInt32(d, pos + 4);
				if (id == "fmt " && pos + 20 <= d.Length)
				{
					channels = BitConverter.ToInt16(d, pos + 10);
					frequency = BitConverter.ToInt32(d, pos + 12);
					blockAlign = BitConverter.ToInt16(d, pos + 20);
				}
				else if (id == "data" && blockAlign > 0) { samples = Math.Min(size, d.Length - pos - 8) / blockAlign; return true; }
				if (size < 0) break;
				pos += 8 + size + (size & 1);
			}
			return blockAlign > 0;
		}

		// The identification header gives channels and rate; the last page's granule position is the length.
		public static bool Ogg(byte[] d, ref int channels, ref int frequency, ref int samples)
		{
			if (d.Length < 58 || Encoding.ASCII.GetString(d, 0, 4) != "OggS") return false;
			int body = 27 + d[26];
			if (body + 16 > d.Length || d[body] != 1 || Encoding.ASCII.GetString(d, body + 1, 6) != "vorbis") return false;
			channels = d[body + 11];
			frequency = BitConverter.ToInt32(d, body + 12);
			for (int pos = d.Length - 27; pos >= 0; pos--)
				if (d[pos] == 'O' && d[pos + 1] == 'g' && d[pos + 2] == 'g' && d[pos + 3] == 'S')
				{
					long granule = BitConverter.ToInt64(d, pos + 6);
					if (granule >= 0) { samples = (int)Math.Min(granule, int.MaxValue); break; }
				}
			return true;
		}
	}
}
