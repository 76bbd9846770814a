using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// A tiny Ogg Vorbis stream written bit by bit (mono, 8 kHz, one codebook, floor 1 without partitions, silent packets):
// the smallest file that a Vorbis decoder takes, made here so that no audio file or encoder is needed.
public static class TinyOgg
{
	sealed class Bits
	{
		readonly List<byte> bytes = new List<byte>();
		/// <summary>
		/// Starts at 8 so that the first bit opens a new byte. Bits go least significant first,
		/// filling each byte from bit 0.
		/// </summary>
		int used = 8;
		public Bits Put(long value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (used == 8) { bytes.Add(0); used = 0; }
				if (((value >> i) & 1) != 0) bytes[bytes.Count - 1] |= (byte)(1 << used);
				used++;
			}
			return this;
		}
		public Bits Text(string s) { foreach (byte b in Encoding.ASCII.GetBytes(s)) Put(b, 8); return this; }
		public byte[] ToArray() { return bytes.ToArray(); }
	}

	// Sample count: the packets after the first give 128 samples each (block size 256).
	public static byte[] Make(int packets, out int samples)
	{
		byte[] ident = new Bits().Put(1, 8).Text("vorbis").Put(0, 32).Put(1, 8).Put(8000, 32).Put(0, 32).Put(0, 32).Put(0, 32).Put(8, 4).Put(8, 4).Put(1, 1).ToArray();
		byte[] comment = new Bits().Put(3, 8).Text("vorbis").Put(0, 32).Put(0, 32).Put(1, 1).ToArray();
		byte[] setup = new Bits().Put(5, 8).Text("vorbis")
			.Put(0, 8).Put(0x564342, 24).Put(1, 16).Put(2, 24).Put(0, 1).Put(0, 1).Put(0, 5).Put(0, 5).Put(0, 4)   // one codebook: 2 entries of 1 bit
			.Put(0, 6).Put(0, 16)                                                                                       // time domain placeholder
			.Put(0, 6).Put(1, 16).Put(0, 5).Put(0, 2).Put(7, 4)                                                         // floor 1, no partitions
			.Put(0, 6).Put(0, 16).Put(0, 24).Put(0, 24).Put(0, 24).Put(0, 6).Put(0, 8).Put(0, 3).Put(0, 1)             // residue 0, empty
			.Put(0, 6).Put(0, 16).Put(0, 1).Put(0, 1).Put(0, 2).Put(0, 8).Put(0, 8).Put(0, 8)                           // mapping 0
			.Put(0, 6).Put(0, 1).Put(0, 16).Put(0, 16).Put(0, 8)                                                        // mode 0
			.Put(1, 1).ToArray();
		var audio = new List<byte[]>();
		for (int i = 0; i < packets; i++) audio.Add(new byte[] { 0 });
		// For example, 10 packets give 9 × 128 = 1152 samples, which is also the granule position
		// of the last page.
		samples = (packets - 1) * 128;

		var stream = new MemoryStream();
		Page(stream, 2, 0, 0, new[] { ident });
		Page(stream, 0, 0, 1, new[] { comment, setup });
		// All audio packets share one page, whose lacing count is a single byte, so there must be
		// no more than 255 packets.
		Page(stream, 4, samples, 2, audio.ToArray());
		return stream.ToArray();
	}

	static void Page(Stream stream, byte type, long granule, int sequence, byte[][] packets)
	{
		var lacing = new List<byte>();
		var body = new List<byte>();
		foreach (byte[] packet in packets)
		{
			int n = packet.Length;
			// A packet of exactly 255 bytes gets a 255 and then a 0, because a value under 255
			// ends the packet.
			while (n >= 255) { lacing.Add(255); n -= 255; }
			lacing.Add((byte)n);
			body.AddRange(packet);
		}
		// The header holds "OggS", version 0, the type, an 8-byte granule, a 4-byte serial (1), a
		// 4-byte sequence, 4 zero checksum bytes, the segment count and the lacing. So the
		// checksum sits at offset 4 + 1 + 1 + 8 + 4 + 4 = 22.
		var page = new List<byte>(Encoding.ASCII.GetBytes("OggS")) { 0, type };
		page.AddRange(BitConverter.GetBytes(granule));
		page.AddRange(BitConverter.GetBytes(1));
		page.AddRange(BitConverter.GetBytes(sequence));
		page.AddRange(new byte[4]);
		page.Add((byte)lacing.Count);
		page.AddRange(lacing);
		page.AddRange(body);
		byte[] bytes = page.ToArray();
		// The CRC runs most significant bit first, starting from 0, over the whole page while its
		// checksum bytes are still zero. It is then written at offset 22.
		uint crc = 0;
		foreach (byte b in bytes)
		{
			crc ^= (uint)b << 24;
			for (int i = 0; i < 8; i++) crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
		}
		BitConverter.GetBytes(crc).CopyTo(bytes, 22);
		stream.Write(bytes, 0, bytes.Length);
	}
}
