/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class PVPUICommon : MonoBehaviour
{
    void Start ()
    {
    }

	void Update ()
    {
    }
}
