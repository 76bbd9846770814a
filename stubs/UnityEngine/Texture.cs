// Stand-in for UnityEngine.Texture and Texture2D (Unity engine, not available here): a texture keeps its pixels; PNG is read and written for real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public TextureFormat format { get; private set; }

		Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The mipmap flag is ignored, so every mip level can be read through
		/// GetPixels32(miplevel), while a Unity texture made without mipmaps has only level 0.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color32[w * h];
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(a, b, fy);
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		// Mip level n: the base pixels averaged over 2^n x 2^n blocks (mips are computed from the base, so only level 0 can be set).
		public Color32[] GetPixels32(int miplevel)
		{
			if (miplevel <= 0) return GetPixels32();
			int n = 1 << miplevel, w = Math.Max(1, width >> miplevel), h = Math.Max(1, height >> miplevel);
			var mip = new Color32[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					float r = 0, g = 0, b = 0, a = 0; int count = 0;
					for (int j = y * n; j < Math.Min(height, (y + 1) * n); j++)
						for (int i = x * n; i < Math.Min(width, (x + 1) * n); i++) { Color c = pixels[j * width + i]; r += c.r; g += c.g; b += c.b; a += c.a; count++; }
					mip[y * w + x] = count > 0 ? new Color(r / count, g / count, b / count, a / count) : new Color(0f, 0f, 0f, 0f);
				}
			return mip;
		}
		public Color[] GetPixels(int miplevel)
		{
			Color32[] mip = GetPixels32(miplevel);
			var list = new Color[mip.Length];
			for (int i = 0; i < list.Length; i++) list[i] = mip[i];
			return list;
		}
		public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(colors); }
		public void SetPixels32(Color32[] colors, int miplevel) { if (miplevel == 0) SetPixels32(colors); }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Both overloads are empty here because pixel writes take effect at once, while Unity
		/// needs Apply to upload changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int w, int h) { Allocate(w, h); return true; }
		public bool Resize(int w, int h, TextureFormat format, bool hasMipMap) { this.format = format; Allocate(w, h); return true; }
		// Nothing is rendered here: the screen reads as transparent black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

		public bool LoadImage(byte[] data)
		{
			// A PNG that TryDecode rejects, such as one that is 16-bit or interlaced, also takes
			// this branch and loads blank.
			if (!Png.TryDecode(data, out int w, out int h, out Color32[] decoded))
			{
				// Not a PNG (a JPEG, say): keep its size when it can be read, with blank pixels.
				Jpeg.Size(data, out w, out h);
				decoded = new Color32[w * h];
			}
			width = w;
			height = h;
			pixels = decoded;
			// This always returns true, even for data that is neither PNG nor JPEG, which loads as
			// 8 x 8 blank pixels; Unity returns false when it cannot decode the data.
			return true;
		}
		public byte[] EncodeToPNG() { return Png.Encode(width, height, pixels); }
	}

	static class Jpeg
	{
		public static void Size(byte[] d, out int w, out int h)
		{
			w = h = 8;
			for (int i = 2; d != null && i + 8 < d.Length;)
			{
				if (d[i] != 0xFF) { i++; continue; }
				byte marker = d[i + 1];
				int len = d[i + 2] << 8 | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xC2) { h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8]; return; }
				i += 2 + len;
			}
		}
	}

	// PNG: 8-bit greyscale, grey+alpha, RGB, RGBA and palette images without interlacing; written as RGBA.
	static class Png
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static bool TryDecode(byte[] data, out int w, out int h, out Color32[] pixels)
		{
			w = h = 0; pixels = null;
			if (data == null || data.Length < 8) return false;
			for (int i = 0; i < 8; i++) if (data[i] != Signature[i]) return false;
			int bitDepth = 0, colorType = 0, pos = 8;
			byte[] palette = null, alpha = null;
			var idat = new MemoryStream();
			while (pos + 8 <= data.Length)
			{
				int len = data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3];
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int body = pos + 8;
				if (type == "IHDR")
				{
					w = Int(data, body); h = Int(data, body + 4);
					bitDepth = data[body + 8]; colorType = data[body + 9];
					if (bitDepth != 8 || data[body + 12] != 0) return false;
				}
				else if (type == "PLTE") palette = Sub(data, body, len);
				else if (type == "tRNS") alpha = Sub(data, body, len);
				else if (type == "IDAT") idat.Write(data, body, len);
				else if (type == "IEND") break;
				pos = body + len + 4;
			}
			int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : 4;
			idat.Position = 0;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
			byte[] bytes = raw.ToArray();
			int stride = w * channels;
			var prev = new byte[stride];
			var line = new byte[stride];
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				int filter = bytes[y * (stride + 1)];
				Array.Copy(bytes, y * (stride + 1) + 1, line, 0, stride);
				for (int i = 0; i < stride; i++)
				{
					int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
					int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
					line[i] = (byte)(line[i] + add);
				}
				for (int x = 0; x < w; x++)
				{
					int o = x * channels;
					Color32 p;
					switch (colorType)
					{
						case 0: p = new Color32(line[o], line[o], line[o], 255); break;
						case 2: p = new Color32(line[o], line[o + 1], line[o + 2], 255); break;
						case 3:
							int k = line[o];
							p = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], alpha != null && k < alpha.Length ? alpha[k] : (byte)255);
							break;
						case 4: p = new Color32(line[o], line[o], line[o], line[o + 1]); break;
						default: p = new Color32(line[o], line[o + 1], line[o + 2], line[o + 3]); break;
					}
					pixels[(h - 1 - y) * w + x] = p; // Unity's rows run bottom to top
				}
				var t = prev; prev = line; line = t;
			}
			return true;
		}

		public static byte[] Encode(int w, int h, Color32[] pixels)
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color32 p = pixels[y * w + x];
					raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) { raw.Position = 0; raw.CopyTo(z); }
			var png = new MemoryStream();
			png.Write(Signature, 0, 8);
			var header = new byte[13];
			Put(header, 0, w); Put(header, 4, h);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			var head = new byte[8];
			Put(head, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in body) crc = Crc(crc, b);
			var tail = new byte[4];
			Put(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}
		static int Int(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
		static void Put(byte[] d, int o, int v) { d[o] = (byte)(v >> 24); d[o + 1] = (byte)(v >> 16); d[o + 2] = (byte)(v >> 8); d[o + 3] = (byte)v; }
		static byte[] Sub(byte[] d, int o, int n) { var r = new byte[n]; Array.Copy(d, o, r, 0, n); return r; }
	}
}
