/*
 * After an initial delay, alternates the SpriteRenderer between two sprites every frameTime
 * seconds until Stop is called.
 */
using UnityEngine;
using System.Collections;

public class SpriteTwoFrame : MonoBehaviour 
{
    public float firstTimeOffset;
    public Sprite firstSprite;
    public Sprite secondSprite;

    public float frameTime = 0.12f;
    SpriteRenderer sr;
    bool isSecondSprite;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateRoutine());
    }


    /// <summary>
    /// Update sprite frame continuously
    /// </summary>
    IEnumerator UpdateRoutine()
    {
        yield return new WaitForSeconds(firstTimeOffset);

        while (true)
        {
            // isSecondSprite starts false, so the first sprite shown is firstSprite; before that
            // the renderer keeps its own sprite.
            sr.sprite = (isSecondSprite) ? secondSprite : firstSprite;
            isSecondSprite = !isSecondSprite;

            yield return new WaitForSeconds(frameTime);
        }
    }

    /// <summary>
    /// Stop sprite frame update
    /// </summary>
    public void Stop()
    {
        // Stops every coroutine on this component, and nothing here starts the loop again.
        StopAllCoroutines();
    }
}
