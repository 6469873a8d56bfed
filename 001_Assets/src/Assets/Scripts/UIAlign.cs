/*
 * Places the object horizontally once at start, against the left edge, the right edge or the
 * centre, then removes this component so it never re-aligns.
 */
using UnityEngine;

public class UIAlign : MonoBehaviour
{
	public AlignXTo alignX;

	public float alignMarginX;

	private void Start()
	{
		if (alignX == AlignXTo.Left)
		{
			// The edge x is aspect times 7; at aspect 1.5 with margin 1, Left gives -9.5 and Right
			// gives 9.5.
			base.transform.localPosition = new Vector3(0f - Camera.main.aspect * 7f + alignMarginX, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (alignX == AlignXTo.Center)
		{
			base.transform.localPosition = new Vector3(alignMarginX, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (alignX == AlignXTo.Right)
		{
			base.transform.localPosition = new Vector3(Camera.main.aspect * 7f - alignMarginX, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		Object.Destroy(this);
	}
}
