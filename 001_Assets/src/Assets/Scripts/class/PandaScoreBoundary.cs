/*
 * Stores this object's world-space box in static bounds and divides it into a grid, giving cell
 * centres and cell sizes for placing pandas.
 */
using UnityEngine;

public class PandaScoreBoundary : MonoBehaviour {
	public static Vector3 boundMin;
	public static Vector3 boundMax;

	void Awake () {
		boundMin = transform.position - transform.localScale * 0.5f;
		boundMax = transform.position + transform.localScale * 0.5f;
	}

	public static Vector3 GetPosition(int x, int y, int xNum, int yNum){
		Vector3 pos = boundMax - boundMin;
		// Returns the centre of cell x out of xNum. For example, with a width of 10 starting at x
		// = 0, xNum = 4 and x = 1 give 10 / 4 * 1.5 = 3.75. z is fixed at -4.
		pos.x = pos.x / (float)xNum * ((float)x + 0.5f) + boundMin.x;
		pos.y = pos.y / (float)yNum * ((float)y + 0.5f) + boundMin.y;
		pos.z = -4f;

		return pos;
	}

	/// <summary>
	/// Size of one grid cell, with z set to 1.
	/// </summary>
	public static Vector3 GetScale(int xNum, int yNum){
		Vector3 scale = boundMax - boundMin;
		scale.x = scale.x / xNum;
		scale.y = scale.y / yNum;
		scale.z = 1;

		return scale;
	}

	void OnDrawGizmos () {
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
}
