/*
 * Floats a comment sprite around its start position and shows only the one whose myNum matches a
 * shared random pick. The instance with myNum 0 picks again from 0 to 4 whenever the whole second
 * changes, for example from 2.98 to 3.01, with a 20% chance of an audience sound.
 */
using UnityEngine;

public class AudienceComment : MonoBehaviour
{
    Vector3 defaultPos;
    public AnimationCurve anim;
    Vector3 animDir;
    static int showingNum;
    public int myNum;

    void Awake()
    {
        defaultPos = transform.localPosition;
        animDir = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, 0).normalized;
        renderer.enabled = false;
        if (PandaChecker.GetActivePandainfo(true) != null)
        {
            enabled = true;
        }
    }

    void Update()
    {
        if(showingNum == myNum)
        {
            renderer.enabled = true;
        }
        else
        {
            renderer.enabled = false;
        }

        transform.localPosition = defaultPos + animDir * anim.Evaluate(Time.timeSinceLevelLoad);

        if(myNum ==0 && (int)Time.timeSinceLevelLoad != (int)(Time.timeSinceLevelLoad - Time.deltaTime))
        {
            showingNum = Random.Range(0,5);

            if(Random.value < 0.2f)
            {
                AudioPlayer.GetInstance().PlaySoundFile("Panda_Effect_audience");
            }
        }
    }
}
