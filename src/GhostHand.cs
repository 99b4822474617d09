/*
 * Animates an on-screen hand that demonstrates taps and swipes, firing optional callbacks at set
 * moments. The hand floats in place, moves at constant speed, jumps, or presses and drags between
 * points. Each kind of action keeps its running coroutine in a field so a new call can stop the
 * old one first. A swipe routes its travel through the move coroutine field, which lets
 * StopMovement cut it off mid-way; touches run independently and StopMovement does not stop them.
 * Start must have run before any movement call, since movement reads the cached transform t.
 */
using UnityEngine;
using System.Collections;
using System;

public class GhostHand : SingletonMonobehaviour<GhostHand> {

    private const float defaultTouchTime = 0.1f;

    public SpriteRenderer normalHand;
    public SpriteRenderer touchHand;
    public Animation a;
    public FXAnimation touchAnimation;
    /// <summary>
    /// floatState is frozen during a touch; both states are looked up by clip name in Start.
    /// </summary>
    private AnimationState floatState, swayState;

    [HideInInspector]
    public Transform t;

    private IEnumerator touchRoutine, moveToRoutine, swipeToRoutine;

    void Start()
    {
        t = this.transform;

        floatState = a["GhostHandFloating"];
        swayState = a["GhostHandSway"];
    }

    public void HideHand()
    {
        normalHand.enabled = false;
        touchHand.enabled = false;
    }

    /// <summary>
    /// Touch for the specified touchTime.
    /// </summary>
    /// <param name="touchTime">Touch time.</param>
    /// <param name="callbackPress">Raised when the ghost hand presses.</param>
    /// <param name="callbackRelease">Raised when the ghost hand finishes its touching.</param>
    public void Touch(float touchTime = defaultTouchTime, System.Action callbackPress = null, System.Action callbackRelease = null) 
    {
        // A touch cut short never runs its release part; the new touch restores the sprites and
        // the float speed when it finishes.
        if (touchRoutine != null)
        {
            StopCoroutine(touchRoutine);
        }

        touchRoutine = TouchRoutine(touchTime, callbackPress, callbackRelease);

        StartCoroutine(touchRoutine);
    }
    
    public void StopMovement()
    {
        if (moveToRoutine != null)
        {
            // This is also the move of a running swipe, which SwipeToRoutine keeps here.
            StopCoroutine(moveToRoutine);
        }

        if (swipeToRoutine != null)
        {
            StopCoroutine(swipeToRoutine);
        }
            
        // A stopped swipe never lifts its finger, so the open-hand sprite is restored here.
        normalHand.enabled = true;
        touchHand.enabled = false;
    }

    public void WarpTo(Vector3 destination)
    {
        StartCoroutine(WarpToRoutine(destination));
    }

    IEnumerator WarpToRoutine(Vector3 destination)
    {
        StopMovement();
        // The jump happens one frame after movement is stopped.
        yield return null;
        t.position = destination;
    }

    /// <summary>
    /// Moves by a given target.
    /// </summary>
    /// <param name="movement">How much to move it by.</param>
    /// <param name="inSeconds">Time the movement should take.</param>
    public void MoveBy(Vector3 movement, float inSeconds, System.Action callbackAction = null)
    {
        // The offset is taken from where the hand is at call time, not from where a running move
        // will end.
        this.MoveTo(t.position + movement, inSeconds, callbackAction);
    }

    /// <summary>
    /// Move to the specified destination and callbackAction.
    /// </summary>
    /// <param name="destination">Destination.</param>
    /// <param name="inSeconds">In seconds.</param>
    /// <param name="callbackAction">Callback action.</param>
    public void MoveTo(Vector3 destination, float inSeconds, System.Action callbackAction = null) {
        if (moveToRoutine != null)
        {
            StopCoroutine(moveToRoutine);
        }
        
        moveToRoutine = MoveToRoutine(destination, inSeconds, callbackAction);

        StartCoroutine(moveToRoutine);
    }

