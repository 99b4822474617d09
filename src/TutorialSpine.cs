/*
 * Animates one tutorial character with two systems at once. A legacy Animation moves the object
 * through jump-in, bounce, run-away and ready, while a Spine SkeletonAnimation sets the pose. The
 * pose is frozen with timeScale 0 when the character should hold still. The tutorial module calls
 * these methods during its intro, skip and ready steps.
 */
using UnityEngine;
using System.Collections;

public class TutorialSpine : MonoBehaviour {

  /// <summary>
  /// Jumping in and being ready use the same Spine pose.
  /// </summary>
  private const string jumpInName = "WaitForAbove";
  private const string briefRestName = "HeadBang";
  private const string runAwayName = "RunHurry";
  private const string readyName = "WaitForAbove";

  private const string cJumpInName = "CharacterJumpIn";
  private const string cBounceName = "CharacterBounce";
  private const string cRunAwayName = "CharacterRunAway";
  private const string cReadyName = "CharacterReady";

  private readonly string[] idleName = { "HeadBang", "HeadSlide", "Fencing" };

  private SkeletonAnimation skel;
  private Animation a;

  // Use this for initialization
  void Start() {
    this.skel = GetComponent<SkeletonAnimation>();
    this.a = animation;
    foreach (AnimationState state in this.a) {
      state.weight = 0.5f;
    }
  }

  public void JumpIn() {
    this.a.Play(cJumpInName);
    this.skel.timeScale = 0f;
    this.skel.state.SetAnimation(0, readyName, false);
    base.StartCoroutine(this.WaitJumpRoutine());
  }

  private IEnumerator WaitJumpRoutine() {
    AnimationState state = this.a[cJumpInName];

    // Waits for the jump clip's length plus 0.023 seconds, holds a frozen pose through the
    // 0.2-second bounce, then resumes time and loops a randomly chosen idle.
    yield return new WaitForSeconds(state.length + 0.023f);

    this.skel.timeScale = 0f;
    this.skel.state.SetAnimation(0, briefRestName, false);
    this.a.Play(cBounceName);

    yield return new WaitForSeconds(0.2f);

    this.skel.timeScale = 1f;

    string random = this.idleName[UnityEngine.Random.Range(0, this.idleName.Length)];
    this.skel.state.SetAnimation(0, random, true);

    yield break;
  }

  public void RunAway() {
    this.a.Play(cRunAwayName);
    this.skel.timeScale = 0.8f;
    this.skel.state.SetAnimation(0, runAwayName, true);
  }

  public void Ready() {
    this.skel.timeScale = 0f;
    this.skel.state.SetAnimation(0, readyName, false);
    this.a.Play(cReadyName);
  }

  public void FastForwardRunAway() {
    // Stopping coroutines keeps a pending WaitJumpRoutine from switching the character to an idle
    // pose after a skip.
    base.StopAllCoroutines();
    this.a.Stop();
    Tools.FastForwardAnimation(this.a, cRunAwayName);
  }

  public void OrderUp() {
    renderer.sortingOrder = 10;
  }
}
