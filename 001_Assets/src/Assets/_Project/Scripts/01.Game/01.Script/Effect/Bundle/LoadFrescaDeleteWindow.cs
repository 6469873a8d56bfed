/*
 * Each frame, on left-mouse release, raycasts from the fresca camera against only the LoadFresca
 * layer and resets that camera when this object's collider is hit.
 */
using UnityEngine;

public class LoadFrescaDeleteWindow : MonoBehaviour
{
    public LoadFrescaCam frescaCam;

	void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = frescaCam.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("LoadFresca")))
            {
                if (hit.transform == transform)
                {
                    frescaCam.Reset();
                }
            }
        }
	}
}
