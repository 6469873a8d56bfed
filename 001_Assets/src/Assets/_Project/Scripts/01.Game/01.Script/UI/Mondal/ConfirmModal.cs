/*
 * A base for confirm popups that keeps shared GameManager popup state in step with the popup's
 * lifetime. Start raises isPopedUp; a non-synced window also marks itself as a normal popup and
 * appends itself to popUpQueue. OnDestroy clears both flags, runs the destroy callback if one is
 * set, and removes a non-synced window from the queue. GotConfirm invokes the confirm callback if
 * one is set, and DeleteModal destroys the popup. Start and OnDestroy are virtual.
 */
using UnityEngine;

public class ConfirmModal : MonoBehaviour {

    public ModalConfirmCallback modalConfirmCallback;
    public ModalDestroyCallback modalDestroyCallback;
    public TextMesh textTitle;
    public TextMesh textBody;
    public PandaUIButton backButton;
    public bool isSyncedWindow;

    [SerializeField]
    private PopupNoticeAnim popupBase = null;

    protected virtual void Start()
    {
        GameManager.isPopedUp = true;

        if (isSyncedWindow)
        {
            GameManager.isNormalPopup = false;
        }
        else
        {
            GameManager.isNormalPopup = true;
            GameManager.popUpQueue.Add(gameObject);

            GotchaModal gotcha = GameObject.FindObjectOfType <GotchaModal>();

            if (gotcha != null)
            {
                // A GotchaModal that is already queued moves to the front; for example, [A,
                // Gotcha, this] becomes [Gotcha, A, this].
                if (GameManager.popUpQueue.Contains(gotcha.gameObject))
                {
                    GameManager.popUpQueue.Remove(gotcha.gameObject);
                    GameManager.popUpQueue.Insert(0, gotcha.gameObject);
                }
            }
        }

        Debug.Log("Pop up Instantiated - Popup Count : " + GameManager.popUpQueue.Count);
    }

    public void NoCancelButton()
    {
        Destroy(backButton.gameObject);
    }

    public void GotConfirm()
    {
        if(modalConfirmCallback != null)
        {
            modalConfirmCallback();
        }
    }

    public void DeleteModal()
    {
        // Destroy takes effect at the end of the frame, so the popup sits 20 units further along z
        // for the rest of this frame.
        transform.position += new Vector3(0, 0, 20);
        Destroy(this.gameObject);
    }

    public void ShowPopupAnimationAgain()
    {
        if (popupBase != null)
        {
            popupBase.StartAgain();
        }
    }

    public void TranslatePopup(Vector3 vec3)
    {
        TranslatePopup(vec3.x, vec3.y, vec3.z);
    }

    public void TranslatePopup(float x, float y, float z)
    {
        if (popupBase != null)
        {
            // Adds the given offsets to the popup base's local position; nothing moves when
            // popupBase is unassigned.
            popupBase.gameObject.transform.localPosition = new Vector3(popupBase.gameObject.transform.localPosition.x + x, popupBase.gameObject.transform.localPosition.y + y, popupBase.gameObject.transform.localPosition.z + z);
            Debug.Log("Tran OK");
        }
        else
        {
            Debug.Log("Tran FF");
        }
    }

    

    protected virtual void OnDestroy()
    {
        Debug.Log("Popup Destroyed");
        // Both flags are cleared no matter how many other popups remain queued.
        GameManager.isPopedUp = false;
        GameManager.isNormalPopup = false;
        
        if (modalDestroyCallback != null)
        {
            modalDestroyCallback();
        }

        // Synced windows were never queued in Start, so only non-synced ones are removed.
        if (isSyncedWindow == false)
        {
            if (GameManager.popUpQueue.Contains(this.gameObject))
            {
                GameManager.popUpQueue.Remove(this.gameObject);
            }
        }
    }
}
