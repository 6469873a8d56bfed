using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// Flurry 플러그인 래퍼.
/// </summary>
/// - iOS (Native Plug-In) : FlurryProxy.cs, LCTrackingSystem_cs.mm, LCUtility.mm
/// - Android(Unity-Plug-In) : AgentWrapper.cs, FlurryAgent.jar
/// - Resources/LCDiscopandaTracking.prefab
/// - _LogFlurry(), _LogFlurryWithParameters(), _EndTimedFlurryWithParameters(), _EndTimedFlurry(), _LogFlurryUserInfo(), _LogFlurryLocation() 는 iOS 관련 함수.
public class LCFlurry
{
    /// <summary>
    /// Start flurry session.
    /// </summary>
    /// <returns><c>true</c>, if flurry session was started, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    [DllImport ("__Internal")]
    private static extern bool _StartFlurrySession (string key);

    /// <summary>
    /// Logs the flurry.
    /// </summary>
    /// <returns><c>true</c>, if flurry was logged, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="isTimed">If set to <c>true</c> is timed.</param>
    [DllImport ("__Internal")]
    private static extern bool _LogFlurry (string eventName, bool isTimed);

    /// <summary>
    /// Logs the flurry with parameters.
    /// </summary>
    /// <returns><c>true</c>, if flurry with parameters was logged, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="isTimed">If set to <c>true</c> is timed.</param>
    /// <param name="keys">Keys.</param>
    /// <param name="values">Values.</param>
    /// <param name="count">Count.</param>
    [DllImport ("__Internal")]
    private static extern bool _LogFlurryWithParameters (string eventName, bool isTimed, string[] keys, string[] values, int count);

    /// <summary>
    /// Ends the timed flurry.
    /// </summary>
    /// <returns><c>true</c>, if timed flurry was ended, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    [DllImport ("__Internal")]
    private static extern bool _EndTimedFlurry (string eventName);

    /// <summary>
    /// Ends the timed flurry with parameters.
    /// </summary>
    /// <returns><c>true</c>, if timed flurry with parameters was ended, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="keys">Keys.</param>
    /// <param name="values">Values.</param>
    [DllImport ("__Internal")]
    private static extern bool _EndTimedFlurryWithParameters (string eventName, string[] keys, string[] values);

    /// <summary>
    /// Logs the flurry user info.
    /// </summary>
    /// <returns><c>true</c>, if flurry user info was logged, <c>false</c> otherwise.</returns>
    /// <param name="userId">User identifier.</param>
    /// <param name="age">Age.</param>
    /// <param name="gender">Gender.</param>
    [DllImport ("__Internal")]
    private static extern bool _LogFlurryUserInfo (int userId, int age, string gender);

    /// <summary>
    /// Logs the flurry location.
    /// </summary>
    /// <returns><c>true</c>, if flurry location was logged, <c>false</c> otherwise.</returns>
    [DllImport ("__Internal")]
    private static extern bool _LogFlurryLocation ();

    /// <summary>
    /// Starts the flurry session.
    /// </summary>
    /// <returns><c>true</c>, if flurry session was started, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    public static bool StartFlurrySession (string key)
    {
        FlurryAgent.Instance.Initialize (key);
        FlurryAgent.Instance.onStartSession (key);
        return true;
    }

    /// <summary>
    /// Logs the flurry.
    /// </summary>
    /// <returns><c>true</c>, if flurry was logged, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="isTimed">If set to <c>true</c> is timed.</param>
    public static bool LogFlurry (string eventName, bool isTimed)
    {
        Debug.Log ("before logEvent()");
        FlurryAgent.Instance.logEvent (eventName);
        Debug.Log ("after logEvent()");
        return true;
    }

    /// <summary>
    /// Logs the flurry with parameters.
    /// </summary>
    /// <returns><c>true</c>, if flurry with parameters was logged, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="isTimed">If set to <c>true</c> is timed.</param>
    /// <param name="parameters">Parameters.</param>
    public static bool LogFlurryWithParameters (string eventName, bool isTimed, Dictionary<string, string> parameters)
    {
        Debug.Log (string.Format ("LCFlurry.Name :{0}", eventName));

        int index = 0;
        string[] keys = new string[parameters.Count];
        string[] values = new string[parameters.Count];

        foreach (string key in parameters.Keys) {
            Debug.Log (string.Format ("LCFlurry.key :{0}, value :{1}", key, parameters [key].ToString ()));
            keys [index] = key;
            values [index++] = (parameters [key]).ToString ();
        }

        FlurryAgent.Instance.logEvent (eventName, parameters);
        return true;
    }

    /// <summary>
    /// Logs the flurry with parameters.
    /// </summary>
    /// <returns><c>true</c>, if flurry with parameters was logged, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="isTimed">If set to <c>true</c> is timed.</param>
    /// <param name="parameterKey">Parameter key.</param>
    /// <param name="parameterValue">Parameter value.</param>
    public static bool LogFlurryWithParameters (string eventName, bool isTimed, string parameterKey, string parameterValue)
    {
        string[] keys = new string[1];
        string[] values = new string[1];

        keys [0] = parameterKey;
        values [0] = parameterValue;

        Dictionary<string, string> parameters = new Dictionary<string, string> ();
        parameters.Add (parameterKey, parameterValue);

        FlurryAgent.Instance.logEvent (eventName, parameters);
        return true;
    }

    /// <summary>
    /// Ends the timed flurry.
    /// </summary>
    /// <returns><c>true</c>, if timed flurry was ended, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    public static bool EndTimedFlurry (string eventName)
    {
        Debug.Log ("Called external method _EndTimedFlurry()");
        return false;
    }

    /// <summary>
    /// Ends the timed flurry with parameters.
    /// </summary>
    /// <returns><c>true</c>, if timed flurry with parameters was ended, <c>false</c> otherwise.</returns>
    /// <param name="eventName">Event name.</param>
    /// <param name="parameters">Parameters.</param>
    public static bool EndTimedFlurryWithParameters (string eventName, Hashtable parameters)
    {
        int index = 0;
        string[] keys = new string[parameters.Count];
        string[] values = new string[parameters.Count];
                
        foreach (string key in parameters.Keys) {
            keys [index] = key;
            values [index++] = (parameters [key]).ToString ();
        }
        Debug.Log ("Called external method _EndTimedFlurryWithParameters()");
        return false;
    }

    /// <summary>
    /// Logs the flurry user info.
    /// </summary>
    /// <returns><c>true</c>, if flurry user info was logged, <c>false</c> otherwise.</returns>
    /// <param name="userId">User identifier.</param>
    /// <param name="age">Age.</param>
    /// <param name="sexType">Sex type.</param>
    public static bool LogFlurryUserInfo (int userId, int age, string sexType)
    {
        Debug.Log ("Called external method _LogFlurryUserInfo()");
        return false;
    }

    /// <summary>
    /// Logs the flurry location.
    /// </summary>
    /// <returns><c>true</c>, if flurry location was logged, <c>false</c> otherwise.</returns>
    public static bool LogFlurryLocation ()
    {
        Debug.Log ("Called external method _LogFlurryLocation()");
        return false;
    }
}
