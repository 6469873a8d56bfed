/*
 * Flies a balloon between two BJBalloonAnimation objects. SetStartEnd sets the endpoints, picks a
 * random vertical arc offset between -1.5 and 1.5 and shrinks the balloon to 1%. Update then
 * advances a timer at 0.3 per second, eases it through ac, blends the two positions, adds the arc
 * offset and regrows the balloon through acScale. Any exception in these steps destroys the
 * balloon.
 */
using UnityEngine;

public class BalloonAnimation : MonoBehaviour
{
    public Material[] balloonMats;

    float time;

    public AnimationCurve ac;
    public AnimationCurve acCurve;
    public AnimationCurve acScale;

    BJBalloonAnimation startObj;
    BJBalloonAnimation endObj;

    Vector3 startDir;
    
    Vector3 defaultScale;

    void Start()
    {
        try
        {
            renderer.material = balloonMats[Random.Range(0, balloonMats.Length)];
        }
        catch
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        try
        {
            // Fires once, on the frame the raw timer crosses 0.7 (about 2.3 seconds in), so the
            // receiving balloon starts its grow animation before this balloon arrives.
            if (time < 0.7f && time + Time.deltaTime * 0.3f >= 0.7f)
            {
                endObj.GetBalloon();
            }

            time += Time.deltaTime * 0.3f;

            float targetTime = ac.Evaluate(time);

            transform.position = startObj.transform.position * (1 - targetTime) + endObj.transform.position * targetTime;
            transform.position += startDir * acCurve.Evaluate(targetTime);

            transform.localScale = defaultScale * acScale.Evaluate(targetTime);
        }
        catch
        {
            Destroy(gameObject);
        }
    }
    
    public void SetStartEnd(BJBalloonAnimation start, BJBalloonAnimation end)
    {
        try
        {
            startObj = start;
            endObj = end;

            startDir = new Vector3(0f, (Random.value - 0.5f) * 3f, 0f);
            transform.position = start.transform.position;
            defaultScale = transform.localScale;
            transform.localScale *= 0.01f;
			enabled = true;
        }
        catch
        {
            Destroy(gameObject);
        }
    }
}
