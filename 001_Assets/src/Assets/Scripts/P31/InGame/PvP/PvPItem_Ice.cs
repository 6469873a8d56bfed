/*
 * An ice overlay that pauses the stage when it starts. Each click that hits it raises a counter
 * and fades it. The fourth hit resumes the stage and destroys the overlay.
 */
using UnityEngine;

public class PvPItem_Ice : MonoBehaviour
{
    private int _touchCount = 0;

    void Start()
    {
        PvPStageManager.Inst.Pause();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            #region Ray Cast
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 10000, 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("IngameUI")))
            {
                if (hit.transform == transform)
                {
                    _touchCount++;
                    if (_touchCount > 3)
                    {
                        PvPStageManager.Inst.Resume();
                        Destroy(gameObject);
                    }
                    else if (_touchCount > 0)
                    {
                        // Alpha is (4 − count) / 4, so after one, two and three touches it is
                        // 0.75, 0.5 and 0.25.
                        renderer.material.SetColor("_Color", new Color(1f, 1f, 1f, (4f - _touchCount) / 4f));
                    }
                }
            }
            #endregion
        }
    }
}
