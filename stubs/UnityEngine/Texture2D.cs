// Stand-in for the Unity engine (UnityEngine): Texture2D, a sized image; PNG bytes in (size read from the header) and out (a valid blank PNG).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private static uint[] crcTable;

		// The PNG this texture was loaded from, handed back by EncodeToPNG while the pixels are unchanged.
		private byte[] loadedPng;

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			this.format = format;
			name = "";
		}

		public TextureFormat format { get; private set; }

		public void Apply()
		{
		}

		// Copies from RenderTexture.active (or the screen); nothing is ever drawn, so the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			loadedPng = null;
		}

		// Takes the size from a PNG header; other data is refused as Unity refuses a non-image.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			for (int i = 0; i < signature.Length; i++)
				if (data[i] != signature[i])
					return false;
			m_Width = ReadBigEndian(data, 16);
			m_Height = ReadBigEndian(data, 20);
			loadedPng = (byte[])data.Clone();
			return true;
		}

		public byte[] EncodeToPNG()
		{
			if (loadedPng != null)
				return (byte[])loadedPng.Clone();
			int w = Math.Max(1, m_Width);
			int h = Math.Max(1, m_Height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, w);
			WriteBigEndian(header, 4, h);
			header[8] = 8;  // bits per channel
			header[9] = 6;  // RGBA
			WriteChunk(png, "IHDR", header);
			MemoryStream packed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 4];  // filter byte 0, then transparent black pixels
				for (int y = 0; y < h; y++)
					zlib.Write(row, 0, row.Length);
			}
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		private static void WriteBigEndian(byte[] data, int offset, int value)
		{
			data[offset] = (byte)(value >> 24);
			data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8);
			data[offset + 3] = (byte)value;
		}

		private static void WriteChunk(Stream output, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, data.Length);
			output.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				typeAndData[i] = (byte)type[i];
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			output.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, (int)Crc32(typeAndData));
			output.Write(crc, 0, 4);
		}

		private static uint Crc32(byte[] data)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data)
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
