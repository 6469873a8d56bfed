// Stand-in for 2D Toolkit's sprite component (tk2dSprite): keeps its tint colour, draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}
