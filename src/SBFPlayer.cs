/*
 * Holds one player's side of the bomb duel: the character, the score pack and two flower pots.
 * SBFLogic calls BombPlayer and the flower grow and shrink methods with the current round or round
 * ratio, and these scale the effect speed, the camera shake and the animation timing. Explosion
 * effects and flower chimes depend on whether this object is the logic's upper or lower player.
 */
using UnityEngine;
using System.Collections;

public class SBFPlayer : MonoBehaviour
{
	public FXAnimation exclaim;
	
	public Animator starEffectAnimator;
	
	public SBFCharacter character;
	public SBFScorePack scorePack;
	
	public Animation flowerPotLarge;
	public Animation flowerPotSmall;
	
	public FXAnimation flowerGrowAnim;
	
	/// <summary>
	/// Indexed by round 0–8; the star animation speeds up from 1× to 2.6×.
	/// </summary>
	float[] animSpeeds =
	{
		1, 1.2f, 1.4f, 1.6f, 1.8f, 2, 2.2f, 2.4f, 2.6f
	};
	
	/// <summary>
	/// Indexed by round; the shake gets shorter as rounds progress, from 0.5 s at round 0 down to
	/// 0.1 s at round 8.
	/// </summary>
	float[] shakeDurations = 
	{
		0.5f, 0.45f, 0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f, 0.1f
	};
	
	// Use this for initialization
	void Start ()
	{
		StandBy();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void StandBy ()
	{
		character.SetStandBy();
		PlayFlowerSwing();
	}

	public void SetCharacterX (float x)
	{
		Vector3 pos = character.transform.position;
		character.transform.position = new Vector3(x, pos.y, pos.z);
	}
	
	public void BombPlayer (int round)
	{
		// The player is identified by comparing itself with the logic's instances; for the upper
		// player the explosions are played with two extra true arguments.
		if (this == SBFLogic.Instance.playerBelow)
		{
			Vector2 pivot = character.transform.position;
			// Each of the three explosions lands at a random point within one unit of the
			// character.
			Vector2 pos1 = pivot + Random.insideUnitCircle * 1;
			Vector2 pos2 = pivot + Random.insideUnitCircle * 1;
			Vector2 pos3 = pivot + Random.insideUnitCircle * 1;

			SBFLogic.Instance.explode1.Play(pos1);
			SBFLogic.Instance.explode2.Play(pos2);
			SBFLogic.Instance.explode3.Play(pos3);
		}
		else if (this == SBFLogic.Instance.playerAbove)
		{
			Vector2 pivot = character.transform.position;
			Vector2 pos1 = pivot + Random.insideUnitCircle * 1;
			Vector2 pos2 = pivot + Random.insideUnitCircle * 1;
			Vector2 pos3 = pivot + Random.insideUnitCircle * 1;
			
			SBFLogic.Instance.explode1.Play(pos1, true, true);
			SBFLogic.Instance.explode2.Play(pos2, true, true);
			SBFLogic.Instance.explode3.Play(pos3, true, true);
		}

		SoundEffectPlayer.Instance.PlayBomb(555);
		CameraControl.Instance.Shake(shakeDurations[round], 0.2f);
	}
	
	public void StarPlayer (int round)
	{
		starEffectAnimator.SetTrigger("Star");
		starEffectAnimator.speed = animSpeeds[round];
		
		SoundEffectPlayer.Instance.PlayCollect(555);
	}
	
	public void PlayFlowerSwing ()
	{
		flowerPotLarge.Play("FlowerSwing");
		
		// Starting the small pot at 80% of its clip keeps the two pots swinging out of step.
		flowerPotSmall["FlowerSwing"].time = flowerPotSmall["FlowerSwing"].length * 0.8f;
		flowerPotSmall.Play("FlowerSwing");
	}
	
	public void PlayFlowerGrow (float delay, float speed)
	{
		StartCoroutine(CoroutinePlayFlower("FlowerGrow", delay, speed));
	}

	public void PlayFlowerShrink (float delay, float speed)
	{
		StartCoroutine(CoroutinePlayFlower("FlowerShrink", delay, speed));
	}
	
	IEnumerator CoroutinePlayFlower (string animationName, float delay, float speed)
	{
		yield return new WaitForSeconds(delay);
		
		// The speed is applied to both pots' clips before they are played, so both animations run
		// at the same rate.
		flowerPotLarge.animation[animationName].speed = speed;
		flowerPotSmall.animation[animationName].speed = speed;

		flowerPotLarge.Play(animationName);
		flowerPotSmall.Play(animationName);
		
		// Only a grow plays the flower effect and a chime, and which chime plays depends on
		// whether this is the upper or lower player.
		if (animationName == "FlowerGrow")
		{
			flowerGrowAnim.Play();
			
			if (this == SBFLogic.Instance.playerAbove)
			{
				SoundEffectPlayer.Instance.PlayFlowerChime1(555);
			}
			else if (this == SBFLogic.Instance.playerBelow)
			{
				SoundEffectPlayer.Instance.PlayFlowerChime2(555);
			}
		}
	}
}
