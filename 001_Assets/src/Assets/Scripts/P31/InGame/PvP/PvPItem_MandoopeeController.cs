/*
 * Pauses the stage on Awake. Every frame it returns early until each listed piece reports Done,
 * then resumes the stage and destroys itself. With an empty list, this happens on the first
 * Update.
 */
using UnityEngine;

public class PvPItem_MandoopeeController : MonoBehaviour
{
    [SerializeField]
    private PvPItem_Mandoopee[] _mandoopee;
    
    void Awake()
    {
        PvPStageManager.Inst.Pause();
    }

    void Update()
    {
        foreach (PvPItem_Mandoopee m in _mandoopee)
        {
            if (!m.Done)
                return;
        }

        PvPStageManager.Inst.Resume();
        Destroy(gameObject);
    }

}
