/*
 * A component whose only method, Start, is empty.
 */
using UnityEngine;

public class PvPItemController : MonoBehaviour
{
	void Start()
	{
	}

}
