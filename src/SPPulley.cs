/*
 * Turns finger drags around a pulley sprite, or a timed AI spin, into climbing progress for one
 * SPPlayer. Update tracks a held touch, turns its position into an angle around the sprite and
 * keeps only forward rotation. It then passes the result to AccumulateDegreeAndSpinIfPassStep and
 * RotateBasePulley. Whenever enough degrees build up for the current level, SPLogic raises the
 * player by that level's percentage, and after enough steps the level rises. Passing maxLevel
 * declares the win. SpinStarted and SpinStopped go to the message receivers when spinning starts
 * or pauses.
 */
using System.Collections;
using UnityEngine;

public class SPPulley : MonoBehaviour
{
#region public features

    /// <summary>
    /// This is how many seconds total degrees must stay unchanged before SpinStopped is sent.
    /// </summary>
    const float spinTimeThreshold = 0.10f;

    public UnityEngine.SpriteRenderer spinArrow;
    public GameObject[] glows;
    public GameObject[] flames;
    public SPSpine spine;
    public GameObject[] messageReceiver;

    private float oldDegree;
    public SPPlayer player;
    public SPStand stand;

    public enum InputType
    {
        Mouse,
        Touch
    }

    public enum Direction
    {
        Clockwise,
        AntiClockwise
    }

    public Direction direction = Direction.AntiClockwise;

#endregion

#region private features

    enum PulleyState
    {
        Free,
        Hold
    }

    private PulleyState state;

    private int level = 1;

    private int maxLevel = 3;

    // if (round >= this) then power up
    private int[] roundPerStep = {0, 2, 4, 15};

    // if (step >= this) then power up
    private int[] stepPerLevel = {0, 15, 1, 1};

    /// <summary>
    /// These arrays are indexed by level, which starts at 1 and only rises. Level 1 takes 15 steps
    /// of 720 degrees, each worth 4% of the gap. Level 2 is one step of 1440 degrees worth 10%.
    /// Level 3 is one step of 5400 degrees worth 30%. The total comes to 100%, and the last step
    /// pushes level to 4 and wins.
    /// </summary>
    private float[] stepPercentHeights = {0f, 4f, 10f, 30f};

    public SpriteRenderer pulleySprite;

    private int countStep;

    private float accumulateDegree;

    private float totalAccumulateDegree;

    /// <summary>
    /// This is the finger that started the hold; only that finger is read until it lifts.
    /// </summary>
    private int heldFingerId;

#endregion

#region for A.I

    private float aiStartWait;
    private static AiValue startingWait = new AiValue(0.5f, 0.35f, 0.35f);
    private static AiValue normalRps = new AiValue(2.7f, 3.3f, 4f, 1f, 0.5f, 0.2f); // easy normal hard
    private static AiValue feverRps = new AiValue(3.5f, 4f, 8f, 0.3f, 0.2f, 2f); // easy normal hard

#endregion

#region for messaging

    private float spinTime;
    private float accuSample;
    private bool previouslyStopped;

#endregion

#region for sound

    private FloatReset accuSound = new FloatReset(40f);

    private bool glowing;

#endregion

#region methods

    void Start()
    {
        if (MatchManager.isAi)
        {
            aiStartWait = startingWait.value;
        }
    }

    private float GetDegreeComparePositionToSprite(Vector3 pos, SpriteRenderer sr)
    {
        // Returns the angle of pos around the sprite centre, measured from +x. Acos gives 0 to
        // 180, and points below the centre become 360 minus that, so the result runs 0 to 360
        // counterclockwise; a point straight below gives 270.
        Vector2 point1 = new Vector2(pos.x - sr.transform.position.x, pos.y - sr.transform.position.y).normalized;
        Vector2 point2 = new Vector2(1, 0);

        float cosTheta = Vector2.Dot(point2, point1);
        cosTheta /= point2.magnitude * point1.magnitude; // normalize
        float angleRadian = Mathf.Acos(cosTheta);
        float angleDegree = angleRadian * Mathf.Rad2Deg;

        if (point1.y < 0f)
        {
            angleDegree = 360 - angleDegree;
        }

        return angleDegree;
    }

