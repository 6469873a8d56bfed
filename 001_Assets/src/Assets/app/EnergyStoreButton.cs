/*
 * Removes only this component at Start; its GameObject stays.
 */
using UnityEngine;

public class EnergyStoreButton : MonoBehaviour
{
    [SerializeField]
    GameObject energyStoreButton;

    void Start()
    {
        Destroy(this);
    }
}
