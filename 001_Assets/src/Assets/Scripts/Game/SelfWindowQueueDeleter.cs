/*
 * On destruction, removes the current scene's name from GameManager.windowQueue if it is present.
 */
using UnityEngine;

public class SelfWindowQueueDeleter : MonoBehaviour
{
    void OnDestroy()
    {
        if (GameManager.windowQueue.Contains(Application.loadedLevelName))
        {
            GameManager.windowQueue.Remove(Application.loadedLevelName);
        }
    }
}
