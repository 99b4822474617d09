/*
 * Moves the character's 2D rigidbody with horizontal forces, faces the character by flipping the
 * sign of localScale.x, and switches the skeleton between the "RunHurry" and "Fencing" loops.
 */
using UnityEngine;

public class SRCharacterControl : SingletonMonobehaviour<SRCharacterControl>
{
    public float force;

    bool isAir;

    Rigidbody2D rigid;
    SkeletonAnimation skel;
    Transform t;

    /// <summary>
    /// Seconds left before the character returns to the still pose; every walk call refills it to
    /// 0.2, so walks must keep coming to keep the character running.
    /// </summary>
    float runningTimer;

    public bool IsRunning
    {
        get { return runningTimer > 0f; }
    }

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        skel = GetComponent<SkeletonAnimation>();
        t = transform;
    }

    void Update()
    {
        if (runningTimer > 0f)
        {
            runningTimer -= Time.deltaTime;

            if (runningTimer < 0f)
            {
                Still();
            }
        }
    }

    public void WalkLeft()
    {
        rigid.AddForce(Vector3.left * force);

        // Facing left means a positive x scale, so WalkLeft flips only a negative scale and
        // WalkRight only a positive one. Mathf.Sign returns 1 for zero.
        if (Mathf.Sign(t.localScale.x) == -1f)
        {
            Vector3 newScale = t.localScale;
            newScale.x *= -1f;
            t.localScale = newScale;
        }

        RunAnimation();
    }

    public void WalkRight()
    {
        rigid.AddForce(Vector3.right * force);

        if (Mathf.Sign(t.localScale.x) == 1f)
        {
            Vector3 newScale = t.localScale;
            newScale.x *= -1f;
            t.localScale = newScale;
        }

        RunAnimation();
    }

    void RunAnimation()
    {
        // "RunHurry" is set only when not already running, so repeated walk calls do not restart
        // the loop.
        if (runningTimer <= 0f)
        {
            skel.state.SetAnimation(0, "RunHurry", true);
        }

        runningTimer = 0.2f;
    }

    public void Still()
    {
        skel.state.SetAnimation(0, "Fencing", true);
    }

    public void Jump()
    {
        isAir = true;
    }
}
