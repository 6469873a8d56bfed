/*
 * Holds prefab references assigned in the Inspector and shares one instance; GetInstance caches
 * the first scene PrefabFactory it finds and logs an error when none exists.
 */
using UnityEngine;

public class PrefabFactory : MonoBehaviour
{

    private static PrefabFactory instance;

    public GameObject thunderParticlePrefab;
    public X2X4Sign x2;
    public X2X4Sign x4;

    private PrefabFactory() { instance = this; }

    public static PrefabFactory GetInstance() {
        if (instance == null) {
            instance = FindObjectOfType(typeof(PrefabFactory)) as PrefabFactory;
        }
        if (instance == null) {
            Debug.LogError("PrefabFactory needed");
        }
        return instance;
    }
}
