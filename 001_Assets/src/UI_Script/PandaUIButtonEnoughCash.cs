/*
 * Button that opens the cash store. Inside GameScene it freezes time and spawns the store prefab
 * in place; elsewhere it moves to sceneName through the EmptyLoading scene.
 */
using UnityEngine;

public class PandaUIButtonEnoughCash : PandaUIButton {

    public GameObject m_Prefab;
    public string sceneName;

    // Use this for initialization
    protected override void Start () {
        base.Start();
	}

    protected override void ButtonClicked()
    {
        if (Application.loadedLevelName == "GameScene")
        {
            try
            {
                // timeScale 0 pauses the match. The store's close callback is replaced by an empty
                // lambda, and any exception here is only logged.
                Time.timeScale = 0;
                GameObject store = Instantiate(m_Prefab) as GameObject;

                if (store != null)
                {
                    store.GetComponent<CashStore>().buttonClose.deleteCallback = () => { return  ; };
                }
                else
                {
                    Debug.Log("PandaUIButtonEnoughCash >>> window = null");
                }

            }
            catch
            {
                Debug.Log("Error On PandaUIButtonEnoughCash");
            }
        }
        else
        {
            // The current scene is queued for a later return, and sceneName is removed from the
            // queue if present, even when it is the scene just added.
            GameManager.windowQueue.Add(Application.loadedLevelName);

            if (GameManager.windowQueue.Contains(sceneName))
            {
                GameManager.windowQueue.Remove(sceneName);
            }

            EmptyLoading.LoadLevelName = sceneName;
            Application.LoadLevel("EmptyLoading");
        }
    }
}
