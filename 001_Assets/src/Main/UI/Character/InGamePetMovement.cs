/*
 * Keeps a pet patrolling along x between -4 and 4 and switches it at random between running and
 * dancing animations. Start places it at a random x, 0.8 below petStartPos.y, and starts it
 * running. Each Update mirrors the sprite by lookAtLeft, then either moves it or lets it turn now
 * and then, depending on status. It may also pick a new state.
 */
using UnityEngine;

public class InGamePetMovement : MonoBehaviour
{
    protected enum Status { Idle, Run, Dance }
    protected Status status;
    protected bool lookAtLeft;

    public Vector3 petStartPos;

    void Start()
    {
        // Random.value*8-4 spans -4 to 4; for example, 0.25 gives -2.
        transform.position = new Vector3(Random.value * 8f - 4f, petStartPos.y - 0.8f, petStartPos.z);
        Run();
    }

    void Update()
    {
        if (lookAtLeft == true)
        {
            transform.localScale = new Vector3(-1f, 1f, 0.01f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 0.01f);
        }

        if (status == Status.Run)
        {
            if (lookAtLeft == true)
            {
                transform.Translate(Time.deltaTime * 2, 0, 0);
                if (transform.position.x < -4f)
                {
                    lookAtLeft = false;
                }
            }
            else
            {
                transform.Translate(-Time.deltaTime * 2, 0, 0);
                if (transform.position.x > 4f)
                {
                    lookAtLeft = true;
                }
            }
        }
        else if (status == Status.Dance)
        {
            if (Random.value < 0.001f)
            {
                lookAtLeft = !lookAtLeft;
            }
        }

        // At a chance of 0.003 per frame this fires about once every 333 frames, and it then
        // splits evenly between Run and Dance.
        if (Random.value < 0.003f)
        {
            if (Random.value < 0.5f)
            {
                Run();
            }
            else
            {
                Dance();
            }
        }
    }

    private void Idle()
    {
        animation.CrossFade("Idle");
        status = Status.Idle;
    }

    private void Run()
    {
        animation.CrossFade("Run");
        status = Status.Run;
    }

    private void Dance()
    {
        animation.CrossFade("Dance");
        status = Status.Dance;
    }
}
