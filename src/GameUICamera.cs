/*
 * Lets other code choose whether Camera.main finds this camera by switching this object's tag, and
 * turns its camera component on or off.
 */
using UnityEngine;

public class GameUICamera : SingletonMonobehaviour<GameUICamera> {

    public void BecomeMainCamera() {
        this.tag = "MainCamera";
    }

    public void BecomeUntaggedCamera() {
        this.tag = "Untagged";
    }

    public void DisableCamera() {
        camera.enabled = false;
    }

    public void EnableCamera() {
        camera.enabled = true;
    }

}
