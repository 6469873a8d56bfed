using UnityEngine;
using System;
using System.Collections.Generic;

namespace IXNEBEX
{
	// Locale 에서 텍스트를 조회하여 반환한다. (Local Language, Server Locale Language, Server Push Message를 처리한다.)
	public class LocaleTextManager 
	{
		private Dictionary<int, string> localeLocalText = new Dictionary<int, string>();
		private Dictionary<int, string> localeServerText = new Dictionary<int, string>();
		/// <summary>
		/// Outer key is textID, inner key is textIndex.
		/// </summary>
		private Dictionary<int, Dictionary<int, string>> localePushMessage = new Dictionary<int, Dictionary<int, string>> ();
		
		private LocaleTextManager ()
		{
		}


		#region Singleton Interface

		private static LocaleTextManager instance = null;
		
		#endregion



		/// <summary>
		/// LocaleTextManager에 있는 텍스트를 전부 지운다.
		/// </summary>
		public static void ClearText()
		{
			CheckInit();
			// Push messages are kept; ClearPushMessage clears them separately.
			ClearLocalText();
			ClearServerText();
		}
		

		/// <summary>
		/// Local Text를 설정합니다.
		/// textDictionary : Key = TextID, Value = Text List
		/// </summary>
		/// <param name='textDictionary'>
		/// Text dictionary.
		/// </param>
		public static void SetLocalText(Dictionary<int, string> textDictionary)
		{
			CheckInit();
			if (textDictionary == null) 
			{
				return;
			}

			foreach(KeyValuePair<int, string> dicItem in textDictionary)
			{
				// Each value is passed as a one-element list, so it is stored only when the
				// current language's index is 0.
				SetLocalText(dicItem.Key, dicItem.Value);
			}
		}
		
		/// <summary>
		/// Local Text를 설정합니다.
		/// </summary>
		/// <param name='textID'>Text I.</param>
		/// <param name='texts'>Text list that match LC_LANGUAGE .</param>
		public static void SetLocalText(int textID, params string[] texts)
		{
			CheckInit();
			// Texts are indexed by LC_LANGUAGE value, so only the entry at the current language's
			// index is stored; a list shorter than that index stores nothing.
			for(int nLanguageLoop = 0; nLanguageLoop < texts.Length; ++nLanguageLoop)
			{
				if (nLanguageLoop == (int)CheckLanguage()) 
				{
					instance.localeLocalText[textID] = texts[nLanguageLoop];
				}
			}
		}
		
		/// <summary>
		/// Gets the local text.
		/// </summary>
		/// <returns>Text.</returns>
		/// <param name='textID'>Text I.</param>
		public static string GetLocalText(int textID)
		{
			CheckInit();
			if (instance.localeLocalText.ContainsKey (textID)) 
			{
				return instance.localeLocalText[textID];
			} 
			else 
			{
				// A missing ID comes back as a visible marker, e.g. 12 gives "#12#", so it cannot
				// be mistaken for server or push text.
				return "#" + textID + "#";
			}
		}

		/// <summary>
		/// Clears the local text.
		/// </summary>
		public static void ClearLocalText()
		{
			CheckInit();
			instance.localeLocalText.Clear();
		}

		/// <summary>
		/// Server Locale Text를 설정합니다.
		/// textDictionary : Key = TextID, Value = Text
		/// </summary>
		/// <param name='textDictionary'>
		/// Text dictionary.
		/// </param>
		public static void SetServerText(Dictionary<int, string> textDictionary)
		{
			CheckInit();
			if (textDictionary == null) 
			{
				return;
			}
			
			foreach(KeyValuePair<int, string> dicItem in textDictionary)
			{
				SetServerText(dicItem.Key, dicItem.Value);
				
			}
		}
		
		
		/// <summary>
		/// Server Locale Text를 설정합니다.
		/// </summary>
		/// <param name='textID'>Text I.</param>
		/// <param name='text'>Text.</param>
		public static void SetServerText(int textID, string text)
		{
			CheckInit();
			instance.localeServerText[textID] = text;
		}
		
