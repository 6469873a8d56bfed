/*
 * Opens the inspector-set webViewURL with Application.OpenURL once the modal inherited from
 * PandaUIButtonOpenModal is confirmed; the webView field plays no part in that path.
 */
using UnityEngine;

public class PandaUIButtonOpenWebView : PandaUIButtonOpenModal
{
	public WebViewObject webView;

	public string webViewURL;

	void Awake()
	{
	}

	protected override void GotConfirmFromModal()
	{
		Application.OpenURL(webViewURL);
	}

	string UTF8Encoiding(string target)
	{
		byte[] encodingBytes = System.Text.Encoding.UTF8.GetBytes(target);
		return System.Text.Encoding.UTF8.GetString(encodingBytes);
	}

	//webview 콜백
	public void webViewCallback(string returnString)
	{

	}
}
