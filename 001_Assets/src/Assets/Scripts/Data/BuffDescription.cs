/*
 * Hides the three tile objects and all their children as soon as the component wakes; SetText
 * leaves the title and description meshes unchanged.
 */
using UnityEngine;

public class BuffDescription : MonoBehaviour {

	public GameObject tile1;
	public GameObject tile2;
	public GameObject tile3;

	public TextMesh title1;
	public TextMesh title2;
	public TextMesh title3;
	
	public TextMesh desc1;
	public TextMesh desc2;
	public TextMesh desc3;

    // Use this for initialization
    void Awake()
    {
        tile1.SetActiveRecursively(false);
        tile2.SetActiveRecursively(false);
        tile3.SetActiveRecursively(false);
    }

	public void SetText()
    {
    }
}
