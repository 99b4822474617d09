/*
 * Turns each frog eaten into a score token laid out in rows of ten under this object.
 * EnqueueFrogScore only increments a counter. A coroutine started in Start drains that counter one
 * frog every 0.05 s, adding a token, playing the eat-recoil animation and one of four eat sounds
 * drawn from a shuffle bag.
 */
using UnityEngine;
using System.Collections;

public class CFScorePack : MonoBehaviour {
	int current;
	
	public CFPlayer player;
	
	public SpriteRenderer scorePrefab;
	
	int scorePerRow = 10;
	float gapCol = 0.2f;
	float gapRow = 0.2f;
	
	float delayEat = 0.05f;

	int inqueueFrog;
	
	ShuffleBag<int> soundBag = new ShuffleBag<int>();

	// Use this for initialization
	void Start () {
		current = 0;
		
		soundBag.Add(1, 1);
		soundBag.Add(2, 1);
		soundBag.Add(3, 1);
		soundBag.Add(4, 1);
		
		StartCoroutine(CRAddScore());
	}
	
	IEnumerator CRAddScore()
	{
		while(true)
		{
			if(inqueueFrog > 0)
			{
				AddScore(1);
				inqueueFrog--;
				
				player.character.PlayOnceEatRecoil();
				
				int sound = soundBag.Next();
				
				if(sound == 1)
				{
					SoundEffectPlayer.Instance.PlayFrogEaten1(555f);
				}
				else if(sound == 2)
				{
					SoundEffectPlayer.Instance.PlayFrogEaten2(555f);
				}
				else if(sound == 3)
				{
					SoundEffectPlayer.Instance.PlayFrogEaten3(555f);
				}
				else if(sound == 4)
				{
					SoundEffectPlayer.Instance.PlayFrogEaten4(555f);
				}
				
				yield return new WaitForSeconds(delayEat);
			}
			else
			{
				yield return null;
			}
		}
	}
	
	public void EnqueueFrogScore()
	{
		inqueueFrog++;
	}
	
	void AddScore (int amount) {
		for (int i = 0; i < amount; i++) {
			// Token positions come from the running count: the 23rd index gives row 2, column 3,
			// which is x 0.6 and y 0.4. Here x uses gapRow and y uses gapCol; both are 0.2.
			int row = current / scorePerRow;
			int col = current % scorePerRow;
			
			Vector3 pos = Vector3.zero;
			pos.x = col * gapRow;
			pos.y = row * gapCol;
			pos.z = 0;
			
			SpriteRenderer score = Instantiate(scorePrefab, Vector3.zero, Quaternion.identity) as SpriteRenderer;
			score.transform.parent = transform;
			score.transform.localPosition = pos;
			
			
			current++;
		}
	}
}
