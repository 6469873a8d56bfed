/*
 * Sets the text mesh to show CurrentBundleVersion.version during Awake, before any Start runs.
 */
using UnityEngine;

public class SetVersion : MonoBehaviour 
{
	 public TextMesh tmesh;   
    private void Awake()
    {
		tmesh.text = "Version : " + CurrentBundleVersion.version; 
    }
}
