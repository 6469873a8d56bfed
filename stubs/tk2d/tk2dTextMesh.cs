// Stand-in for 2D Toolkit's text component (tk2dTextMesh): keeps its text, draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
}
