/*
 * Plays a ready marker. Play waits 0.08 seconds, shows the sprite and plays the pulse, then queues
 * the main ready animation after it. Start sets every animation state to weight 0.5 and puts the
 * pulse on layer -1.
 */
using UnityEngine;
using System.Collections;

public class TutorialReady : MonoBehaviour {
  private const string animationName = "TutorialReadyAnimation";
  private const string pulseName = "TutorialReadyPulse";
  private Animation ani;

  void Start() {
    ani = animation;
    foreach (AnimationState s in ani) {
      s.weight = 0.5f;
    }
    ani[pulseName].layer = -1;
  }

  public void Play() {
    StartCoroutine(PlayRoutine());
  }

  private IEnumerator PlayRoutine() {
    yield return new WaitForSeconds(0.08f);

    GetComponent<SpriteRenderer>().enabled = true;
    ani.Play(pulseName);
    ani.PlayQueued(animationName);
    yield break;
  }
}
