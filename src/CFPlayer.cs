/*
 * Holds one player's guess (0 to 9), its buttons and feedback effects. Increase, Decrease and
 * Confirm act only while IsPlayable, which requires the player to be in Normal state, not stunned,
 * and CFLogic to be in its OnCenter state. Update counts down a stun and re-enables the buttons
 * when it expires. After 1.5 s without input on a nonzero guess, it shows a down-arrow hint.
 * CFLogic drives the round transitions through EnablePlayer, DisablePlayer, ResetRound and
 * ShowButtons.
 */
using UnityEngine;

public enum CFPlayerState {
	Normal,
	WaitNextTurn,
}

public class CFPlayer : MonoBehaviour {
	
	public CFPlayerState state = CFPlayerState.WaitNextTurn;

	public TextMesh winLoseText;
	
	public int amount = 0;
	
	public CFButton amountButton;

	public SendMessageWhenPressed leftButton;
	public SendMessageWhenPressed rightButton;
	
	public Animation cross;
	public FXAnimation nice;
	public FXAnimation starBurst;
	
	float kStillTime = 1.5f;
	
	float stillTime = 0.0f;
	bool appear = false;
	
	public CFScorePack scorePack;
	
	public CFEatZone eatZone;
	
	public string soundButton;
	public string soundWrong;
	public string soundCorrect;
	
	public CFCharacter character;
    
    public FXAnimation exclaimation;
    
    public FXAnimation arrowDownAnim;

	// Use this for initialization
	void Start () {
		HideWinLoseText();
		cross.gameObject.SetActive(false);
	}

	public void PlayStarBurst()
	{
		starBurst.Play();
	}
	
	public void PlayNice()
	{
		nice.Play();
	}

	public void PlayButtonIntro(string anim)
	{
		leftButton.animation.Play(anim);
		amountButton.animation.Play(anim);
		rightButton.animation.Play(anim);
	}
	
	public void SetCharacterX(float x)
	{
		Vector3 pos = character.transform.position;
		character.transform.position = new Vector3(x, pos.y, pos.z);
	}

	float stunTime = 0.0f;

	public bool isAI = false;
    
    
	// Update is called once per frame
	void Update () {
		// Recovery happens only if the player is still Normal when the stun ends; if DisablePlayer
		// ran meanwhile, the buttons stay disabled.
		if (stunTime > 0) {
			stunTime -= Time.deltaTime;
			if (state == CFPlayerState.Normal && stunTime <= 0.0f) {
				HideWinLoseText();
				EnableButton(isAI);
				
				cross.gameObject.SetActive(false);
                character.PlayWaitForAbove();
			}
		}
		
		// appear latches so the hint plays once per idle period. Any input resets stillTime and
		// appear, and hides the arrow by scaling it to zero.
		if (!appear && IsPlayable()) {
			stillTime += Time.deltaTime;
			if (stillTime >= kStillTime && amount != 0) {
				appear = true;
				arrowDownAnim.Play();
			}
		}
	}

	public bool IsPlayable() {
		if (state != CFPlayerState.WaitNextTurn && 
		    stunTime <= 0.0f && 
		    CFLogic.Instance.IsInPlay()) {
			return true;
		}
		
		return false;
	}

	public void Stun(float time = 0.75f) {
		stunTime = time;
		
		ShowStunText();
		DisableButton();
		cross.gameObject.SetActive(true);
		cross.Play();
		character.PlayFirstFramePump2();
	}
	
	public void GreyOutButtons(bool grey)
	{
		if(grey)
		{
			// 100/255 gives a mid-grey tint marking disabled buttons.
			leftButton.GetComponent<SpriteRenderer>().color = new Color(100/255.0f, 100/255.0f, 100/255.0f);
			rightButton.GetComponent<SpriteRenderer>().color = new Color(100/255.0f, 100/255.0f, 100/255.0f);
			amountButton.GetComponent<SpriteRenderer>().color = new Color(100/255.0f, 100/255.0f, 100/255.0f);
		}
		else
		{
			leftButton.GetComponent<SpriteRenderer>().color = Color.white;
			rightButton.GetComponent<SpriteRenderer>().color = Color.white;
			amountButton.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
	
	public void ShowButtons(bool show)
	{
		if(!show)
		{
			cross.gameObject.SetActive(false);
            // The arrow hint is hidden by scaling it to zero rather than deactivating it.
            arrowDownAnim.transform.localScale = Vector3.zero;
        }
		
		amountButton.GetComponent<SpriteRenderer>().enabled = show;
		leftButton.GetComponent<SpriteRenderer>().enabled = show;
		rightButton.GetComponent<SpriteRenderer>().enabled = show;
	}

	public void DisableButton() {
		amountButton.DisableButton();
		leftButton.DisableButton();
		rightButton.DisableButton();
		GreyOutButtons(true);
	}
	
	public void DisablePlayer()
	{
		state = CFPlayerState.WaitNextTurn;
		DisableButton();
	}
	
	public void EnablePlayer() {
		state = CFPlayerState.Normal;
		EnableButton(isAI);
	}
	
	/// <summary>
	/// For an AI player the buttons are only un-greyed, not enabled, so touch input stays blocked
	/// while the display looks active.
	/// </summary>
	public void EnableButton(bool isAI) {
		if (!isAI){
			amountButton.EnableButton();
			leftButton.EnableButton();
			rightButton.EnableButton();
		}
		
		GreyOutButtons(false);
	}

	/// <summary>
	/// Clearing stunTime here means no pending stun recovery fires in the next round.
	/// </summary>
	public void ResetRound() {
		amount = 0;
		stunTime = 0.0f;
		
		
		ChangeDisplayText();
		HideWinLoseText();
		
		nice.Stop();
	}

	public void IncreaseAmount() {
		// Nine is the largest value the counter accepts.
		if (IsPlayable() && amount < 9) {
			amount++;
			ChangeDisplayText();
			amountButton.Grow();
			stillTime = 0;
			appear = false;
			
			arrowDownAnim.transform.localScale = Vector3.zero;
		}
	}

	public void DecreaseAmount() {
		if (IsPlayable() && amount > 0) {
			amount--;
			ChangeDisplayText();
			amountButton.Grow();
			stillTime = 0;
			appear = false;
			
			arrowDownAnim.transform.localScale = Vector3.zero;
		}
	}

	/// <summary>
	/// The hint state is reset after ConfirmValue, which may already have disabled this player.
	/// </summary>
	public void Confirm() {
		if (IsPlayable()) {
			CFLogic.Instance.ConfirmValue(this);
			stillTime = 0;
			appear = false;
			
			arrowDownAnim.transform.localScale = Vector3.zero;
		}
	}
	
	public void ShowStunText() {
		ShowWinLoseText("Stun", Color.yellow);
	}
	
	public void ShowWinText() {
		ShowWinLoseText("Win", Color.green);
	}
	
	public void ShowLoseText() {
		ShowWinLoseText("Lose", Color.red);
	}
	
	void ShowWinLoseText(string text, Color color) {
		winLoseText.text = text;
		winLoseText.color = color;
	}

	public void HideWinLoseText()
	{
		winLoseText.text = string.Empty;
	}
	
	public void ChangeDisplayText() {
		amountButton.SetNumber(amount);
	}
	
	public void PlayButtonSound()
	{
		SoundEffectPlayer.Instance.PlaySoundByName(soundButton);
	}

	public void PlayCorrectSound()
	{
		SoundEffectPlayer.Instance.PlaySoundByName(soundCorrect);
	}

	public void PlayWrongSound()
	{
		SoundEffectPlayer.Instance.PlaySoundByName(soundWrong);
	}
}
