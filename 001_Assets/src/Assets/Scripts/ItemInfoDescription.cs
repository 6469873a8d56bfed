/*
 * Shows a localized description in a TextMesh, wrapping it at about 21 characters, and lets a
 * vertical drag scroll it within a fixed range. Start also sets the "collectionButtonAnim"
 * preference that collectionButtonAnimator reads to stop its scaling.
 */
using UnityEngine;

public class ItemInfoDescription : MonoBehaviour
{
	public int TextID;
	public TextMesh textBody;
	private Vector3 defaultPos; 
	private Vector3 lastMouseInput;
	private float pageScrolled = 0;
	
	void Start()
	{
		defaultPos = textBody.transform.localPosition;
		
		string sTitleName = PandaUITextMesh.GetText (TextID);
		string sReturn = string.Empty;
		
		int maxLength = 21;
		int legthSubString = maxLength;
		
		// A newline within the first 21 characters ends the piece there. Otherwise 22 characters
		// are taken and a newline is added. For example, 30 characters with no newline give 22
		// characters plus a line break, and the last 8 follow.
		while (legthSubString < sTitleName.Length)
		{
			int i = sTitleName.IndexOf("\n", 0, Mathf.Min(maxLength, sTitleName.Length)) ;
			if (i != -1 && i < maxLength)
			{
				sReturn += sTitleName.Substring (0, i + 1);
				sTitleName = sTitleName.Substring(i + 1);
			}
			else 
			{
				sReturn += sTitleName.Substring (0, maxLength + 1 ) + "\n";
				sTitleName = sTitleName.Substring(maxLength + 1);
			}
		}
		sReturn += sTitleName;
		textBody.text = sReturn;
			
		PlayerPrefs.SetInt("collectionButtonAnim", 1);
		PlayerPrefs.Save();
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0)) 
		{ 
            lastMouseInput = Input.mousePosition;
        }
	    else if(Input.GetMouseButton(0)) 
		{ 
            Vector3 currentMouseInput = Input.mousePosition; 
            // Dragging up 100 pixels adds -0.2. The value is clamped to between -1.9 and 0, so the
            // text moves up at most 1.9 units from its start.
            pageScrolled += (lastMouseInput.y - currentMouseInput.y)*0.002f;
			if(pageScrolled>0)
				pageScrolled = 0;
			if(pageScrolled < -1.9f)
				pageScrolled = -1.9f;
            lastMouseInput = currentMouseInput;
        }
		// The offset is subtracted from the start y every frame, so a negative pageScrolled raises
		// the text.
		textBody.transform.localPosition = new Vector3(defaultPos.x,defaultPos.y - pageScrolled,defaultPos.z);
	}
}