    /// <summary>
    /// Swipe by the specified movement, with a given time and a callback action.
    /// </summary>
    /// <param name="movement">Movement.</param>
    /// <param name="inSeconds">Time of the swipe.</param>
    public void SwipeBy(Vector3 movement, float inSeconds, System.Action callbackAction = null) 
    {
        SwipeTo(t.position + movement, inSeconds, callbackAction);
    }

    public void SwipeTo(Vector3 destination, float inSeconds, System.Action callbackActionHalf = null, System.Action callbackActionFull = null) 
    {
        // This ends any running move or swipe before the new swipe starts.
        StopMovement();

        swipeToRoutine = SwipeToRoutine(destination, inSeconds, callbackActionHalf, callbackActionFull);

        StartCoroutine(swipeToRoutine);
    }

    IEnumerator SwipeToRoutine(Vector3 destination, float inSeconds, System.Action callbackActionHalf = null, System.Action callbackActionFull = null)
    {
        // The time splits into 30% press, 40% travel in two equal halves and 30% hold: inSeconds 1
        // gives 0.3 s, 0.2 s, 0.2 s and 0.3 s.
        float pressDownTime = inSeconds * 0.3f;
        float moveTime = inSeconds * 0.4f;

        // The midpoint is taken from where the hand stands when the swipe starts.
        // callbackActionHalf fires on reaching it and callbackActionFull on reaching destination.
        Vector3 middlePoint = Vector3.Lerp(t.position, destination, 0.5f);

        // Press the screen
        this.normalHand.enabled = false;
        this.touchHand.enabled = true;
        this.touchAnimation.Play();
        yield return new WaitForSeconds(pressDownTime);

        // Move Half.
        moveToRoutine = MoveToRoutine(middlePoint, moveTime / 2f, callbackActionHalf);
        yield return StartCoroutine(moveToRoutine);
        moveToRoutine = MoveToRoutine(destination, moveTime / 2f, callbackActionFull);
        yield return StartCoroutine(moveToRoutine);
        
        // Lift finger
        yield return new WaitForSeconds(pressDownTime);
        this.normalHand.enabled = true;
        this.touchHand.enabled = false;
    }

    IEnumerator MoveToRoutine(Vector3 destination, float inSeconds, System.Action callbackAction)
    {
        Vector3 velocity = Vector3.zero;
        
        float moveTimeLeft = inSeconds;
        // Speed is fixed from the starting distance: 3 units in 0.3 s gives 10 units per second.
        // MoveTowards never passes the destination.
        float distanceDeltaPerSec = Vector3.Distance(t.position, destination) / inSeconds;

        // With inSeconds zero or less the loop never runs, so the hand stays put but the callback
        // still fires.
        while (moveTimeLeft > 0)
        {
            t.position = Vector3.MoveTowards(t.position, destination, distanceDeltaPerSec * Time.deltaTime);
            
            moveTimeLeft -= Time.deltaTime;
    
            yield return null;
        }
        if (callbackAction != null)
        {
            callbackAction();
        }
    }

    IEnumerator TouchRoutine(float touchTime, System.Action callbackPress, System.Action callbackRelease)
    {
        // The float animation is held still while the hand is pressed and resumed at the end.
        PauseFloat();

        touchAnimation.Play();

        this.normalHand.enabled = false;
        this.touchHand.enabled = true;
        // callbackPress fires at once; callbackRelease fires after touchTime, just before the open
        // hand returns.
        if (callbackPress != null)
        {
            callbackPress();
        }
        
        yield return new WaitForSeconds(touchTime);

        if (callbackRelease != null)
        {
            callbackRelease();
        }
        
        this.normalHand.enabled = true;
        this.touchHand.enabled = false;

        ResumeFloat();
    }

    void PauseFloat()
    {
        // Speed 0 freezes the clip at its current time rather than rewinding it.
        floatState.speed = 0f;
    }

    void ResumeFloat()
    {
        floatState.speed = 1f;
    }
}
