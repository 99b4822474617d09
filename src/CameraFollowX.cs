/*
 * Eases this object's x toward the followed transform's x every frame, clamped to leftBound and
 * rightBound, while y and z stay where they are.
 */
using UnityEngine;

public class CameraFollowX : MonoBehaviour
{
    public float leftBound;
    public float rightBound = 100.0F;
    public Transform follow;
    public float smooth = 1.0F;

    Transform t;
    Vector3 target;
    Vector3 velo;

    void Start()
    {

        t = transform;
    }

    void Update()
    {
        target = t.position;

        target.x = Mathf.Clamp(follow.position.x, leftBound, rightBound);

        // SmoothDamp keeps velo between frames, so the camera glides instead of snapping.
        t.position = Vector3.SmoothDamp(t.position, target, ref velo, smooth);
    }
}
