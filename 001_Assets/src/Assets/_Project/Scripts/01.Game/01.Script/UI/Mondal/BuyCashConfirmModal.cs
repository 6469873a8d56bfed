using UnityEngine;

/// <summary>
/// Start raises the shared GameManager.isPopedUp flag and resets m_IsConfirm, and OnDestroy lowers
/// the flag, so the flag follows this modal's lifetime.
/// </summary>
public class BuyCashConfirmModal : MonoBehaviour {
    public ModalConfirmCallback CreditConfirmCallback;
    public ModalConfirmCallback GiftConfirmCallback;
    public ModalConfirmCallback PhoneConfirmCallback;
    public TextMesh textTitle;
    public PandaUIButton backButton;
    public bool m_IsConfirm = false;
	// Use this for initialization
	void Start () {
        GameManager.isPopedUp = true;
        m_IsConfirm = false;
	}
	
    void  OnDestroy()
    {
        GameManager.isPopedUp = false;
        if(m_IsConfirm == false)
        {
        }
    }


}
