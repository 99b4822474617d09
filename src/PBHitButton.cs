/*
 * HitBall flips the static rotation flag for its side, which all PBHitButton instances share, and
 * then passes the index, the inverse of bottom and the cached transform to the PBBaseballLogic
 * singleton. IsTouched reports whether a touch that began this frame, or a left mouse press, falls
 * inside this object's sprite bounds.
 */
using UnityEngine;

public class PBHitButton : MonoBehaviour
{
    public GameObject character;
    public static bool directionRotationBottom;
    public static bool directionRotationTop;

    public int ind;
    public bool bottom;

#region Touch Implementation
    private Transform t;
    void Start()
    {
        t = transform;
    }
    public void HitBall()
    {
        if (bottom)
        {
            directionRotationBottom = !directionRotationBottom;
        }
        else
        {
            directionRotationTop = !directionRotationTop;
        }
        PBBaseballLogic.Instance.HitTheBallFromButton(ind, !bottom, t);
    }

    bool IsTouched()
    {
        Touch[] touches = Input.touches;
        int i;
        for (i = 0; i < touches.Length; i++)
        {
            // The z value is cleared before the bounds test because Bounds.Contains also compares
            // z. Touches are checked before the mouse, and the first hit returns.
            Vector3 wp = Camera.main.ScreenToWorldPoint(touches[i].position);
            wp.z = 0;

            if (touches[i].phase == TouchPhase.Began)
            {
                if (GetComponent<SpriteRenderer>().bounds.Contains(wp))
                {
                    return true;
                }
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            wp.z = 0;

            if (GetComponent<SpriteRenderer>().bounds.Contains(wp))
            {
                return true;
            }
        }
		
		return false;
    }
#endregion
}
