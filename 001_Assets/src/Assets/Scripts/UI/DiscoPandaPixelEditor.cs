using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Puts objects on whole screen pixels (as the main camera shows them) so that their sprites draw sharp.
/// </summary>
public class DiscoPandaPixelEditor
{
	private DiscoPandaPixelEditor() { }

	public static void SetPixelPerfect(List<GameObject> objects)
	{
		Camera camera = Camera.main;
		if (camera == null || objects == null)
			return;

		foreach (GameObject go in objects)
		{
			if (go == null)
				continue;

			Vector3 position = go.transform.position;
			float distance = position.z - camera.transform.position.z;
			Vector3 origin = camera.ScreenToWorldPoint(new Vector3(0, 0, distance));
			Vector3 onePixel = camera.ScreenToWorldPoint(new Vector3(1, 1, distance)) - origin;

			if (onePixel.x != 0)
				position.x = origin.x + Mathf.RoundToInt((position.x - origin.x) / onePixel.x) * onePixel.x;
			if (onePixel.y != 0)
				position.y = origin.y + Mathf.RoundToInt((position.y - origin.y) / onePixel.y) * onePixel.y;

			go.transform.position = position;
		}
	}
}
