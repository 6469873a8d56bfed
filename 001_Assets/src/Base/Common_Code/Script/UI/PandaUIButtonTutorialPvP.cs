/*
 * Clicking opens the PvP tutorial popup and sets the static isShowTutorial flag, which nothing
 * here clears.
 */
using UnityEngine;

public class PandaUIButtonTutorialPvP : PandaUIButton {

    [SerializeField] GameObject tutorialPopupPrefeb;


    public static bool isShowTutorial = false;

    protected override void ButtonClicked() {

          ShowTutorial();

    }

    public void ShowTutorial(){
        Instantiate(tutorialPopupPrefeb);
        isShowTutorial = true;
    }
}
