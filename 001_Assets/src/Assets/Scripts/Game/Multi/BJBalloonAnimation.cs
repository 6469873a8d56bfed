/*
 * Plays a one-second scale animation on this object: LoseBalloon or GetBalloon resets a timer to
 * 0, and Update scales the start scale by the matching curve until the timer reaches 1, with lose
 * taking priority over get.
 */
using UnityEngine;

public class BJBalloonAnimation : MonoBehaviour
{
    float loseTime = 1f;
    float getTime = 1f;

    Vector3 defaultScale;

    public AnimationCurve acLose;
    public AnimationCurve acGet;

    void Start()
    {
        defaultScale = transform.localScale;
    }

    void Update()
    {
        if (loseTime < 1f)
        {
            transform.localScale = defaultScale * acLose.Evaluate(loseTime);

            loseTime += Time.deltaTime;
        }
        else if (getTime < 1f)
        {
            transform.localScale = defaultScale * acGet.Evaluate(getTime);

            getTime += Time.deltaTime;
        }
    }



    public void LoseBalloon()
    {
        loseTime = 0f;
    }

    public void GetBalloon()
    {
        getTime = 0f;
    }
}
