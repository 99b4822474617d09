/*
 * Moves the object sideways once at Start by a share of the screen width, working in the main
 * camera's screen space so the offset scales with resolution.
 */
using UnityEngine;

public class ScreenBasedAdjustment : MonoBehaviour
{

    [Range(-100, 100)]
    public float moveLeftByPercentage;
    [Range(-100, 100)]
    public float moveRightByPercentage;

    void Start()
    {
        Vector3 position = transform.position;
        position = Camera.main.WorldToScreenPoint(position);
        // The two percentages combine into a net shift of right minus left. On a 1000-pixel-wide
        // screen with left 10 and right 0, the point moves 100 pixels left. Its z, the distance
        // from the camera, is unchanged, so the depth is kept.
        position.x -= Screen.width * moveLeftByPercentage / 100;
        position.x += Screen.width * moveRightByPercentage / 100;
        position = Camera.main.ScreenToWorldPoint(position);
        transform.position = position;
    }

}
