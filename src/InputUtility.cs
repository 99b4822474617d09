/*
 * Answers touch questions on top of Input.touches: whether a touch began, is held or was released
 * inside a sprite, world bounds or a screen band, plus per-touch lists and finger lookup. Region
 * tests share one scan, GetTouchState. They differ only in the InBoundCondition passed in, which
 * compares the touch either in pixels or after converting it to world space at z 0. The
 * disabledInput flag, set by DisableInput and cleared by EnableInput, makes the touch scans report
 * Disabled, false or an empty list. GetTouchFromFingerID and IsScreenPositionInSprite ignore it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInfo
{
    /// <summary>
    /// touchPos holds the touch's screen position in pixels.
    /// </summary>
    public TouchState touchState;
    public Vector3 touchPos;
}

public static class InputUtility
{
    public static bool disabledInput = false;

    /// <summary>
    /// Decides whether a touch at a screen pixel position counts as inside the bounds; depending on
    /// the implementation, the bounds are in pixels or in world units.
    /// </summary>
    private delegate bool InBoundCondition(Vector3 position, Bounds bounds);

    /// <summary>
    /// A horizontal screen part: the left or right half of the width.
    /// </summary>
    public enum HorizontalState
    {
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Touches is the only mode returned.
    /// </summary>
    public static InputMode GetInputMode()
    {
        return InputMode.Touches;
    }

    public static void DisableInput()
    {
        Debug.Log("<color=yellow>Input disabled, returning TouchState.Disabled</color>");
        disabledInput = true;
    }

    public static void EnableInput()
    {
        Debug.Log("<color=yellow>Input enabled</color>");
        disabledInput = false;
    }

    /// <summary>
    /// Returns the fingerId of the first touch that began inside the sprite; it is 0 when none
    /// matches or input is disabled.
    /// </summary>
    public static bool IsTouchedBeganInSprite(SpriteRenderer sr, out int fingerId, Camera camera = null)
    {
        if (disabledInput)
        {
            fingerId = 0;
            return false;
        }

        foreach (Touch touch in Input.touches)
        {
            var vec = ConvertScreenToWorldPoint(touch.position, camera);
            // z is zeroed so the test works in the sprite plane, which assumes sprites lie at z 0.
            // Only touches in their Began frame count, and the first match wins.
            vec.z = 0f;
            if (touch.phase == TouchPhase.Began)
            { 
                if (sr.bounds.Contains(vec))
                {
                    fingerId = touch.fingerId;
                    return true;
                }
            }
        }

        // 0 is also a real finger id, so callers must rely on the return value.
        fingerId = 0;
        return false;
    }

    public static bool IsScreenPositionInSprite(Vector3 pos, SpriteRenderer sr, Camera camera = null)
    {
        // Unlike the touch scans, this ignores disabledInput.
        var vec = ConvertScreenToWorldPoint(pos, camera);
        vec.z = 0f;
        if (sr.bounds.Contains(vec))
        { 
            return true;
        }

        return false;
    }

    public static Vector3 ConvertScreenToWorldPoint(Vector3 vec, Camera camera = null)
    {
        if (camera != null)
        {
            // For a perspective camera at negative z facing +z, the depth becomes its distance to
            // z 0, so the point lands on that plane.
            if (!camera.orthographic)
            {
                vec.z = -camera.transform.position.z;
            }

            return camera.ScreenToWorldPoint(vec);
        }
        else
        {
            // A null camera falls back to Camera.main, found by the MainCamera tag.
            if (!Camera.main.orthographic)
            {
                vec.z = -Camera.main.transform.position.z;
            }
            
            return Camera.main.ScreenToWorldPoint(vec);
        }
        
    }

    public static Touch? GetTouchFromFingerID(int fingerID)
    {
        // Returns null when no current touch has that fingerId, as after the finger has lifted.
        int indexOfTouch = System.Array.FindIndex(Input.touches,
                                                  (p => p.fingerId == fingerID));

        if (indexOfTouch != -1)
        {
            return Input.touches[indexOfTouch];
        }

        return null;
    }

    /// <summary>
    /// Determines whether the screen has been touched in a given horizontal part.
    /// </summary>
    /// <returns><c>true</c> if this instance is touched screen horizontal part the specified part fromTotalOf upperPart; otherwise, <c>false</c>.</returns>
    /// <param name="part">The horizontal screen part (One-indexed)</param>
    /// <param name="fromTotalOf">Total horizontal screen part</param>
    /// <param name="upperPart">Compare to upper part, otherwise compare to down part</param>
    public static bool IsTouchedScreenPartHorizontal(int part, int fromTotalOf, bool upperPart = false)
    {
        // Rejects part 0, parts past the total, and any fromTotalOf below 1; the last case also
        // keeps the division below from dividing by zero.
        if (part <= 0 || part > fromTotalOf)
        {
            Debug.LogError("Invalid part! (not zero-indexed)");
            return false;
        }
        
        // Width divided
        InBoundCondition tempCondition = IsPixelTouchInPixelBounds;
        
        // This is integer division: a 1000-pixel width in 3 parts gives 333-pixel parts, and part
        // 2 is centred at x 499.5.
        float partWidth = Screen.width / fromTotalOf;

        // Screen y grows upward, so upperPart takes the band centred at three quarters of the
        // height and otherwise the band centred at one quarter. Each band is half the screen tall.
        Vector3 pivot = new Vector3((part - 1) * partWidth + partWidth / 2f, upperPart ? Screen.height * 3 / 4 : Screen.height / 4, 0f);
        Vector3 size = new Vector3(partWidth, Screen.height / 2, 1f);
        
        // Returns true only in the frame a matching touch begins.
        return IsTouched(tempCondition, new Bounds(pivot, size));
    }

    /// <summary>
    /// True while a touch in that half of the width, on the lower or upper half, is in that state.
    /// </summary>
    public static bool IsTouchedScreenPartHorizontal(HorizontalState part, TouchState state, bool upperPart)
    {
        float partWidth = Screen.width / 2;
        // LEFT casts to 0 and RIGHT to 1, selecting the left or right half. While input is
        // disabled, this matches only when state is Disabled.
        Vector3 pivot = new Vector3((int)part * partWidth + partWidth / 2f, upperPart ? Screen.height * 3 / 4 : Screen.height / 4, 0f);
        Vector3 size = new Vector3(partWidth, Screen.height / 2, 1f);
        return GetTouchState(IsPixelTouchInPixelBounds, new Bounds(pivot, size)) == state;
    }

    public static TouchState GetTouchStateInSprite(SpriteRenderer sr)
    {
        return (GetTouchState(IsPixelTouchInWorldBounds, sr.bounds));
    }

    public static TouchState GetTouchStateInBounds(Bounds b)
    {
        return (GetTouchState(IsPixelTouchInWorldBounds, b));
    }

    public static TouchState GetTouchStateAnywhere(out Vector3 position)
    {
        return (GetTouchStateAndPosition(out position));
    }

    public static List<TouchInfo> GetListTouchInfoAnywhere()
    {
        List<TouchInfo> list = new List<TouchInfo>();

        if (disabledInput)
        {
            return list;
        }
        
        foreach (Touch touch in Input.touches)
        {
            // Ended and Canceled touches are listed as Release; Began entries keep touchState at
            // the enum's default value.
            if (touch.phase == TouchPhase.Began)
            {
                list.Add(new TouchInfo { touchPos = touch.position });
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                list.Add(new TouchInfo { touchState = TouchState.Hold, touchPos = touch.position });
            }
            else
            {
                list.Add(new TouchInfo { touchState = TouchState.Release, touchPos = touch.position });
            }
        }
        
        return list;
    }

    private static bool IsPixelTouchInPixelBounds(Vector3 tp, Bounds bound)
    {
        tp.z = 0f;
        return bound.Contains(tp);
    }

    private static bool IsPixelTouchInWorldBounds(Vector3 tp, Bounds bound)
    { 
        // The conversion always uses Camera.main.
        tp = ConvertScreenToWorldPoint(tp);
        tp.z = 0f;
        return bound.Contains(tp);
    }

    private static bool IsTouched(InBoundCondition condition, Bounds bound)
    {
        if (GetTouchState(condition, bound) == TouchState.Begin)
        { 
            return true;
        }
        return false;
    }

    private static TouchState GetTouchState(InBoundCondition condition, Bounds bound)
    {
        if (disabledInput)
        {
            return TouchState.Disabled;
        }

        // The first touch inside the bounds decides, even if a later one has just begun there;
        // touches outside are skipped.
        foreach (Touch touch in Input.touches)
        {
            var vec = (Vector3)touch.position;
            if (condition(vec, bound))
            {
                if (touch.phase == TouchPhase.Began)
                {
                    return TouchState.Begin;
                }
                else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    return TouchState.Hold;
                }
                
                return TouchState.Release;
            }
        }
        
        // No touch inside the bounds also reads as Release, so Release does not by itself mean a
        // finger has just lifted.
        return TouchState.Release;
    }
    
    private static TouchState GetTouchStateAndPosition(out Vector3 position)
    {
        if (disabledInput)
        {
            position = Vector3.zero;
            return TouchState.Disabled;
        }
        
        // The reported position is Input.mousePosition, not a touch position, and it is set even
        // when no touch exists.
        position = Input.mousePosition;
        
        // Only the first touch's phase is examined, since every branch returns.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                return TouchState.Begin;
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                return TouchState.Hold;
            }
            
            return TouchState.Release;
        }
        
        return TouchState.Release;
    }
}
