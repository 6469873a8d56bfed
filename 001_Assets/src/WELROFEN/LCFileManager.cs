using System.IO;

namespace WELROFEN
{
	/// <summary>
	/// Plain file access on the local file system (full paths).
	/// </summary>
	public class LCFileManager
	{
		private LCFileManager() { }

		public static bool FileExists(string path)
		{
			return File.Exists(path);
		}

		// Opens the file for reading and returns its content.
		public static byte[] FileOpenRead(string path)
		{
			// FileShare.Read lets others read the file while it is open.
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				byte[] bytes = new byte[fs.Length];
				int read = 0;
				// Read may return fewer bytes than asked for, so loop. If the file gets shorter
				// meanwhile, the rest of the array stays zero.
				while (read < bytes.Length)
				{
					int n = fs.Read(bytes, read, bytes.Length - read);
					if (n <= 0) break;
					read += n;
				}
				return bytes;
			}
		}

		public static byte[] FileReadAllBytes(string path)
		{
			return File.ReadAllBytes(path);
		}

		public static void FileWriteAllBytes(string path, byte[] bytes)
		{
			string directory = Path.GetDirectoryName(path);
			// A bare file name has no directory part, so nothing is created for it.
			if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
				Directory.CreateDirectory(directory);
			File.WriteAllBytes(path, bytes);
		}
	}
}
