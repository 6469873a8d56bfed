/*
 * Saves and loads the player's UserInfo as a cloud state slot through the Google Play Games
 * platform, and the class acts as its own state listener. SaveState serializes
 * LCSocialPlatform.myUserInfo with BinaryFormatter and sends it to slot 0. The platform then calls
 * OnStateSaved, OnStateLoaded or OnStateConflict on this object. Loaded bytes are turned back into
 * a UserInfo through a binder that admits only a limited set of types, and the result replaces
 * LCSocialPlatform.myUserInfo.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace WELROFEN
{
	public class LCGooglePlayForGameState : GooglePlayGames.BasicApi.OnStateLoadedListener
	{
		private LCGooglePlaySuccessCallback lcGooglePlaySaveStateSuccessCallback;
		private LCGooglePlaySuccessCallback lcGooglePlayLoadStateSuccessCallback;

		public LCGooglePlayForGameState()
		{
			//nothing to do
		}


		private void SaveState()
		{
			byte[] binData = ObjectToByteArray(LCSocialPlatform.myUserInfo); //Object to Serialized Data Binary

			// Slot 0 is the only slot this class writes.
			int slotNum = 0; // Set slotNum. 

			//Save gameData(byte) to server.
			((PlayGamesPlatform)Social.Active).UpdateState(slotNum, binData, this);
		}


		public void OnStateSaved(bool success, int slot) // OnComplete 
		{
			string resultDetail = string.Empty;

			if (success == true)
			{
				resultDetail = string.Format("Google Game Play : Save State SUCCEED - Slot Num : {0}",slot);
			}
			else
			{
				resultDetail = string.Format("Google Game Play : Save State FAILED - Slot Num : {0}",slot);
			}
			Debug.Log (resultDetail);

		}
		    
		private void LoadState()
		{


		}

		public void OnStateLoaded(bool success, int slot, byte[] data) // OnComplete
		{
			if (success == true)
			{
				// The cast throws if the data decodes to something other than UserInfo, and the
				// binder throws for any type it does not admit; neither exception is caught here.
				UserInfo userinfoData = (UserInfo)ByteArrayToAnObject(data);
				LCSocialPlatform.myUserInfo = userinfoData;
			}
			else
			{
				Debug.Log (string.Format("Google Game Play : Load State FAILED - Slot Num : {0}",slot));
			}
		}

		public byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData)
		{
			//This will be happed but ignore this case to make simple code.
			Debug.Log (string.Format("Google Game Play : Confilict Occured - Slot Num : {0}",slot));
			// A conflict resolves to the current in-memory myUserInfo, ignoring both localData and
			// serverData.
			return ObjectToByteArray(LCSocialPlatform.myUserInfo);
			
		}


		// Internal Functions
		private byte[] ObjectToByteArray(object obj)
		{
			//Null Check
			if(obj == null)
			{
				// A null object yields null rather than an empty array.
				return null;
			}

			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			
			bf.Serialize( ms, obj ); //make binary data
			
			return ms.ToArray(); //return bindary(byte[])
		}

		private object ByteArrayToAnObject( byte[] byteArray )
		{
			MemoryStream ms = new MemoryStream( byteArray ); //select reconstructed binData(byteArray)
			
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new UserInfoBinder(); //only game data types
			ms.Position = 0;
			return bf.Deserialize( ms ); //reconstruct binaryData
		}

		private sealed class UserInfoBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// The type is resolved by its assembly-qualified name. An unresolvable name, or a
				// type that fails IsAllowed, stops deserialization with SerializationException.
				Type t = Type.GetType(typeName + ", " + assemblyName);
				if (t != null && IsAllowed(t))
				{
					return t;
				}
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}

			private static bool IsAllowed(Type t)
			{
				// Arrays are admitted by their element type and delegates are rejected. Any type
				// from UserInfo's own assembly is admitted. From the core library, only
				// primitives, enums, string and the listed value types are admitted, plus types in
				// System.Collections.Generic whose type arguments all pass the same test. For
				// example, List<string> passes, while List<Action> fails on the delegate.
				if (t.IsArray) return IsAllowed(t.GetElementType());
				if (typeof(Delegate).IsAssignableFrom(t)) return false;
				if (t.Assembly == typeof(UserInfo).Assembly) return true;
				if (t.Assembly != typeof(object).Assembly) return false;
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
					|| t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid)) return true;
				if (t.Namespace != "System.Collections.Generic") return false;
				foreach (Type arg in t.GetGenericArguments())
				{
					if (!IsAllowed(arg)) return false;
				}
				return true;
			}
		}

	}
}
