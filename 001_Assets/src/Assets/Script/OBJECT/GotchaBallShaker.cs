/*
 * Makes a ball bounce around inside a circle of radius gotchaRadiusSize in local x-y space. Each
 * flight is a projectile path from ballStartPosition with ballStartSpeed and gravity. When the
 * ball reaches the rim, InitBallSpeed starts a new flight aimed at a random rim point, with a new
 * target spin. shakeRate blends the drawn position between the rest position and that simulated
 * ball; when shakeRate is not above zero, a wait wobble along one random direction is drawn
 * instead. StartGotcha sets rolling to 3, which then drives shakeRate down to minShakeRate.
 */
using UnityEngine;
using System;

public class GotchaBallShaker : MonoBehaviour
{

    //config
    [SerializeField]
    float gotchaRadiusSize;
    [SerializeField]
    float gotchaGravity;
    [SerializeField]
    float gotchaBallSpeedMin;
    [SerializeField]
    float gotchaBallSpeedMax;
    [SerializeField]
    AnimationCurve gotchaWaitShakeCurve;
    [SerializeField]
    float gotchaWaitShakeDistance;
    Vector2 gotchaWaitShakeDirection;



    //value
    public float shakeRate = 0f;
    public float maxShakeRate = 0.55f;
    public float minShakeRate = 0.0f;
    float rolling = 0;	// 구슬이 굴러가는 것처럼 보여주기 위한 시간!

    Vector3 ballInitPosition;
    float ballTimeNow = 0;
    Vector3 ballStartPosition;
    Vector3 ballNowPosition;
    Vector2 ballStartSpeed;
    float ballStartRotation;
    float ballTargetRotation;
    float ballNowRotation;

    void Start()
    {
        ballInitPosition = transform.localPosition;
        float randomAngle = UnityEngine.Random.value * 2 * Mathf.PI;
        gotchaWaitShakeDirection = new Vector2(Mathf.Cos(randomAngle), Mathf.Sin(randomAngle)).normalized;
        InitBallSpeed();
    }

    void Update()
    {
        if (rolling > 0)
        {
            rolling -= Time.smoothDeltaTime;
            // While rolling is positive it overrides shakeRate each frame. With the clamps below,
            // 3 seconds of rolling hold shakeRate at 0.55 until rolling drops under it, then
            // shakeRate falls with rolling.
            shakeRate = rolling;
        }

        if (shakeRate > maxShakeRate)
        {
            shakeRate = maxShakeRate;
        }
        if (shakeRate < minShakeRate)
        {
            shakeRate = minShakeRate;
        }
        ballTimeNow += Time.smoothDeltaTime;
        ballNowPosition = new Vector3(ballStartPosition.x + ballStartSpeed.x * ballTimeNow, ballStartPosition.y + ballStartSpeed.y * ballTimeNow - Mathf.Pow(gotchaGravity * ballTimeNow, 2) * 0.5f, ballInitPosition.z);
        // The rim test measures distance from the local origin, not from ballInitPosition.
        if (Mathf.Sqrt(Mathf.Pow(ballNowPosition.x, 2) + Mathf.Pow(ballNowPosition.y, 2)) >= gotchaRadiusSize)
        {
            InitBallSpeed();
        }
        if (shakeRate > 0)
        {
            // At shakeRate 0.55 the ball is drawn 55% at the simulated spot and 45% at rest.
            transform.localPosition = new Vector3(ballNowPosition.x * shakeRate + ballInitPosition.x * (1 - shakeRate), ballNowPosition.y * shakeRate + ballInitPosition.y * (1 - shakeRate), ballInitPosition.z);
            transform.localRotation = Quaternion.Euler(0, 0, (ballStartRotation + (ballTimeNow * (ballTargetRotation - ballStartRotation))) * shakeRate);
        }
        else
        {
            transform.localPosition = new Vector3(ballInitPosition.x + gotchaWaitShakeDistance * gotchaWaitShakeDirection.x * gotchaWaitShakeCurve.Evaluate(Time.time), ballInitPosition.y + gotchaWaitShakeDistance * gotchaWaitShakeDirection.y * gotchaWaitShakeCurve.Evaluate(Time.time), ballInitPosition.z);
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    void InitBallSpeed()
    {
        ballStartPosition = ballNowPosition;
        // Carries over the current spin, so the new flight turns on from the same angle.
        ballStartRotation = ballStartRotation + (ballTimeNow * (ballTargetRotation - ballStartRotation));
        ballTargetRotation = UnityEngine.Random.Range(-360f, 360f);
        float randomAngle = UnityEngine.Random.value * 2 * Mathf.PI;
        float randomSpeed = UnityEngine.Random.Range(gotchaBallSpeedMin, gotchaBallSpeedMax);
        // The velocity points from the current spot toward a random rim point, at a random speed
        // between the min and the max.
        ballStartSpeed = new Vector2(Mathf.Cos(randomAngle) * gotchaRadiusSize - ballStartPosition.x, Mathf.Sin(randomAngle) * gotchaRadiusSize - ballStartPosition.y).normalized * randomSpeed;

        ballTimeNow = 0;
    }
    
	public void StartGotcha() {
		rolling = 3f;
	}

}
