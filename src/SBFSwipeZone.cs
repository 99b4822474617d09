using UnityEngine;
using System.Collections;

/// <summary>
/// The row of swipe slots between the players: puts each round's bomb under one slot, and sends it
/// to a player when that slot is swiped up (+1, the upper player) or down (-1, the lower player).
/// </summary>
public class SBFSwipeZone : SingletonMonobehaviour<SBFSwipeZone>
{
	public SBFSwipeSlot[] slots;
	
	public SBFBomb bomb;
	public SBFCover cover;
	
	/// <summary>
	/// The bombed player runs under the bomb's x in runDuration; the bomb lands on them after
	/// flyDuration, once the run is over.
	/// </summary>
	float runDuration = 0.25f;
	float flyDuration = 0.5f;
	
	float rotationSpeed = 720;
	
	SBFSwipeSlot itemSlot;
	
	bool isItemOut;
	
	/// <summary>
	/// The bomb takes a random slot; every slot drops its earlier holds before the covers open.
	/// </summary>
	public void GenerateItem ()
	{
		itemSlot = slots[Random.Range(0, slots.Length)];
		
		foreach (SBFSwipeSlot slot in slots)
		{
			slot.ResetState();
		}
		
		bomb.transform.position = itemSlot.GetSpawnPosition();
		bomb.rotationTarget.localRotation = Quaternion.identity;
		bomb.PlayGrow();
		
		cover.PlayOpenCover();
		
		isItemOut = true;
	}
	
	public bool IsSwipeAble ()
	{
		return SBFLogic.Instance.IsInPlay() && isItemOut;
	}
	
	public SBFSwipeSlot GetItemSlot ()
	{
		return itemSlot;
	}
	
	/// <summary>
	/// Any slot but the bomb's; needs at least two slots.
	/// </summary>
	public SBFSwipeSlot GetRandomNonCorrectSlot ()
	{
		int index = Random.Range(0, slots.Length - 1);
		
		// The bomb's slot, if drawn, stands for the last slot, so every other slot is equally likely.
		if (slots[index] == itemSlot)
		{
			index = slots.Length - 1;
		}
		
		return slots[index];
	}
	
	/// <summary>
	/// Only a swipe on the bomb's slot sends it, and only the first one of the round.
	/// </summary>
	public void SlotGetSwipeTo (SBFSwipeSlot slot, int direction)
	{
		if (!IsSwipeAble() || slot != itemSlot) return;
		
		isItemOut = false;
		
		StartCoroutine(CRSendItem(direction));
	}
	
	IEnumerator CRSendItem (int direction)
	{
		SBFPlayer player = direction == 1 ? SBFLogic.Instance.playerAbove : SBFLogic.Instance.playerBelow;
		
		Vector3 from = bomb.transform.position;
		Vector3 to = new Vector3(from.x, player.character.transform.position.y, from.z);
		
		SBFLogic.Instance.MovePlayerToGetBomb(direction, from.x, runDuration);
		
		float time = 0;
		
		while (time < flyDuration)
		{
			bomb.transform.position = Vector3.Lerp(from, to, time / flyDuration);
			bomb.rotationTarget.Rotate(new Vector3(0, 0, rotationSpeed * direction * Time.deltaTime));
			
			yield return null;
			time += Time.deltaTime;
		}
		
		bomb.transform.position = to;
		bomb.bombSprite.enabled = false;
		
		if (direction == 1)
		{
			SBFLogic.Instance.ItemToAbove();
		}
		else
		{
			SBFLogic.Instance.ItemToBelow();
		}
	}
	
	public void SetCoverBackToNormal ()
	{
		cover.ResetScale();
	}
}
