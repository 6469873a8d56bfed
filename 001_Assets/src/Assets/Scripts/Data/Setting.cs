/*
 * Logs a visit to the settings scene and, in develop mode, draws a debug panel for switching
 * servers. Start hides the loading screen, sends a Flurry event with the user's level and id, and
 * stores two PlayerPrefs flags. OnGUI offers the server choices other than the current one.
 * Picking one saves the choice, destroys the long-lived platform objects, clears their static
 * fields and social data, then loads scene index 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Setting : MonoBehaviour
{
    void Start()
    {
        GameManager.LoadingScreenOff();

        // Both values come from LCSocialPlatform.myUserInfo, which must be set before this scene
        // starts or the lookups fail here.
        Dictionary<string, string> dicLevelUp = new Dictionary<string, string>();
        dicLevelUp.Add("UserLevel", LCSocialPlatform.myUserInfo.level.ToString());
        dicLevelUp.Add("UserID", LCSocialPlatform.myUserInfo.userId);
        LCFlurry.LogFlurryWithParameters("Scene_Setting", false, dicLevelUp);

        // Save writes both flags to disk now, so they persist even if the app closes right after
        // this scene opens.
        PlayerPrefs.SetInt("ObneNixThemeDownload", 1);
        PlayerPrefs.SetString("Setting", SettingNewBadge.SettingID);
        PlayerPrefs.Save();
    }

    void OnGUI()
    {
        // OnGUI runs several times a frame; this early return keeps the whole panel off screen
        // whenever developMode is false.
        if (DiscoPandaGamePlatform.developMode == false)
            return;

        GUILayout.BeginHorizontal();
        // Each branch leaves out the server already in use. DEV offers BETA and PRODUCT TEST,
        // PRODUCT_TEST offers PRODUCT and BETA, and any other type offers PRODUCT, PRODUCT TEST
        // and a PandaView shortcut.
        if (DiscoPandaGamePlatform.serverType == SERVERTYPE.DEV)
        {
            if (GUILayout.Button("BETA", GUILayout.Width(100), GUILayout.Height(100)))
            {
                // The new server is stored and saved first, so it outlasts the teardown and reload
                // below.
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.BETA);
                PlayerPrefs.Save();

                // Each object is destroyed through its static reference before that reference is
                // set to null. DestroyImmediate removes them at once rather than at the end of the
                // frame, before LoadLevel runs.
                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                // Loads by build index rather than by name, so reordering the build list changes
                // where this goes.
                Application.LoadLevel(1);
            }
            if (GUILayout.Button("PRODUCT\nTEST", GUILayout.Width(100), GUILayout.Height(100)))
            {
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.PRODUCT_TEST);
                PlayerPrefs.Save();

                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                Application.LoadLevel(1);
            }
        }
        else if (DiscoPandaGamePlatform.serverType == SERVERTYPE.PRODUCT_TEST)
        {
            if (GUILayout.Button("PRODUCT", GUILayout.Width(100), GUILayout.Height(100)))
            {
                // Same teardown sequence as the DEV branch; only the stored server type differs.
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.PRODUCT);
                PlayerPrefs.Save();

                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                Application.LoadLevel(1);
            }
            if (GUILayout.Button("BETA", GUILayout.Width(100), GUILayout.Height(100)))
            {
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.BETA);
                PlayerPrefs.Save();

                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                Application.LoadLevel(1);
            }
        }
        else
        {
            if (GUILayout.Button("PRODUCT", GUILayout.Width(100), GUILayout.Height(100)))
            {
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.PRODUCT);
                PlayerPrefs.Save();

                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                Application.LoadLevel(1);
            }
            if (GUILayout.Button("PRODUCT\nTEST", GUILayout.Width(100), GUILayout.Height(100)))
            {
                PlayerPrefs.SetInt("serverType", (int)SERVERTYPE.PRODUCT_TEST);
                PlayerPrefs.Save();

                DestroyImmediate(AudioPlayer.GetInstance().gameObject);
                DestroyImmediate(LCSocialPlatform.LCSocialPlatformGameObject);
                LCSocialPlatform.userImageManager = null;
                DestroyImmediate(GameManager.loadingScreen.gameObject);
                DestroyImmediate(RestAPI.singleton.gameObject);
                RestAPI.singleton = null;
                LCInAppPurchaseManager.singleton = null;
                GameManager.loadingScreen = null;
                LCSocialPlatform.AllSocialInfoClear();
                Application.LoadLevel(1);
            }
            if (GUILayout.Button("PandaView", GUILayout.Width(100), GUILayout.Height(100)))
            {
                // Switches scene without any teardown, unlike the server buttons.
                Application.LoadLevel("PandaView");
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // The returned text is discarded, so any edit is lost on the next repaint and the field
        // only displays the version.
        GUILayout.TextField("Sub Ver(for dev). " + DiscoPandaGamePlatform.CLIENT_VERSION_FOR_DEV, GUILayout.Width(300), GUILayout.Height(25));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Shows myUserInfo's user id; as above, the returned text is ignored.
        GUILayout.TextArea(LCSocialPlatform.myUserInfo.userId, GUILayout.Width(300), GUILayout.Height(25));
        GUILayout.EndHorizontal();
    }
}
