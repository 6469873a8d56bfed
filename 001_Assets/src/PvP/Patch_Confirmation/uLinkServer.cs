/*
 * A MonoBehaviour with empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class uLinkServer : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