    //	Anticlockwise CCW
    private void RotateBasePulley(float degree, Direction direction)
    {
        // Multiplying rotates relative to the current rotation, and clockwise uses a negative z
        // angle.
        transform.rotation *= Quaternion.Euler(0, 0, direction == Direction.AntiClockwise ? degree : -degree);
    }

    private void AccumulateDegreeAndSpinIfPassStep(float degree, bool justRotate = false)
    {
        float targetDegree = roundPerStep[level] * 360;
        accumulateDegree += degree;
        totalAccumulateDegree += degree;

        // A sound plays each time this counter falls below zero, and Reset then refills it.
        accuSound.value -= degree;
        if (accuSound.value < 0)
        {
            SoundEffectPlayer.Instance.PlayLidOpen3(0.25f);
            accuSound.Reset();
        }

        // Degrees beyond the target are dropped when the counter returns to zero.
        if (accumulateDegree >= targetDegree)
        {
            // Level 2 has a single step, so the fever effects fire once, as the player enters
            // level 3.
            if (level == 2)
            {
                foreach (GameObject fl in flames)
                {
                    fl.SetActive(true);
                }

                // sound
                SoundEffectPlayer.Instance.PlayFever(555f);

                spine.AboutToWin();
                stand.Fever();
            }
            // The percentage is read before level can increase, so each step pays out at its own
            // level's rate.
            SPLogic.Instance.UsePulleyStep(player, (stepPercentHeights[level]));
            accumulateDegree = 0f;
            countStep++;
            if (countStep == stepPerLevel[level])
            {
                countStep = 0;
                level++;
                if(level > maxLevel)
                {
                    SPLogic.Instance.DeclarePlayerWin(player);
                }
            }
        }

    }

    public void StartAI()
    {
        // Only the reversed player in an AI match is driven by AiLogic.
        if (MatchManager.isAi && player.isReverse)
        {
            StartCoroutine(AiLogic());
        }
    }

    public void StopAI()
    {
        // This ends every coroutine on this component, not only AiLogic.
        StopAllCoroutines();
    }

    IEnumerator AiLogic()
    {
        while (true)
        {
            // Once the start wait runs out, each frame adds 360 × the AI rate × deltaTime degrees,
            // because the /1000 and *1000 cancel. For example, a rate of 3 at 0.02 s gives 21.6
            // degrees.
            if (aiStartWait < 0f)
            {
                // ai
                float degree = 360 * (level == 3 ? feverRps.value : normalRps.value) / 1000 * (Time.deltaTime * 1000);
                AccumulateDegreeAndSpinIfPassStep(degree, true);
                RotateBasePulley(degree, direction);

                // ai logic
                if (level > maxLevel)
                {
                    // The coroutine ends once the win has pushed level past maxLevel.
                    yield break;
                }
                yield return null;
            }
            else
            {
                // waiting
                aiStartWait -= Time.deltaTime;
                // On the frame the wait ends, the pulley glows and the receivers hear SpinStarted.
                if (aiStartWait < 0f)
                {
                    Glow(true);
                    foreach (GameObject g in messageReceiver)
                    {
                        g.SendMessage("SpinStarted");
                    }
                }
                yield return null;
            }
        }
    }
	public void Ended() {
        stand.OriginalColor();
	// meter stop
        foreach (GameObject g in messageReceiver)
        {
            g.SendMessage("SpinStopped");
        }
	}

