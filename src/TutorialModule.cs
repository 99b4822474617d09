/*
 * Runs the two-player tutorial screen: an intro animation, instruction pages for the lower and
 * upper player, a ready handshake and the countdown into the match. Start colours the scene from
 * the selected theme and starts TutorialStartRoutine. A touch during the intro is caught by
 * CheckSkipRoutine, which stops the intro and fast-forwards its animations, and both paths end by
 * starting TeachPagesRoutine. Each side then turns its own pages through CanSkipNowRoutine and
 * IndexAdvance, and going past the last page calls Ready for that side. In AI mode the upper side
 * readies itself after a delay. When both sides are ready, WaitForGameBeginRoutine hides the
 * tutorial, plays ready and go, fires the match events and returns PauseScreen to its in-game
 * settings.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialModule : SingletonMonobehaviour<TutorialModule> {
  private const float loadingTime = 1f;
  private const string slideName = "SlideToRight";

  /// <summary>
  /// Set when the page sequence starts and never cleared. CheckSkipRoutine only skips while it is
  /// null, so the intro can be skipped at most once.
  /// </summary>
  private IEnumerator teachPagesRoutine;
  /// <summary>
  /// Kept so that a skip can stop this exact intro instance part-way through.
  /// </summary>
  private IEnumerator introRoutine;

  public int selectedTheme;
  public TutorialModule.TutorialColorTheme set0Theme;
  public TutorialModule.TutorialColorTheme set1Theme;
  public TeachPage[] teachPagesDown;
  public TeachPage[] teachPagesUp;

    [Header("Tutorial Settings")]
    public float timeBeforeReadyGo = 1;

  [Header("Debug")]
  public bool forceAi;
  public bool forceHardAi;
  public bool forceProAi;

  [HideInInspector]
  public Delegate event1;

  [Space(8f)]
  public GenericEvents events;
  public GameObject tutorialBG;
  public GameObject blackBG;
  public SpriteRenderer bg;
  public GameObject letterBoxLeft;
  public GameObject letterBoxRight;
  public Camera tutorialCamera;
  public Vector3 gizLeft;
  public Vector3 gizLeft2;
  public Vector3 gizRight;
  public Vector3 gizRight2;
  public TutorialSpine ldb;
  public TutorialSpine bbj;
  public SpriteRenderer[] ready;
  public SpriteRenderer[] go;
  public FXAnimation[] goForces;
  public Animation[] hows;
  public Animation[] tos;
  public Animation[] plays;
  public Animation[] rims;
  public Animation[] bigs;
  public SpriteRenderer[] rimColors;
  public SpriteRenderer[] bigColors;
  public SpriteRenderer[] brightRimColors;
  public HorizontalScroller[] stripScrollers;
  public HorizontalScroller[] howToPlayScrollers;
  public Transform imagePositionBelow;
  public Transform imagePositionAbove;
  public GameObject triangleBelow;
  public GameObject triangleAbove;
  public SpriteRenderer triangleColorBelow;
  public SpriteRenderer triangleColorAbove;
  public TutorialSubtitle subtitleBelow;
  public TutorialSubtitle subtitleAbove;

  /// <summary>
  /// Set by FlagClickPauseButton and cleared on every pass of CanSkipNowRoutine, so a tap on a
  /// pause button does not also turn a page.
  /// </summary>
  private bool clickOnPauseBottom = false;
  private bool clickOnPauseTop = false;

  public void FlagClickPauseButton(bool isReverse) {
    if (isReverse) {
      clickOnPauseTop = true;
    }
    else {
      clickOnPauseBottom = true;
    }
  }

  void OnApplicationPause(bool pauseStatus){
    // The pause screen opens on suspend only when pausing is allowed, the screen is not already
    // paused and countdown mode is on. During the tutorial pages UseCountdown is false, so it does
    // not open there.
    if (pauseStatus && 
        !PauseScreen.Instance.IsPause && 
        PauseScreen.Instance.CanPause &&
        PauseScreen.Instance.UseCountdown) {
      PauseScreen.Instance.Pause(false);
    }
  }

    void Update() {
    // Subtitles are hidden while the pause screen is up and shown again afterwards. The state of
    // subtitleBelow decides this for both subtitles.
    if (!subtitleBelow.invisible) {
      if (PauseScreen.Instance.IsPause) {
        subtitleAbove.TempInvisible();
        subtitleBelow.TempInvisible();
      }
    }
    else {
      if (!PauseScreen.Instance.IsPause) {
        subtitleAbove.Visible();
        subtitleBelow.Visible();
      }
    }
  }

  private void Awake() {
    // The game scene is loaded additively only when MatchManager has no current game.
    if (MatchManager.CurrentGame == null) {
      Application.LoadLevelAdditive("AdditiveGameScene");
    }
  }

  private void Start() {
    transform.position = Vector3.zero;
    // Pausing stays off through the intro until TeachPagesRoutine turns it on in tutorial mode.
    PauseScreen.Instance.CanPause = false;

    if (forceAi) {
      Debug.Log("FORCED AI");
      MatchManager.isAi = true;
    }

    if (forceHardAi) {
      MatchManager.isHardAi = true;
    }

    if (forceProAi) {
      MatchManager.isProAi = true;
    }

    tutorialCamera.enabled = true;
    MusicPlayer.Instance.Stop();
    if (ScoreManager.Instance != null) {
      ScoreManager.Instance.Hide();
    }
    this.tutorialBG.SetActive(false);
    this.letterBoxLeft.gameObject.SetActive(false);
    this.letterBoxRight.gameObject.SetActive(false);

    // Every themed sprite and the light take their colour from currentTheme before the intro
    // starts.
    foreach (var sr in rimColors) {
      sr.color = currentTheme.smallBarColor;
    }

    foreach (var sr in bigColors) {
      sr.color = currentTheme.bgColor;
    }

    foreach (var sr in brightRimColors) {
      sr.color = currentTheme.highlightColor;
    }

    triangleColorBelow.color = currentTheme.smallBarColor;
    triangleColorAbove.color = currentTheme.smallBarColor;
    readyAboveColor.color = currentTheme.highlightColor;
    readyBelowColor.color = currentTheme.highlightColor;
    directionalLight.color = currentTheme.highlightColor;

    // The enumerator is stored before starting so CheckSkipRoutine can stop this exact instance.
    introRoutine = TutorialStartRoutine();
    StartCoroutine(introRoutine);
  }

  private IEnumerator BGToStripeColorRoutine() {
    float lerping = 0f;
    // lerping rises by 2 per second, so black fades to the strip colour in about half a second.
    // Color.Lerp clamps the last step past 1, so the fade ends exactly on the strip colour.
    while (lerping < 1f) {
      lerping += Time.deltaTime * 2f;
      this.bg.color = Color.Lerp(Color.black, currentTheme.stripColor, lerping);
      yield return null;
    }
    yield break;
  }

  private IEnumerator FirstStripeSoundRoutine() {
    yield return new WaitForSeconds(0.4f);
    yield break;
  }

  private IEnumerator CheckSkipRoutine() {
    while (true) {
      Vector3 touchPosition;
      // Only a new touch counts, and only before the page sequence has started. This routine
      // starts 0.2 seconds into the intro, so earlier touches are ignored.
      if (InputUtility.GetTouchStateAnywhere(out touchPosition) == TouchState.DOWN && teachPagesRoutine == null) {
        SoundEffectPlayer.Instance.PlayClick();
        base.StopCoroutine(introRoutine);
        // Skipping jumps every intro animation to its end, then repeats the intro's last steps
        // (strip scrollers, sorting order, page sequence). Both paths therefore reach the same
        // state.
        Tools.FastForwardAnimation(this.spinStripe, string.Empty);
        foreach (Animation a in this.hows) {
          a.Stop();
          Tools.FastForwardAnimation(a, slideName);
        }
        foreach (Animation a in this.tos) {
          a.Stop();
          Tools.FastForwardAnimation(a, slideName);
        }

        foreach (Animation a in this.plays) {
          a.Stop();
          Tools.FastForwardAnimation(a, slideName);
        }
        this.bbj.FastForwardRunAway();
        this.ldb.FastForwardRunAway();
        foreach (Animation a in this.bigs) {
          Tools.FastForwardAnimation(a, string.Empty);
        }
        foreach (Animation a in this.rims) {
          Tools.FastForwardAnimation(a, string.Empty);
        }
        foreach (HorizontalScroller h in stripScrollers) {
          h.gameObject.SetActive(true);
          h.FadeInAndScroll(0.7f, currentTheme.stripColor);
        }
        this.ldb.OrderUp();
        this.bbj.OrderUp();
        this.teachPagesRoutine = TeachPagesRoutine();
        base.StartCoroutine(this.teachPagesRoutine);
      }
      yield return null;
    }
    yield break;
  }

  private IEnumerator TutorialStartRoutine() {
    // Waits one frame before firing Event1.
    yield return null;
    this.events.Event1();
    yield return new WaitForSeconds(1f);
    base.StartCoroutine(this.BGToStripeColorRoutine());
    MusicPlayer.Instance.PlayTutorial();
    // In AI mode this loop and the similar ones below animate only the first element of their
    // array; otherwise they animate all elements.
    foreach (Animation a in this.hows) {
      a.GetComponent<SpriteRenderer>().enabled = true;
      a.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    yield return new WaitForSeconds(0.2f);
    base.StartCoroutine(this.CheckSkipRoutine());
    this.spinStripe.Play();
    foreach (Animation a in this.tos) {
      a.GetComponent<SpriteRenderer>().enabled = true;
      a.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    yield return new WaitForSeconds(0.1f);
    TutorialSpine first;
    TutorialSpine second;
    // The two characters jump in in random order, 0.07 seconds apart.
    if (UnityEngine.Random.value > 0.5f) {
      first = ldb;
      second = bbj;
    }
    else {
      first = bbj;
      second = ldb;
    }
    first.JumpIn();
    yield return new WaitForSeconds(0.07f);
    second.JumpIn();
    foreach (Animation a in this.plays) {
      a.GetComponent<SpriteRenderer>().enabled = true;
      a.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    // Together these make a one-second pause before the three title groups slide out, 0.08 seconds
    // apart.
    yield return new WaitForSeconds(0.85f);
    yield return new WaitForSeconds(0.15f);
    foreach (Animation a in this.hows) {
      a.Play(slideName);
    }
    yield return new WaitForSeconds(0.08f);
    foreach (Animation a in this.tos) {
      a.Play(slideName);
    }
    yield return new WaitForSeconds(0.08f);
    foreach (Animation a in this.plays) {
      a.Play(slideName);
    }
    this.ldb.RunAway();
    this.bbj.RunAway();
    yield return new WaitForSeconds(0.35f);
    foreach (Animation a in this.bigs) {
      a.gameObject.SetActive(true);
      a.Play();
      SoundEffectPlayer.Instance.PlayTutorial3();
    }
    yield return new WaitForSeconds(0.24f);
    // Rims start one after another, 0.07 seconds apart, each with its own sound.
    foreach (Animation a in this.rims) {
      a.gameObject.SetActive(true);
      a.Play();
      SoundEffectPlayer.Instance.PlayTutorial4();
      yield return new WaitForSeconds(0.07f);

    }
    foreach (HorizontalScroller h in stripScrollers) {
      h.gameObject.SetActive(true);
      h.FadeInAndScroll(0.7f, currentTheme.stripColor);
    }
    this.ldb.OrderUp();
    this.bbj.OrderUp();
    this.teachPagesRoutine = this.TeachPagesRoutine();
    base.StartCoroutine(this.teachPagesRoutine);
    yield break;
  }

  private IEnumerator TeachPagesRoutine() {

    // The upper side shows pages only for a human player who has pages; otherwise it readies
    // itself 0.65 seconds later. A lower side with no pages is readied at once.
    if (!MatchManager.isAi && teachPagesUp.Length > 0) {
      teachPagesUp[upIndex].SlideIn(this.imagePositionAbove.position);
      subtitleAbove.Appear(teachPagesUp[upIndex].explainText.Text);
    }
    else {
      StartCoroutine(AIReadyRoutine());
    }

    if (teachPagesDown.Length > 0) {
      teachPagesDown[downIndex].SlideIn(this.imagePositionBelow.position);
      subtitleBelow.Appear(teachPagesDown[downIndex].explainText.Text);
    }
    else {
      Ready(false);
    }

    SoundEffectPlayer.Instance.PlayNext();
    yield return new WaitForSeconds(0.3f);
    foreach (HorizontalScroller h in howToPlayScrollers) {
      h.gameObject.SetActive(true);
      h.FadeInAndScroll(0.3f, currentTheme.bgColor);
    }
    yield return new WaitForSeconds(0.2f);
    triangleBelow.SetActive(true);
    if (!MatchManager.isAi) {
      triangleAbove.SetActive(true);  
    }

    // Pausing is switched on in tutorial mode: one-click pause with the menu icon and no resume
    // countdown.
    PauseScreen.Instance.CanPause = true;
    PauseScreen.Instance.pauseSignSpriteName = "MenuIcon";
    PauseScreen.Instance.isPauseOneClick = true;
    PauseScreen.Instance.useTutorialTheme = true;
    PauseScreen.Instance.UseCountdown = false;

    // Touch page turning starts here, about half a second after the first pages appear.
    CanSkipNow();
    
    yield break;
  }

  private IEnumerator AIReadyRoutine() {
    yield return new WaitForSeconds(0.65f);
    Ready(true);
    yield break;
  }

  public void CanSkipNow() {
    // The flag makes repeated calls harmless, so at most one input loop runs.
    if (!canSkipNow) {
      canSkipNow = true;
      base.StartCoroutine(this.CanSkipNowRoutine());
    }
  }

  public void Ready(bool isUpper) {
    if (isUpper) {
      // A pending triangle blink is stopped first; otherwise it would turn the hidden triangle
      // back on after 0.3 seconds.
      if (aboveTriangleRoutine != null) {
        StopCoroutine(aboveTriangleRoutine);
      }
      triangleAbove.SetActive(false);
      aboveReady = true;
      // Scrollers 2 and 3 belong to the upper side and 0 and 1 to the lower side, so the array
      // needs at least four entries.
      howToPlayScrollers[2].ChangeSprite();
      howToPlayScrollers[3].ChangeSprite();
      howToPlayScrollers[2].ChangeColor(currentTheme.highlightColor);
      howToPlayScrollers[3].ChangeColor(currentTheme.highlightColor);
      this.bbj.Ready();
      SoundEffectPlayer.Instance.PlayBig();
      this.readyAbove.Play();
    }
    else {
      if (belowTriangleRoutine != null) {
        StopCoroutine(belowTriangleRoutine);
      }
      triangleBelow.SetActive(false);
      belowReady = true;
      howToPlayScrollers[0].ChangeSprite();
      howToPlayScrollers[1].ChangeSprite();
      howToPlayScrollers[0].ChangeColor(currentTheme.highlightColor);
      howToPlayScrollers[1].ChangeColor(currentTheme.highlightColor);
      this.ldb.Ready();
      SoundEffectPlayer.Instance.PlayBig();
      this.readyBelow.Play();
    }
    // Whichever Ready call completes the pair starts the match sequence.
    if (aboveReady && belowReady) {
      base.StartCoroutine(this.WaitForGameBeginRoutine());
    }
  }

  private IEnumerator WaitForGameBeginRoutine() {
    yield return new WaitForSeconds(0.8f);

    MusicPlayer.Instance.Stop();
    PauseScreen.Instance.CanPause = false;
    foreach (GameObject g in disableWhenReady) {
      if (g != null) {
        g.SetActive(false);
      }
    }
    Debug.Log("Preparing game...");
    // The screen goes black and the tutorial camera turns off. 0.75 seconds later Event2 fires and
    // the black cover is removed.
    this.blackBG.GetComponent<SpriteRenderer>().color = Color.black;
    this.blackBG.SetActive(true);
    this.tutorialCamera.gameObject.SetActive(false);
    yield return new WaitForSeconds(0.25f);
    yield return new WaitForSeconds(0.5f);
    this.events.Event2();
    Debug.Log("Introduction time...");
    this.blackBG.SetActive(false);
    if (ScoreManager.Instance != null) {
      ScoreManager.Instance.Show();
    }
      
    // After timeBeforeReadyGo the ready sprites show for one second. Then the go sprites, the
    // camera flash, the bomb sound and Event3 arrive together.
    yield return new WaitForSeconds(timeBeforeReadyGo);
    Debug.Log("Ready...");
    foreach (SpriteRenderer sr in ready) {
      sr.enabled = true;
      sr.animation.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    yield return new WaitForSeconds(1f);
    foreach (SpriteRenderer sr in this.ready) {
      sr.enabled = false;
    }
    foreach (SpriteRenderer sr in this.go) {
      sr.enabled = true;
      sr.animation.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    CameraControl.Instance.FlashOnce(1f);
    SoundEffectPlayer.Instance.PlayBomb();
    foreach (FXAnimation fxa in this.goForces) {
      fxa.Play();
      if (MatchManager.isAi) {
        break;
      }
    }
    MusicPlayer.Instance.Play();
    Debug.Log("Go!");
    this.events.Event3();
    yield return new WaitForSeconds(0.6f);
    foreach (SpriteRenderer sr in this.go) {
      sr.enabled = false;
    }
    // Clearing the tag stops tag-based camera lookups from finding the tutorial camera.
    this.tutorialCamera.tag = "Untagged";
    this.events.Event4();

    // Pause switches back to match mode: pause icon, normal theme, countdown on resume.
    PauseScreen.Instance.CanPause = true;
    PauseScreen.Instance.pauseSignSpriteName = "PauseIcon";
    PauseScreen.Instance.useTutorialTheme = false;
    PauseScreen.Instance.isPauseOneClick = false;
    PauseScreen.Instance.UseCountdown = true;
    
    Debug.Log("Game start!");
    yield return new WaitForSeconds(0.5f);
    yield break;
  }

  private IEnumerator CanSkipNowRoutine() {
    bool belowHolding = false;
    bool aboveHolding = false;
    while (true) {

      // A hold turns a page only on the first frame it is seen. belowHolding then stays true until
      // the hold ends, so one long press turns exactly one page. The last argument picks the side:
      // false for the lower player, true for the upper.
      if ((InputUtility.IsTouchedScreenPartHorizontal(InputUtility.HorizontalState.RIGHT, TouchState.HOLD, false))
          && !belowHolding
          && !clickOnPauseBottom) { //Bug 35550 - Tutorial: overlap of BGColor & Triangle - corrected the sounds as well
        IndexAdvance(false);
        belowHolding = true;
      } else {
        belowHolding = InputUtility.IsTouchedScreenPartHorizontal(InputUtility.HorizontalState.RIGHT, TouchState.HOLD, false);
      }

      //Bug 35550 - Corrected to prevent issue in AI. Didn't use CanSkip variable as it was being used elsewhere too
      if (!MatchManager.isAi && (InputUtility.IsTouchedScreenPartHorizontal(InputUtility.HorizontalState.RIGHT, TouchState.HOLD, true)) 
          && !aboveHolding  
          && !clickOnPauseTop) {
        IndexAdvance(true);
        aboveHolding = true;
      } else {
        // The upper branch also needs a human player, because in AI mode the upper side readies
        // itself. Each pass without an upper advance sets the upper panel back to the theme
        // background colour.
        bigColors[1].color = currentTheme.bgColor;
        aboveHolding = InputUtility.IsTouchedScreenPartHorizontal(InputUtility.HorizontalState.RIGHT, TouchState.HOLD, true);
      }

      // Cleared after each pass, so a pause click blocks page turning only for the pass that reads
      // it.
      this.clickOnPauseBottom = false;
      this.clickOnPauseTop = false;
      yield return null;
    }
    yield break;
  }

  /// <summary>
  /// A single 0.03-second flash, used when a page turns.
  /// </summary>
  private IEnumerator FlashBGColor(SpriteRenderer sr, Color to, Color then) {
    sr.color = to;
    yield return new WaitForSeconds(0.03f);
    sr.color = then;
    yield break;
  }

  /// <summary>
  /// Four on/off cycles of 0.02 seconds each, about 0.16 seconds in all, ending on the then colour.
  /// Used when a side finishes its pages.
  /// </summary>
  private IEnumerator FlashBGColorRapid(SpriteRenderer sr, Color to, Color then) {
    sr.color = to;
    yield return new WaitForSeconds(0.02f);
    sr.color = then;
    yield return new WaitForSeconds(0.02f);
    sr.color = to;
    yield return new WaitForSeconds(0.02f);
    sr.color = then;
    yield return new WaitForSeconds(0.02f);
    sr.color = to;
    yield return new WaitForSeconds(0.02f);
    sr.color = then;
    yield return new WaitForSeconds(0.02f);
    sr.color = to;
    yield return new WaitForSeconds(0.02f);
    sr.color = then;
    yield return new WaitForSeconds(0.02f);

    yield break;
  }

  /// <summary>
  /// true : upper, false : below
  /// </summary>
  private void IndexAdvance(bool isUpper) {
    // A side that is already ready ignores further advances.
    if (isUpper && aboveReady || !isUpper && belowReady) {
      return;
    }

    SoundEffectPlayer.Instance.PlayClick();
    if (isUpper) {
      teachPagesUp[upIndex].SlideOut();
      SoundEffectPlayer.Instance.PlayPrev();
      upIndex++;
      // Example: with three upper pages, advancing from index 2 makes upIndex 3. That readies the
      // upper side instead of sliding in another page.
      if (upIndex >= teachPagesUp.Length) {
        StartCoroutine(FlashBGColorRapid(this.bigColors[1], currentTheme.highlightColor, currentTheme.bgColor));
        Ready(true);
        subtitleAbove.Disappear();
      }
      else {
        StartCoroutine(this.FlashBGColor(this.bigColors[1], currentTheme.highlightColor, currentTheme.bgColor));
        teachPagesUp[upIndex].SlideIn(this.imagePositionAbove.position);
        StartCoroutine(DelaySlideInSoundRoutine());

        // TriangleDisappear takes isBelow, so passing !isUpper blinks the triangle of this same
        // side.
        TriangleDisappear(!isUpper);
        subtitleAbove.SwitchSubtitle(teachPagesUp[upIndex].explainText.Text);
      }
    }
    else {
      teachPagesDown[downIndex].SlideOut();
      SoundEffectPlayer.Instance.PlayPrev();
      downIndex++;
      if (downIndex >= teachPagesDown.Length) {
        StartCoroutine(FlashBGColorRapid(this.bigColors[0], currentTheme.highlightColor, currentTheme.bgColor));
        Ready(false);
        subtitleBelow.Disappear();
      }
      else {
        StartCoroutine(this.FlashBGColor(this.bigColors[0], currentTheme.highlightColor, currentTheme.bgColor));
        teachPagesDown[downIndex].SlideIn(this.imagePositionBelow.position);
        StartCoroutine(DelaySlideInSoundRoutine());

        TriangleDisappear(!isUpper);
        subtitleBelow.SwitchSubtitle(teachPagesDown[downIndex].explainText.Text);
      }
    }
  }

  /// <summary>
  /// Kept per side so a new blink can cancel the old one and Ready can cancel a pending one.
  /// </summary>
  private IEnumerator aboveTriangleRoutine;
  private IEnumerator belowTriangleRoutine;

  private void TriangleDisappear(bool isBelow) {
    if (isBelow) {
      if (belowTriangleRoutine != null) {
        StopCoroutine(belowTriangleRoutine);
      }
      belowTriangleRoutine = TriangleDisappearRoutine(triangleBelow);
      StartCoroutine(belowTriangleRoutine);
    }
    else {
      if (aboveTriangleRoutine != null) {
        StopCoroutine(aboveTriangleRoutine);
      }
      aboveTriangleRoutine = TriangleDisappearRoutine(triangleAbove);
      StartCoroutine(aboveTriangleRoutine);
    }
  }

  /// <summary>
  /// Hides the triangle for 0.3 seconds, then shows it again.
  /// </summary>
  private IEnumerator TriangleDisappearRoutine(GameObject triangle) {
    triangle.SetActive(false);
    yield return new WaitForSeconds(0.3f);
    triangle.SetActive(true);
  }

  private IEnumerator DelaySlideInSoundRoutine() {
    yield return new WaitForSeconds(0.05f);
    SoundEffectPlayer.Instance.PlayNext();
  }


  public TutorialReady readyBelow;
  public TutorialReady readyAbove;

  public SpriteRenderer readyBelowColor;
  public SpriteRenderer readyAboveColor;

  public Light directionalLight;

  void OnDrawGizmos() {
    Gizmos.DrawLine(gizLeft, gizLeft + new Vector3(0f, 100f, 0f));
    Gizmos.DrawLine(gizRight, gizRight + new Vector3(0f, 100f, 0f));
    Gizmos.color = Color.yellow;
    Gizmos.DrawLine(gizLeft2, gizLeft2 + new Vector3(0f, 100f, 0f));
    Gizmos.DrawLine(gizRight2, gizRight2 + new Vector3(0f, 100f, 0f));
    Gizmos.color = Color.white;
  }


  /// <summary>
  /// The current page for each side; only IndexAdvance moves these forward.
  /// </summary>
  private int downIndex = 0;
  private int upIndex = 0;

  /// <summary>
  /// Set once by Ready and never cleared; both must be true for the match to begin.
  /// </summary>
  private bool belowReady = false;
  private bool aboveReady = false;

  public Animation spinStripe;

  public GameObject[] disableWhenReady;

  private bool canSkipNow = false;

  [System.Serializable]
  public class TutorialColorTheme {
    public Color smallBarColor;
    public Color bgColor;
    public Color stripColor;
    public Color highlightColor;
  }

  [HideInInspector]
  public TutorialColorTheme currentTheme {
    get {
      switch (selectedTheme) {
        case 0:
          return set0Theme;
        case 1:
          return set1Theme;
        default :
          return set1Theme;
      }
    }

  }

}
