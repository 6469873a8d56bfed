/*
 * Holds a push notification's payload string and whether its message was clicked. It is built
 * either from those two values directly or by parsing a JSON object whose pushData and pushClicked
 * keys fill them.
 */
using System.Collections.Generic;

namespace ZalreLia
{
	public class PushNotificationData
	{
		private const string KEY_JSON_PUSH_DATA 		= "pushData";
		private const string KEY_JSON_PUSH_CLICKED 		= "pushClicked";
		private const string KEY_JSON_OPENED_FROM_PUSH 	= "isOpenedFromPush";
		
		private bool isPushMessageClicked;
		private string dataForDeveloper;
		
		internal PushNotificationData(string pushData, bool isPushMsgClicked){
			isPushMessageClicked = isPushMsgClicked; 
			dataForDeveloper = pushData;
		}
		
		
		internal PushNotificationData(string data){
			// Null or empty input leaves the payload null and the clicked flag false.
			if(string.IsNullOrEmpty(data))
				return;
			
			Dictionary<string, object> dict = (Dictionary<string, object>) ZalreLia.Utilities.Json.Deserialize(data);
			// A missing key keeps that field's default, while a value of another type makes its
			// cast throw.
			if(dict.ContainsKey(KEY_JSON_PUSH_DATA)){
				dataForDeveloper = (string)dict[KEY_JSON_PUSH_DATA];
			}
			
			if(dict.ContainsKey(KEY_JSON_PUSH_CLICKED)){
				isPushMessageClicked = (bool) dict[KEY_JSON_PUSH_CLICKED];
			}
		}
		

	    public string DataForDeveloper{
			get{
				return dataForDeveloper;
			}
		}
		
		public bool IsPusgMsgClicked{
			get{
				return isPushMessageClicked;
			}
		}
	}
}
