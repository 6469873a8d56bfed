using UnityEngine;
using System.Collections;

/// <summary>
/// RestAPI 요청 하나를 WWW 로 보내고 그 응답을 들고 있는 래퍼
/// </summary>
public class LC_WWW {

	public enum HTTPMETHOD {
		GET,
		POST
	}

	private string url;
	private HTTPMETHOD method;
	private Hashtable parameters;
	private WWW www;

	/// <param name="parameters">POST 일 때 폼 필드로 보낼 값들</param>
	public LC_WWW( HTTPMETHOD method, string url, Hashtable parameters ) {
		this.method = method;
		this.url = url;
		this.parameters = parameters;
	}

	public void Send() {
		if( method == HTTPMETHOD.GET ) {
			www = new WWW( url );
		} else {
			WWWForm form = new WWWForm();
			if( parameters != null ) {
				foreach( DictionaryEntry field in parameters ) {
					form.AddField( field.Key.ToString(), field.Value.ToString() );
				}
			}
			www = new WWW( url, form );
		}
	}

	public bool IsDone {
		get { return www != null && www.isDone; }
	}

	/// <summary>
	/// HTTP 상태 코드. 응답이 없으면 0
	/// </summary>
	public int Status {
		get {
			if( www == null || !www.isDone ) {
				return 0;
			}
			if( www.responseHeaders != null && www.responseHeaders.ContainsKey( "STATUS" ) ) {
				// "HTTP/1.1 200 OK"
				string[] statusLine = www.responseHeaders["STATUS"].ToString().Split( ' ' );
				int code;
				if( statusLine.Length > 1 && int.TryParse( statusLine[1], out code ) ) {
					return code;
				}
			}
			if( www.error == null ) {
				return 200;
			}
			// "404 Not Found"
			int errorCode;
			if( int.TryParse( www.error.Split( ' ' )[0], out errorCode ) ) {
				return errorCode;
			}
			return 0;
		}
	}

	public string text {
		get { return www != null ? www.text : string.Empty; }
	}
}
