/*
 * Keeps a PvP closure notice only when the server text for the current platform contains "T".
 * iPhone reads one entry and other platforms another. In that case the disable button is hidden
 * and the description is shown; otherwise the object destroys itself.
 */
using UnityEngine;

public class PandaUIButtonPVPTemporaryClosure : MonoBehaviour {

	[SerializeField] TextMesh closureDescription;
    [SerializeField] GameObject disableButton;

	// Use this for initialization
	void Start () {
	
		if(DiscoPandaGamePlatform.developMode)
		{
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + 0.25f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		}

		try
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer && PandaUITextMesh.GetServerText(90004).Contains("T"))
			{
                disableButton.SetActiveRecursively(false);
				closureDescription.text = PandaUITextMesh.GetServerText(90005);
				return;
			}
			else if(Application.platform != RuntimePlatform.IPhonePlayer && PandaUITextMesh.GetServerText(90000).Contains("T"))
			{
                disableButton.SetActiveRecursively(false);
				closureDescription.text = PandaUITextMesh.GetServerText(90001);
				return;
			}
		}
		catch
		{
		}

		// Also reached when a server-text lookup throws, since the catch is empty.
		Destroy(gameObject);
	}
}
