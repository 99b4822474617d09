/*
 * Switches a Spine character between named poses. Each public method puts one named animation on
 * track 0 and sets the playback speed through timeScale. Start caches the skeleton along with the
 * starting scale and position, and Remember can replace that snapshot before ResetPosition or
 * ResetScale restore it.
 */
using UnityEngine;
public class PBSpine : MonoBehaviour
{
#region Parameters

    const string startWaitName = "Fencing";
    const string startActionName = "Pump";
    const string prepareName = "BaseballPrepare";
    const string serveName = "BaseballServe";
    const string swingName = "BaseballSwing";
    const string startledLoseName = "Pump3";
    const string startledWinName = "WaitForAbove";
    const string loseName = "Fencing";
    const string winName = "WaitForAbove";
    const string runName = "RunHurry";

    SkeletonAnimation skel;
    Vector3 rememberScale;
    Vector3 rememberPosition;
#endregion

#region Implementation
    void Start()
    {
        skel = GetComponent<SkeletonAnimation>();
        rememberScale = transform.localScale;
        rememberPosition = transform.position;
    }
    public void Remember()
    {
        rememberScale = transform.localScale;
        rememberPosition = transform.position;
    }
    public void StartWait()
    {
        // A timeScale of 0 holds the new animation at its start, so the character stays posed
        // until StartAction sets speed 1.
        skel.timeScale = 0f;
        skel.state.SetAnimation(0, startWaitName, false);
    }
    public void StartAction()
    {
        skel.timeScale = 1f;
        skel.state.SetAnimation(0, startActionName, false);
    }
    public void ResetPosition()
    {
        transform.position = rememberPosition;
    }
    public void ResetScale()
    {
        transform.localScale = rememberScale;
    }
    public void Serve()
    {
        skel.timeScale = 0.4f;
        skel.state.SetAnimation(0, serveName, true);
    }

    public void Prepare()
    {
        skel.timeScale = 0.8f;
        skel.state.SetAnimation(0, prepareName, true);
    }
    /// <summary>
    /// The swing plays once, and the looping prepare animation is queued behind it on the same
    /// track with no delay. After each swing the character therefore returns to its ready pose
    /// without another call.
    /// </summary>
    public void SwingAndPrepare()
    {
        skel.timeScale = 1.0f;
        skel.state.SetAnimation(0, swingName, false);
        skel.state.AddAnimation(0, prepareName, true, 0);
    }
    public void StartledLose()
    {
        skel.timeScale = 0f;
        skel.state.SetAnimation(0, startledLoseName, false);
    }
    public void StartledWin()
    {
        skel.timeScale = 0f;
        skel.state.SetAnimation(0, startledWinName, false);
    }
    public void Win()
    {
        skel.timeScale = 1.0f;
        skel.state.SetAnimation(0, winName, true);
    }
    public void Lose()
    {
        // startWaitName and loseName hold the same animation name, so losing replays the waiting
        // pose, looped and at 2.4 times speed.
        skel.timeScale = 2.4f;
        skel.state.SetAnimation(0, loseName, true);
    }
    /// <summary>
    /// Freeze and UnFreeze change only the speed and leave the current animation on the track.
    /// </summary>
    public void Freeze()
    {
        skel.timeScale = 0.0f;
    }
    public void UnFreeze()
    {
        skel.timeScale = 1.0f;
    }
    public void StartRunning()
    {
        skel.timeScale = 1.0f;
        skel.state.SetAnimation(0, runName, true);
    }
#endregion
}
