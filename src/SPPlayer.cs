/*
 * Moves one side's character and its metal stand together in y, keeping the gap measured at Start.
 * It also plays that side's intro, end and lose effects. For a reversed player, GetHeight negates
 * y and ChangeHeight negates the change, so a larger value means closer to winning on both sides.
 * SetHeight, by contrast, writes raw world y.
 */
using UnityEngine;
using System.Collections;

public class SPPlayer : MonoBehaviour
{
    public MeshRenderer character;
    public SpriteRenderer basePulley;
    public SPPulley pulley;
    public GameObject metalStand;
    public SPStar star;
    public SPSpine spine;
    public bool isReverse;
    public Animation reelRise;
    public FXAnimation chiliAppear;
    private float distanceBetweenCharacterAndStand;

    void Start()
    {
        star.gameObject.SetActive(false);
        // The gap is measured once here, and SetHeight uses it to place the stand below the
        // character.
        distanceBetweenCharacterAndStand = character.transform.position.y - metalStand.transform.position.y;
    }

    public void Introduction()
    {
        StartCoroutine(IntroductionRoutine());
    }

    IEnumerator IntroductionRoutine()
    {
        reelRise.Play();
        yield return new WaitForSeconds(0.6f);
        SoundEffectPlayer.Instance.PlayOrchestralHit(0.1f);
        chiliAppear.Play();
        star.gameObject.SetActive(true);
    }

    public void StopAI()
    {
        pulley.StopAI();
    }

    public float GetHeight()
    {
        if (isReverse)
        {
            return -character.transform.position.y;
        }
        return character.transform.position.y;
    }
    public void SetHeight(float height)
    {
        Transform tr = character.transform;
        Transform tr2 = metalStand.transform;

        tr.position = new Vector3(tr.position.x, height, tr.position.z);
        tr2.position = new Vector3(tr2.position.x, height - distanceBetweenCharacterAndStand, tr2.position.z);
    }
    public void ChangeHeight(float dy)
    {
        SoundEffectPlayer.Instance.PlayCrumble(555f);
    	Transform tr = character.transform;
    	Vector3 pos = tr.position;
        if (isReverse)
        {
            // A reversed player moves downward in world space, so a positive dy lowers its y.
            dy *= -1f;
        }
    	tr.position = new Vector3(pos.x, pos.y + dy, pos.z);

        Transform tr2 = metalStand.transform;
        Vector3 pos2 = tr2.position;
        // The stand moves by the same dy so that the gap from Start is kept.
        tr2.position = new Vector3(pos2.x, pos2.y + dy, pos2.z);
    }

    public void RotateLose()
    {
        character.transform.Rotate(Vector3.forward, 90);
    }

    public void Ended()
    {
        spine.WinFreeze();
        pulley.Ended();
    }

    public void LoseSequence()
    {
        StartCoroutine(LoseRoutine());
    }
    IEnumerator LoseRoutine()
    {
        // After 0.7 s the object's own Animation plays with a flash and a sound, and a second
        // flash and sound follow 0.86 s later.
        yield return new WaitForSeconds(0.7f);
        animation.Play();
        CameraControl.Instance.FlashOnce(0.4f);
        SoundEffectPlayer.Instance.PlayBlinkLost(555f);
        yield return new WaitForSeconds(0.86f);
        CameraControl.Instance.FlashOnce(0.4f);
        SoundEffectPlayer.Instance.PlayBlinkLost(555f);
    }
}
