/*
 * Opens a modal through the base class and, on confirm, hands a mailto link to the system. Awake
 * initializes the web view with its callback and hides it.
 */
using UnityEngine;
using System.Text;

public class PandaUIButtonCustomerInquiry : PandaUIButtonOpenModal 
{
	public WebViewObject webView;
	
	void Awake()
	{
		webView.Init(webViewCallback);
		webView.gameObject.SetActiveRecursively(false);
	}
	
	
	protected override void GotConfirmFromModal()
	{
		Application.OpenURL("mailto:support@northwind.example");
	}

	string UTF8Encoiding(string target)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(target);
		
		return Encoding.UTF8.GetString(bytes);
	}
		
	
	public void webViewCallback(string returnString)
	{
	}
}
