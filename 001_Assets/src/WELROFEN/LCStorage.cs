using UnityEngine;
using System.IO;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Storage for the local file system, saving in the parent folder of the persistent data path.
	/// </summary>
	public class LCStorage 
	{
		public LCStorage(){}
		
		/// <summary>
		/// 以字串存檔
		/// </summary>
		/// <returns><c>true</c>, if from string was saved, <c>false</c> otherwise.</returns>
		/// <param name="text">Text.</param>
		/// <param name="filename">Filename.</param>
		public static bool SaveFromString(string text, string filename)
		{
			string filePath = GetPath(filename);
			LCDebug.CoreLog("LCStorage.SaveFromString : " + filePath);
			
			FileStream fs = null;
			StreamWriter sw = null;
			
			bool isOK = false;
			try{
					// FileMode.Create truncates an existing file, so each save replaces earlier
					// content.
					fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
					sw = new StreamWriter(fs);
					
					sw.Write(text);
					isOK = true;
				}
				catch(System.Exception e)
				{
					Debug.LogError(e);
				}	
				finally{
					if(sw != null)
					{
						// Closing the writer flushes buffered text and also closes fs, so the
						// later fs.Close has no further effect.
						sw.Close();
					}
					if(fs != null)
					{
						fs.Close();
					}
				}	
			
			return isOK;
		}
		/// <summary>
		/// 以Bytes存檔
		/// </summary>
		/// <returns><c>true</c>, if from bytes was saved, <c>false</c> otherwise.</returns>
		/// <param name="bytes">Bytes.</param>
		/// <param name="filename">Filename.</param>
		public static bool SaveFromBytes(byte[] bytes, string filename)
		{
			string filePath = GetPath(filename);
			LCDebug.CoreLog("LCStorage.SaveFromByte : " + filePath);
			
			try{
					// This overwrites any existing file. A null array or an IO error is logged and
					// returns false.
					File.WriteAllBytes(filePath, bytes);
				}
				catch(System.Exception e)
				{
					Debug.LogError(e);
					
					return false;
				}
			
			return true;
		}
		/// <summary>
		/// 檢查存檔是否存在
		/// </summary>
		/// <returns><c>true</c>, if exist was ised, <c>false</c> otherwise.</returns>
		/// <param name="filename">Filename.</param>
		public static bool IsExist(string filename)
		{
			string filePath = GetPath(filename);
			return File.Exists(filePath);
		}
		/// <summary>
		/// 由字串載入
		/// </summary>
		/// <returns>The to string.</returns>
		/// <param name="filename">Filename.</param>
		public static string LoadToString(string filename)
		{
			string filePath = GetPath(filename);
			if(File.Exists(filePath))
			{
				FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs); 
				LCDebug.CoreLog("LCStorage.LoadToString : " + filePath);
				
				string strContent = null;
				
				strContent = sr.ReadToEnd();			
				
				sr.Close();
				fs.Close();
				
				// A missing file gives null, while an empty file gives an empty string.
				return strContent;
			}
			else
				return null;
		}
		/// <summary>
		/// 由Bytes載入
		/// </summary>
		/// <returns>The to bytes.</returns>
		/// <param name="filename">Filename.</param>
		public static byte[] LoadToBytes(string filename)
		{
			string filePath = GetPath(filename);
			if(File.Exists(filePath))
			{
				return File.ReadAllBytes(filePath);
			}
			else
				return null;
		}
		/// <summary>
		/// 移除存檔
		/// </summary>
		/// <returns><c>true</c>, if was removed, <c>false</c> otherwise.</returns>
		/// <param name="filename">Filename.</param>
		public static bool Remove(string filename)
		{
			string filePath = GetPath(filename);
			if(File.Exists(filePath))
			{
				File.Delete(filePath);
				LCDebug.CoreLog("LCStorage.Remove : OK >> " + filePath);
				return true;
			}
			else
			{
				LCDebug.CoreLog("LCStorage.Remove : Failed >> " + filePath);
				// A missing file is logged and reported as false rather than throwing.
				return false;
			}
		}
		/// <summary>
		/// 由檔名取得完整存取路徑
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="filename">Filename.</param>
        public static string GetPath(string filename)
        {
            string filePath = Application.persistentDataPath;
            // This drops the last '/'-separated segment, so files land in the parent of
            // persistentDataPath; for example, "/a/b/files" becomes "/a/b". A path with no '/'
            // makes Substring throw.
            filePath = filePath.Substring(0, filePath.LastIndexOf('/'));
            return Path.Combine(filePath, filename);
        }
	}
}
