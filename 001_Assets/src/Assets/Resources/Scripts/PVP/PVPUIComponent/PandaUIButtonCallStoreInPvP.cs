/*
 * A PvP button that, when clicked, shows a confirm popup for going to either the cash or the coin
 * store, as chosen by the serialized storeType. ButtonClicked reuses an assigned confirmModalView
 * or instantiates the prefab, wires the confirm and back-button callbacks, fills the texts and
 * fires onShowPopupCallback. Confirming runs goStoreCallback and drops both the client and the PvP
 * owner network connections. GoStore then edits GameManager.windowQueue and loads the store scene
 * through the EmptyLoading scene. Closing through the back button only fires onClosePopupCallback.
 */
using UnityEngine;

public class PandaUIButtonCallStoreInPvP : PandaUIButton
{
    public delegate void ButtonClickedDelegate();

    private enum StoreType
    {
        None = 0,
        Cash,
        Coin
    }

    [SerializeField]
    private StoreType storeType;

    [SerializeField]
    private ConfirmModal confirmModalPrefabs;

    [SerializeField]
    private ConfirmModal confirmModalView;

    public ButtonClickedDelegate goStoreCallback;
    public ButtonClickedDelegate onShowPopupCallback;
    public ButtonClickedDelegate onClosePopupCallback;

    public bool clearWindowQueue = false;
    public bool pushInWindowQueue = true;

    #region borrow
    protected override void ButtonClicked()
    {
        // With None the button does nothing: no popup is built and no callbacks fire.
        if (storeType == StoreType.None)
        {
            return;
        }

        ConfirmModal view = null;
        if (confirmModalView != null)
        {
            view = confirmModalView;
        }
        else
        {
            // Only a freshly instantiated popup is shifted 5 units along z (z - 5); an assigned
            // view keeps its position.
            view = Instantiate(confirmModalPrefabs) as ConfirmModal;
            view.transform.position = new Vector3(view.transform.position.x, view.transform.position.y, view.transform.position.z - 5);
        }

        view.TranslatePopup(0.0f, 0.15f, 0.0f);

        switch (storeType)
        {
            case StoreType.Cash:
                view.modalConfirmCallback = OnGoCashStore;
                (view.backButton as PandaUIButtonDeleteModal).deleteCallback = OnClose;

                view.textTitle.text = "다이아몬드 상점";
                view.textBody.text = "정말로 이동할 거에요?";
                break;
            case StoreType.Coin:
                view.modalConfirmCallback = OnGoCoinStore;
                (view.backButton as PandaUIButtonDeleteModal).deleteCallback = OnClose;

                view.textTitle.text = "쿠키 상점";
                view.textBody.text = "정말로 이동할 거에요?";
                break;
        }

        OnShow();
    }

    #endregion;

    #region onReadyPVPCallbackMethod;
    void OnGoCashStore()
    {
        if (goStoreCallback != null)
        {
            goStoreCallback();
        }

        // Both connections are dropped before the scene change; the owner manager is null-checked,
        // while ClientConnector.Inst is used directly.
        ClientConnector.Inst.DisconnectImmediate();
        if (PvPMgrOwner.Inst != null)
        {
            PvPMgrOwner.Inst.DisconnectImmediate();
        }   

        GoStore("CashStore");
    }

    void OnGoCoinStore()
    {
        if (goStoreCallback != null)
        {
            goStoreCallback();
        }

        ClientConnector.Inst.DisconnectImmediate();
        if (PvPMgrOwner.Inst != null)
        {
            PvPMgrOwner.Inst.DisconnectImmediate();
        }      

        GoStore("CoinStore");
    }

    void OnShow()
    {
        if (onShowPopupCallback != null)
        {
            onShowPopupCallback();
        }
    }

    void OnClose()
    {
        if (onClosePopupCallback != null)
        {
            onClosePopupCallback();
        }
    }
    #endregion;

    #region privateMethod
    void GoStore(string sceneName)
    {
        // Time scale is reset to 1 so the store scene does not start paused or slowed.
        Time.timeScale = 1.0f;

        if (clearWindowQueue)
        {
            GameManager.windowQueue.Clear();
        }

        if (pushInWindowQueue)
        {
            // The current scene is queued before the target name is checked, so the queue records
            // where the store was opened from, and the store's own name is taken out of the queue.
            GameManager.windowQueue.Add(Application.loadedLevelName);
        }

        if (GameManager.windowQueue.Contains(sceneName))
        {
            GameManager.windowQueue.Remove(sceneName);
        }

        // The target is handed over through the static EmptyLoading.LoadLevelName, so it has to be
        // set before LoadLevel runs.
        EmptyLoading.LoadLevelName = sceneName;
        Application.LoadLevel("EmptyLoading");
    }
    #endregion;
}
