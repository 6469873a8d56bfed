/*
 * Shows a modal that lays out device and Facebook account fields side by side, with a select
 * button for each. Start raises GameManager's popup and account-choice flags and clears the
 * synced-window flag, and OnDestroy lowers the popup flag again. Pressing Escape opens an error
 * notice instead of closing the modal.
 */
using UnityEngine;

public class ConfirmModalChooseAccount : MonoBehaviour
{
	public TextMesh textTitle;
	public TextMesh textBody;
	
	public TextMesh DeviceTitle;
	public TextMesh DeviceLevel;
	public TextMesh DeviceCash;
	public TextMesh DeviceCoin;

	public TextMesh FacebookTitle;
	public TextMesh FacebookLevel;
	public TextMesh FacebookCash;
	public TextMesh FacebookCoin;
	public TextMesh FacebookName;
	public PandaUIButtonCallback selectFacebookButton;
	public PandaUIButtonCallback selectDeviceButton;

	[SerializeField] PopupNoticeAnim popupBase;
    /// <summary>
    /// Set while an Escape notice is open so that repeated presses don't stack notices; both notice
    /// callbacks clear it.
    /// </summary>
    private bool isNoticed = false;

	public void Start ()
	{
		GameManager.isPopedUp = true;
		GameManager.isAccounChooseWindow = true;
		GameManager.isSyncedWindow = false;
	}

    public void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && !isNoticed && GameManager.isAccounChooseWindow && !GameManager.isNormalPopup) {
            ErrorNotice testModal = GameManager.loadingScreen.Error(PandaUITextMesh.GetText(10136), PandaUITextMesh.GetText(10137));
            testModal.NoCancelButton();
            testModal.modalConfirmCallback = () => {
                isNoticed = false;
            };
            testModal.modalDestroyCallback = () => {
                GameManager.isAccounChooseWindow = true;
                isNoticed = false;
            };
            isNoticed = true;
        }
    }

	public void DeleteModal ()
	{
		// Unity destroys the object only at the end of the frame, so it is moved 20 units along z
		// first.
		this.transform.position += new Vector3(0, 0, 20);
		Destroy(this.gameObject);
	}

	public void ShowPopupAnimationAgain ()
	{
		if (popupBase != null)
			popupBase.StartAgain ();
	}

	public void TranslatePopup (Vector3 vec3) {
		TranslatePopup (vec3.x, vec3.y, vec3.z);
	}

	public void TranslatePopup (float x, float y, float z) {
		if(popupBase != null)
		{
			// The offset adds to the current local position, so calls build up: two calls with
			// (0,10,0) raise the popup by 20.
			popupBase.gameObject.transform.localPosition = new Vector3((popupBase.gameObject.transform.localPosition.x + x),
			                                                           (popupBase.gameObject.transform.localPosition.y + y),
			                                                           (popupBase.gameObject.transform.localPosition.z + z));
			Debug.Log("Tran OK");
		}
		else
			Debug.Log("Tran FF");
	}

	public void OnDestroy() {
		GameManager.isPopedUp = false;
	}
}
