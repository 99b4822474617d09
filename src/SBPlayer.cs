/*
 * Tracks one player's requested amounts for three stacks and how many have been added to each. The
 * Stack methods count only while the state is Normal; EnableButton and DisableButton switch
 * between Normal and Wait and show or hide the three touch buttons, which stay hidden for an AI
 * player. A round is won when every count matches its request exactly and lost as soon as any
 * count exceeds its request.
 */
using UnityEngine;

public class SBPlayer : MonoBehaviour
{
	public int reqLeft;
	public int reqCenter;
	public int reqRight;
	
	public int leftAmount;
	public int centerAmount;
	public int rightAmount;
	
	public SBPlayerState state;
	
	public Animation crossLeft;
	public Animation crossCenter;
	public Animation crossRight;

	public GameObject burgerLeft;
	public GameObject burgerCenter;
	public GameObject burgerRight;
	
	public GameObject currentCustomer;
	public SpriteRenderer currentCustomerSprite;
	
	public SendMessageWhenPressed touchLeft;
	public SendMessageWhenPressed touchCenter;
	public SendMessageWhenPressed touchRight;
	
	public bool isAI;
	
	void Start ()
	{
		crossLeft.gameObject.SetActive(false);
		crossCenter.gameObject.SetActive(false);
		crossRight.gameObject.SetActive(false);
	}

	void Update ()
	{
		
	}
	
	public void StackLeft ()
	{
		if (state == SBPlayerState.Normal)
		{
			leftAmount++;
		}
	}
	
	public void StackCenter ()
	{
		if (state == SBPlayerState.Normal)
		{
			centerAmount++;
		}
	}
	
	public void StackRight ()
	{
		if (state == SBPlayerState.Normal)
		{
			rightAmount++;
		}
	}
	
	public void DisableButton ()
	{
		state = SBPlayerState.Wait;
		touchLeft.DisableButton();
		touchCenter.DisableButton();
		touchRight.DisableButton();
		touchLeft.renderer.enabled = false;
		touchCenter.renderer.enabled = false;
		touchRight.renderer.enabled = false;
	}
	
	public void EnableButton ()
	{
		state = SBPlayerState.Normal;
		
		if (!isAI)
		{
			touchLeft.renderer.enabled = true;
			touchCenter.renderer.enabled = true;
			touchRight.renderer.enabled = true;
			
			touchLeft.EnableButton();
			touchCenter.EnableButton();
			touchRight.EnableButton();
		}
	}
	
	public bool IsPlayable ()
	{
		// Needs both this player's Normal state and the global SBLogic Playing state.
		if (state == SBPlayerState.Normal && SBLogic.Instance.state == SBLogicState.Playing)
		{
			return true;
		}
		
		return false;
	}
	
	public void ResetRound (int minAmount, int maxAmount)
	{
		// Random.Range with int arguments excludes the maximum, so min 1 and max 4 give requests
		// from 1 to 3.
		reqLeft = Random.Range(minAmount, maxAmount);
		reqCenter = Random.Range(minAmount, maxAmount);
		reqRight = Random.Range(minAmount, maxAmount);
		
		leftAmount = 0;
		centerAmount = 0;
		rightAmount = 0;
	}
	
	/// <summary>
	/// While all counts are still at or below their requests, neither lose nor win is true.
	/// </summary>
	public bool IsPlayerLose ()
	{
		return leftAmount > reqLeft || centerAmount > reqCenter || rightAmount > reqRight;
	}
	
	public bool IsPlayerWin ()
	{
		return leftAmount == reqLeft && centerAmount == reqCenter && rightAmount == reqRight;
	}
}
