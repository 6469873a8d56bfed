/*
 * Button that, when clicked, opens a notice window from the prefab, fills its title and body with
 * texts looked up by id and hides its back button.
 */
using UnityEngine;

public class PandaUIButtonCharacterLock : PandaUIButton {

    public GameObject noticeWindowPrefab;
	// Use this for initialization
	protected override void Start () {
        base.Start();
	}

    protected override void ButtonClicked()
    {
        GameObject window = Instantiate(noticeWindowPrefab) as GameObject;
        ConfirmModal modal = window.GetComponent<ConfirmModal>();
        modal.textTitle.text = PandaUITextMesh.GetText(10114);
        modal.textBody.text = PandaUITextMesh.GetText(10115);
        modal.backButton.gameObject.SetActive(false);
    }
	
}
