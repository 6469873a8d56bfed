/*
 * Drops a ball along curve ac, scaled by fallingHeight, above its starting spot. A time of -3
 * means idle: the clock stands still until StartGotcha sets time to -2 and picks a random
 * material. ResetGotcha puts it back to idle.
 */
using UnityEngine;

public class GotchaBallFalling : MonoBehaviour
{
    public AnimationCurve ac;
    Vector3 defaultPos;

    public float animationTime = -3f;
    float time = -3f;

    [SerializeField]
    float fallingHeight = 4.5f;
    
    public Material[] mats;
    
    // Use this for initialization
    void Awake()
    {
        defaultPos = transform.position;
        time = animationTime;
    }

    public void StartGotcha()
    {
        time = -2;
		int rnd = Random.Range(0, mats.Length);
		renderer.material = mats[rnd];
    }

    public void ResetGotcha()
    {
        time = -3;
		int rnd = Random.Range(0, mats.Length);
		renderer.material = mats[rnd];
    }

    // Update is called once per frame
    void Update()
    {
        if (time != -3)
            time += Time.deltaTime;

        // Plays the sound once, on the frame where time crosses 0.5, which is 2.5 seconds after
        // StartGotcha.
        if (time >= 0.5f && time - Time.deltaTime < 0.5f)
        {
            AudioPlayer.GetInstance().PlaySoundFile("Gatcha_ballselected");
        }

        float deg = ac.Evaluate(time) * fallingHeight;
        transform.position = defaultPos + (Vector3.up * deg);
    }
}
