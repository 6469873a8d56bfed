/*
 * A singleton uLink client that connects to the PvP server as soon as it wakes up and tears the
 * PvP session down when the connection fails, drops or the app loses focus. Awake registers the
 * instance, picks the host from server text according to DiscoPandaGamePlatform.developMode,
 * clears PvPStageManager.OnStart, readies PVPCONST and connects with the local user's id. The
 * failure, disconnect and focus handlers each cut the uLink connection, disconnect PvPMgrOwner and
 * clear PvPMgrProxy when they exist. Regaining focus after a loss schedules a reconnect one second
 * later.
 */
using UnityEngine;
using uLink;

public class ClientConnector : uLink.MonoBehaviour
{
    private static ClientConnector _inst;
    /// <summary>
    /// Returns the instance that last ran Awake; null until one has.
    /// </summary>
    public static ClientConnector Inst
    {
        get
        {
            return _inst;
        }   
    }

    public string host = "localhost";
    public int port = 5000;
    /// <summary>
    /// Set on focus loss so that only a focus gain that follows a loss triggers the reconnect.
    /// </summary>
    private bool _paused;

    void Awake()
    {
        _inst = this;
        
        if (DiscoPandaGamePlatform.developMode)
        {
            host = PandaUITextMesh.GetServerText(30001);
        }
        else
        {
            host = PandaUITextMesh.GetServerText(30000);
        }      
        PvPStageManager.OnStart = false;
        PVPCONST.Ready();
        ConnectToServer();
        
    }

    public void Disconnect()
    {
        uLink.Network.Disconnect();      
    }

    public void DisconnectImmediate()
    {
        uLink.Network.DisconnectImmediate();
    }
        
    public void ConnectToServer()
    {        
        if (DiscoPandaGamePlatform.developMode)
        {
            Debug.Log("ConnectToServer :" + host + ":" + port);
        }

        // The user id from LCSocialPlatform.myUserInfo is sent with the fixed string argument, so
        // myUserInfo has to be filled before Awake runs.
        uLink.Network.Connect(host, port, "!loadpvppanda", LCSocialPlatform.myUserInfo.userId);
    }

    public void DelayConnect()
    {        
        // Invoke finds ConnectToServer by its name string, so renaming that method stops the
        // delayed reconnect without any compile error.
        Invoke("ConnectToServer", 1.0f);
    }

    void uLink_OnFailedToConnect(uLink.NetworkConnectionError error)
    {
        if (DiscoPandaGamePlatform.developMode)
        {
            Debug.Log("uLink_OnFailedToConnect :" + error.ToString());
        }

      // The failure is shown on the loading screen before the connection and PvP managers are
      // cleaned up.
      GameManager.loadingScreen.Error(STATUS.Fail, "CC111GF");
        DisconnectImmediate();

        if (PvPMgrProxy.Inst !=null)
        {
            PvPMgrProxy.Inst.Clear();
        }

        if ( PvPMgrOwner.Inst !=null)
        {
            PvPMgrOwner.Inst.DisconnectImmediate();
        }       

    }

    void uLink_OnDisconnectedFromServer(uLink.NetworkDisconnection mode)
    {
        DisconnectImmediate();          
        // Unlike the failure path, the owner gets a regular Disconnect here rather than
        // DisconnectImmediate.
        if (PvPMgrOwner.Inst != null)
        {
            PvPMgrOwner.Inst.Disconnect();
        }

        if (PvPMgrProxy.Inst != null)
        {
            PvPMgrProxy.Inst.Clear();
        }
        
        if (DiscoPandaGamePlatform.developMode)
        {
            Debug.Log("uLink_OnDisconnectedFromServer :" + mode.ToString());
        }
        
    }

    void uLink_OnConnectedToServer()
    {
        if (DiscoPandaGamePlatform.developMode)
        {
            Debug.Log("uLink_OnConnectedToServer");
        }
        
        // Connecting does nothing beyond logging the first int of the initial data in develop
        // mode.
        if (networkView != null && networkView.initialData != null)
        {                       
            if (DiscoPandaGamePlatform.developMode)
            {
                Debug.Log("initialData_data :" + networkView.initialData.Read<int>());
            }
        }
    }
  
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // On focus regained after a loss, the session is cut again and DelayConnect schedules
            // ConnectToServer one second later.
            if (_paused)
            {
                _paused = false;
                uLink.Network.DisconnectImmediate();
                if (PvPMgrOwner.Inst != null)
                {
                    PvPMgrOwner.Inst.DisconnectImmediate();
                }
                if (PvPMgrProxy.Inst != null)
                {
                    PvPMgrProxy.Inst.Clear();
                }
                DelayConnect();
            }   
        }
        else
        {
            // Losing focus drops the connection at once and marks the pause; no reconnect happens
            // until focus returns.
            _paused = true;
            uLink.Network.DisconnectImmediate();
            if (PvPMgrOwner.Inst != null)
            {
                PvPMgrOwner.Inst.DisconnectImmediate();                
            }

            if (PvPMgrProxy.Inst != null)
            {
                PvPMgrProxy.Inst.Clear();
            }          
        }   
    }
}