    private void Update()
    {

        // ai
        if (player.isReverse && MatchManager.isAi)
        {
            // An AI-driven pulley skips all input, so its progress comes only from AiLogic.
            return;
        }

        // spinTime counts down while total degrees are unchanged and resets to the threshold when
        // they move. SpinStarted is sent on the first move after a stop, and SpinStopped once the
        // countdown goes below zero. This runs before the play check, so receivers still hear the
        // stop after play ends.
        if (Mathf.Approximately(totalAccumulateDegree, accuSample))
        {
            spinTime -= Time.deltaTime;
        }
        else
        {
            spinTime = spinTimeThreshold;
            if (previouslyStopped)
            {
                // meter start
                foreach (GameObject g in messageReceiver)
                {
                    g.SendMessage("SpinStarted");
                }
                previouslyStopped = false;
            }
        }

        if (spinTime < 0f && !previouslyStopped)
        {
            // meter stop
            foreach (GameObject g in messageReceiver)
            {
                g.SendMessage("SpinStopped");
            }
            previouslyStopped = true;
        }
        accuSample = totalAccumulateDegree;


        if (!SPLogic.Instance.IsInPlay())
        {
            return;
        }

        // The hint arrow hides once three full turns, or 1080 degrees, have been made.
        if (spinArrow.enabled && totalAccumulateDegree >= 1080)
        {
            spinArrow.enabled = false;
        }

        if (state == PulleyState.Free)
        {
            Glow(false);

            int fingerID;
            // A touch must begin inside the sprite to take hold, and its angle becomes the
            // reference for the next frame.
            if (InputUtility.IsTouchedBeganInSprite(pulleySprite, out fingerID, CameraControl.Instance.camera))
            {
                Touch? t = InputUtility.GetTouchFromFingerID(fingerID);
                heldFingerId = fingerID;
                state = PulleyState.Hold;
                Vector3 pos =
                    InputUtility.ConvertScreenToWorldPoint(new Vector3(t.Value.position.x, t.Value.position.y, 0f), CameraControl.Instance.camera);
                oldDegree = GetDegreeComparePositionToSprite(pos, pulleySprite);
            }
        }
        else if (state == PulleyState.Hold)
        {
            Glow(true);

            Touch? t = InputUtility.GetTouchFromFingerID(heldFingerId);
            
            if (t != null)
            {
                Vector3 pos =
                    InputUtility.ConvertScreenToWorldPoint(new Vector3(t.Value.position.x, t.Value.position.y, 0f), CameraControl.Instance.camera);
                float newDegree = GetDegreeComparePositionToSprite(pos, pulleySprite);

                float deltaDegree = 0f;

                // Crossing the 0/360 seam is unwrapped. Going from 350 to 10 gives +20 rather than
                // -340, and going from 10 to 350 gives -20.
                if (newDegree >= 0f && newDegree < 90f && oldDegree >= 270f && oldDegree < 360f)
                {
                    deltaDegree = newDegree + 360f - oldDegree;
                }
                else if (newDegree >= 270f && newDegree < 360f && oldDegree >= 0 && oldDegree < 90)
                {
                    deltaDegree = newDegree - (oldDegree + 360f);
                }
                else
                {
                    deltaDegree = newDegree - oldDegree;
                }

                if (direction == Direction.Clockwise)
                {
                    deltaDegree *= -1f;
                }

                // After the flip for clockwise, backward motion becomes zero, so dragging the
                // wrong way neither rotates the pulley nor counts.
                if (deltaDegree < 0)
                {
                    deltaDegree = 0;
                }

                AccumulateDegreeAndSpinIfPassStep(deltaDegree);
                RotateBasePulley(deltaDegree, direction);
                oldDegree = newDegree;
            }
            else
            { // touch release
                // No touch has the held id, so the hold ends and the next frame looks for a new
                // touch.
                state = PulleyState.Free;
            }

        }
        else
        {
            state = PulleyState.Free;
        }
    }

    private void Glow(bool b)
    {
        // Update calls this every frame, so sounds and object toggles happen only on the frame the
        // state changes.
        if (glowing == b)
        {
            return;
        }
        if(b)
        {
            SoundEffectPlayer.Instance.PlaySoftBomb(555f);
        }
        else
        {
            SoundEffectPlayer.Instance.PlayDash(555f);
        }
        
        foreach (GameObject obj in glows)
        {
            obj.SetActive(b);
        }
        glowing = b;
    }

#endregion
}
