/*
 * Computes tile centres and sizes for a grid laid over the box given by this object's transform;
 * Awake stores the box in static bounds that both static helpers read, so it must run before them.
 */
using UnityEngine;

public class TileBoundary : MonoBehaviour {
	
	public static Vector3 boundMin;
	public static Vector3 boundMax;
	
	void Awake () {
		// Just under half, so the bounds sit slightly inside the drawn box: position 0 and scale
		// 10 give -4.85 to 4.85.
		float offset = 0.485f;
		boundMin = transform.position - transform.localScale * offset;
		boundMax = transform.position + transform.localScale * offset;
	}
	
	public static Vector3 GetPosition(int x, int y, int xNum, int yNum)
	{
		Vector3 tilePos = TileBoundary.boundMax - TileBoundary.boundMin;
		tilePos.x /= xNum;
        // Centre of column x: with width 9.7 and xNum 2, x = 0 gives 2.425, then -2.425 after
        // adding boundMin.
        tilePos.x *= (x + 0.5f);
        tilePos.x += TileBoundary.boundMin.x;
        
        tilePos.y /= yNum;
        tilePos.y *= (y + 0.5f);
        tilePos.y += TileBoundary.boundMin.y;
        
        tilePos.z = -2.0f;
		
		return tilePos;
	}
	
	public static Vector3 GetScale(int xNum, int yNum)
	{
		Vector3 tileScale = TileBoundary.boundMax - TileBoundary.boundMin;
		tileScale.x /= xNum;
       	// The cell width is scaled by a shared factor.
       	tileScale.x *= GameManager.buttonSizeX;
       	
       	tileScale.y /= yNum;
       	tileScale.y *= GameManager.buttonSizeY;
		tileScale.z = 1.0f;
		
		return tileScale;
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawWireCube(transform.position, transform.localScale);
	}
}
