/*
 * Keyboard test hook: Z replays the effect at the position it had when this component started, and
 * X stops it.
 */
using UnityEngine;

public class FXTester : MonoBehaviour
{
    public FXAnimation effect;
    private Vector3 rememberPosition;

    private void Start()
    {
        this.rememberPosition = this.effect.transform.position;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            this.effect.Play(this.rememberPosition, false, false, false, null);
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            this.effect.Stop();
        }
    }
}
