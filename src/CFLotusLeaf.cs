/*
 * Each lotus leaf owns frogs as Respawn-tagged children of its leaf sprite. Spawn scatters them in
 * a ring around the leaf center. MoveFrogsToPlayer turns each frog toward a target and then eases
 * it there until the eat zone destroys it. The frog count used by CFLogic is simply the number of
 * tagged direct children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CFLotusLeaf : MonoBehaviour {

	public SpriteRenderer leaf;
	
	public SpriteRenderer frogPrefab;
	
	public int maxFrog;
	
	public float minRadiusPercent;
	public float maxRadiusPercent;
	
	public float shiftPercent;
	
	public Animation leafAnim;
	public float offsetAnim;
	
	float speedFrogFlying = 8;
	
	float turnRate = 5.23598775f;
	
	void Start () {
		leafAnim.Play("LeafSpin");
		leafAnim["LeafSpin"].time = offsetAnim;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Spawn(int amount)
	{
		float beginOrigin = Random.Range(0, 360);

		// This is integer division, so 7 frogs are spaced 51 degrees apart rather than about 51.4.
		float anglePerFrog = 360 / amount;
		
		
		// The radii are percentages of the leaf sprite's width scaled by the local x scale; for
		// instance, a width of 2 with a 30 percent minimum gives a minimum radius of 0.6.
		float leafSize = (leaf.sprite.bounds.size.x * leaf.transform.localScale.x);
		
		float minRadius = (leafSize*minRadiusPercent)/100.0f;
		float maxRadius = (leafSize*maxRadiusPercent)/100.0f;
		
		for (int i = 0; i < amount; i++) {
			float degree = beginOrigin + anglePerFrog*i;
			
			// The first frog stays on the random starting angle, and later ones are jittered by up
			// to shiftPercent degrees.
			if(i > 0) {
				degree += Random.Range (-shiftPercent, shiftPercent);
			}
			
			float radian = Mathf.Deg2Rad * degree;
			
			float radius = Random.Range (minRadius, maxRadius);
			
			Vector3 position = Vector3.zero;
			position.x = Mathf.Cos(radian) * radius;
			position.y = Mathf.Sin (radian) * radius;
			position.z = 0;

			SpriteRenderer frog = Instantiate(frogPrefab, Vector3.zero, Quaternion.identity) as SpriteRenderer;
			// Rotating before parenting gives a random facing; the resulting position change is
			// discarded when localPosition is set below.
			frog.transform.RotateAround(position, Vector3.forward, Random.Range (0, 360));
			frog.name = "Frog"+i;
			frog.transform.parent = leaf.transform;
			frog.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Standard quadratic ease-in: b + c * (t/d)^2, so halfway through the time gives a quarter of
	/// the change.
	/// </summary>
	float EaseInQuad(float t, float b, float c, float d)
	{
		t/=d;
		return c*t*t + b;
	}
	
	/// <summary>
	/// The turn slerps toward facing the target over about 0.25 s, since the fraction grows by 4
	/// per second. The move then covers about 0.5 s with an ease-in. The move loop has no time
	/// limit: Vector3.Lerp clamps, so the frog rests on the target until it is destroyed, and
	/// Unity's null check on the destroyed transform ends the loop.
	/// </summary>
	IEnumerator RotateThenMoveFrog(Transform frog, Vector3 target){
		Vector3 startPos = frog.position;
		Quaternion startRot = frog.rotation;
		
		Vector3 targetDirection = new Vector3(target.x, target.y, 0) - new Vector3(frog.position.x, frog.position.y, 0);
		float targetAngle = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg;
		
		Quaternion targetRot = Quaternion.AngleAxis(targetAngle-90,Vector3.forward);
		
		float turnStep = turnRate * Time.deltaTime;
		
		float dt = 0;
		while(true){
			dt += Time.deltaTime * 4;
			frog.rotation = Quaternion.Slerp(startRot,targetRot, dt);
			
			if (dt > 1) break;
			
			yield return null;
		}
		
		dt = 0;
		while(true)
		{
			if (frog == null) break;

			dt += Time.deltaTime*2;
			float res = EaseInQuad(dt, 0, 1, 1);
			frog.position = Vector3.Lerp(startPos, target, res);
			
			yield return null;
		}
	}
	
	IEnumerator MovingFrogs (Vector2 pos) {
		List <Transform> frogs = GetChildFrogs();
		
		foreach (Transform t in frogs) {
			StartCoroutine(RotateThenMoveFrog(t, pos));
		}
		
		
		while(true) {
			frogs = GetChildFrogs();
			if (frogs.Count == 0) break;
			yield return null;
		}
		
	}
	
	public void MoveFrogsToPlayer(CFPlayer player) {
		StartCoroutine(MovingFrogs(player.eatZone.transform.position));
	}

	public int GetCurrentFrogs() {
		return GetChildFrogs().Count;
	}
	
	public void RemoveFrog(GameObject frog) {
		Destroy(frog);
	}
	
	public void ClearFrog() {
		List <Transform> children = GetChildFrogs();
		foreach (Transform child in children) {
			Destroy(child.gameObject);
		}
	}
	
	/// <summary>
	/// Only direct children carrying the Respawn tag are counted, so other children of the leaf
	/// sprite are ignored.
	/// </summary>
	List <Transform> GetChildFrogs() {
		List <Transform> result = new List<Transform>();
		
		foreach (Transform child in leaf.transform) {
			if (child.CompareTag("Respawn")) {
				result.Add(child);
			}
		}
		return result;
	}

}
