/*
 * Runs when the FirstLogin scene starts: if the static windowShowed flag is already true, it hides
 * the loading screen and shows a confirm popup with one button that only closes it.
 */
using UnityEngine;

public class FirstLogin : MonoBehaviour {

    /// <summary>
    /// The field is static, so its value lasts across scene loads, and nothing in this class sets
    /// it.
    /// </summary>
    public static bool windowShowed = false;

    // UI 팝업 
    public ConfirmModal confirmModalPrefab;
    // Use this for initialization
    void Start () {
        Debug.Log("Scene : FirstLogin");
        if (windowShowed)
        {
            GameManager.LoadingScreenOff();

            ConfirmModal popupPrefab = Instantiate(confirmModalPrefab) as ConfirmModal;
            popupPrefab.NoCancelButton();
            popupPrefab.textTitle.text = PandaUITextMesh.GetText(5000);
            popupPrefab.textBody.text = PandaUITextMesh.GetText(5009);

            popupPrefab.modalConfirmCallback = popupPrefab.DeleteModal;
        }
    }
}
