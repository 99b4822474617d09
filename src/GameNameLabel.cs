/*
 * Hides the title objects, sets every label to the new name and, after a delay, shows the objects
 * again and plays their appear animations. In AI matches each loop breaks after its first element,
 * so only the first object, label and animation are affected.
 */
using UnityEngine;
using System.Collections;

public class GameNameLabel : MonoBehaviour {

    public GameObject [] gameObjects;

    public Animation [] appearAnimations;

    public UILabel[] nguiTexts;


    public void Disappear()
    {

        foreach (GameObject obj in gameObjects)
        {
            obj.SetActive(false);
            if (MatchManager.isAi) break;
        }
    }

    public void AppearAfterWait(string newName, float waitTime)
    {
        // Stopping earlier coroutines means a second call restarts the wait instead of overlapping
        // the first.
        StopAllCoroutines();
        StartCoroutine(AppearRoutine(newName,waitTime));
    }

    IEnumerator AppearRoutine (string newName, float waitTime){
        Disappear();
        foreach (UILabel uil in nguiTexts)
        {
            uil.text = newName;
            if (MatchManager.isAi) break;
        }
        yield return new WaitForSeconds(waitTime);

        foreach (GameObject obj in gameObjects)
        {
            obj.SetActive(true);
            if (MatchManager.isAi) break;
        }

        foreach (Animation obj in appearAnimations)
        {
            obj.Play();
            if (MatchManager.isAi) break;
        }
    }
}