		/// <summary>
		/// Gets the Server Locale text.
		/// </summary>
		/// <returns>Text.</returns>
		/// <param name='textID'>Text I.</param>
		public static string GetServerText(int textID)
		{
			CheckInit();
			if (instance.localeServerText.ContainsKey (textID)) 
			{
				return instance.localeServerText[textID];
			} 
			else 
			{
				// Server misses use '@', e.g. 12 gives "@12@".
				return "@" + textID + "@";
			}
		}


		/// <summary>
		/// Clears the server text.
		/// </summary>
		public static void ClearServerText()
		{
			CheckInit();
			instance.localeServerText.Clear();
		}


		/// <summary>
		/// Sets the push message.
		/// </summary>
		/// <param name='textID'>Text I.</param>
		/// <param name='textIndex'>Text Index.</param>
		public static void SetPushMessage(int textID, int textIndex, string text)
		{
			CheckInit();
			if (instance.localePushMessage.ContainsKey(textID) == false) 
			{
				instance.localePushMessage.Add(textID, new Dictionary<int, string>());
			}
			
			// Add throws on a repeated textIndex under the same textID, unlike the other setters,
			// which overwrite.
			instance.localePushMessage[textID].Add (textIndex, text);
		}

		
		/// <summary>
		/// Gets the push message.
		/// </summary>
		/// <returns>The push message.</returns>
		/// <param name='textID'>Text I.</param>
		/// <param name='textIndex'>Text Index.</param>
		public static string GetPushMessage(int textID, int textIndex)
		{
			CheckInit();
			if (instance.localePushMessage != null && instance.localePushMessage.ContainsKey (textID) && instance.localePushMessage [textID].ContainsKey (textIndex)) 
			{
				string strResult = string.Empty;
				try
				{
					// The stored value is read as a text ID; if parsing or the lookup throws, the
					// raw stored string is returned instead.
					strResult = PandaUITextMesh.GetText(int.Parse(instance.localePushMessage[textID][textIndex]));
					Debug.Log ("LocaleTextManager.GetPushMessage : pushMessage = " + strResult);
				}
				catch
				{
					Debug.Log ("LocaleTextManager.GetPushMessage : Push Message set incorrectly");
					strResult = instance.localePushMessage[textID][textIndex];
				}
				
				return strResult;
			} 
			else 
			{
				// Push misses show both keys, e.g. ID 3, index 1 gives "$3/1$".
				return "$" + textID + "/" + textIndex + "$";
			}
		}

		/// <summary>
		/// Clears the push message.
		/// </summary>
		public static void ClearPushMessage()
		{
			CheckInit();
			instance.localePushMessage.Clear();
		}


		/// <summary>
		/// Checks the init.
		/// </summary>
		private static void CheckInit()
		{
			// The instance is created on first use, which is why every public method calls this
			// first.
			if (instance == null) 
			{
				instance = new LocaleTextManager();
			}
		}

		/// <summary>
		/// Check the Language.
		/// </summary>
		private static LC_LANGUAGE CheckLanguage()
		{
			if(Application.systemLanguage == SystemLanguage.English)	return LC_LANGUAGE.ENGLISH;
			if(Application.systemLanguage == SystemLanguage.French)		return LC_LANGUAGE.FRENCH;
			if(Application.systemLanguage == SystemLanguage.Italian)	return LC_LANGUAGE.ITALIAN;
			if(Application.systemLanguage == SystemLanguage.German)		return LC_LANGUAGE.GERMAN;
			if(Application.systemLanguage == SystemLanguage.Spanish)	return LC_LANGUAGE.SPANISH;
			if(Application.systemLanguage == SystemLanguage.Russian)	return LC_LANGUAGE.RUSSIAN;
			if(Application.systemLanguage == SystemLanguage.Portuguese)	return LC_LANGUAGE.PORTUGUESE;

			// Any system language not listed above falls back to English.
			return LC_LANGUAGE.ENGLISH;
		}
		

		
	}
}
