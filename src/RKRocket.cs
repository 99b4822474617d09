/*
 * Builds a three-part rocket from indices into the tops, middles and bottoms sprite arrays and
 * compares two rockets by those indices. RKPlayer sets the shooting rocket with Randomize and the
 * template with Match, RandomizeSimilar or RandomizeAvoid, then judges answers with CompareRocket
 * and IsSimilar. Shoot pushes the rocket forward with physics. A collision between two flying
 * rockets deflects both, and a trigger contact before deflection hides the rocket and calls Hitted
 * on whoToDamage.
 */
using UnityEngine;

public class RKRocket : MonoBehaviour 
{
	public Sprite[] tops;
	public Sprite[] middles;
	public Sprite[] bottoms;
	
	public int topNum;
	public int middleNum;
	public int bottomNum;
	
	public SpriteRenderer topPart;
	public SpriteRenderer middlePart;
	public SpriteRenderer bottomPart;
	
	public Animation bounceAnimation;
	
	[Space(16)]
	public RKRocket anotherDebug;
	[Space(16)]
	public RKPlayer whoToDamage;
	
	float shootForce = 800f;
	float spinForce = 70f;
	
	public FXAnimation whichEffect;
	public FXAnimation whichEffectBeam;
	public FXAnimation deflectEffect;
	
	CircleCollider2D cc2d;
	
	Color silhouette = new Color(0, 0, 0, 0.8f);
	
	/// <summary>
	/// Starts true so trigger contacts are ignored until the first Shoot.
	/// </summary>
	bool deflected = true;
	
	public void Start()
	{
		cc2d = GetComponent<CircleCollider2D>();
	}
	
	[ContextMenu("Randomize")]
	public void Randomize()
	{	
		// Range with integer bounds excludes the upper one, so each index is 0 to 4 and each
		// sprite array needs at least five entries.
		topNum = UnityEngine.Random.Range(0, 5);
		middleNum = UnityEngine.Random.Range(0, 5);
		bottomNum = UnityEngine.Random.Range(0, 5);
		UpdatePart();
	}
	
	[ContextMenu("RandomizeAvoid")]
	public void RandomizeAvoidDB()
	{
		RandomizeAvoid(anotherDebug);
	}
	
	/// <summary>
	/// Every part differs from the other rocket, so the result is neither a match nor similar.
	/// </summary>
	public void RandomizeAvoid(RKRocket anotherRocket)
	{
		topNum = RandFiveNotSame(anotherRocket.topNum);
		middleNum = RandFiveNotSame(anotherRocket.middleNum);
		bottomNum = RandFiveNotSame(anotherRocket.bottomNum);
		UpdatePart();
	}
	
	[ContextMenu("Match")]
	public void MatchDB()
	{
		Match(anotherDebug);
	}
	
	public void Match(RKRocket anotherRocket)
	{
		// An inspector-assigned anotherDebug replaces the argument here and in RandomizeSimilar.
		if(anotherDebug != null) anotherRocket = anotherDebug;
		topNum = anotherRocket.topNum;
		middleNum = anotherRocket.middleNum;
		bottomNum = anotherRocket.bottomNum;
		UpdatePart();
	}
	
	[ContextMenu("RandomizeSimilar")]
	public void RandomizeSimilarDB()
	{
		RandomizeSimilar(anotherDebug);
	}
	
	public void RandomizeSimilar(RKRocket anotherRocket)
	{
		if(anotherDebug != null) anotherRocket = anotherDebug;
		// Keeps the middle and one end and changes the other end, so the result passes IsSimilar
		// but never CompareRocket.
		if(UnityEngine.Random.value > 0.5f)
		{
			topNum = anotherRocket.topNum;
			middleNum = anotherRocket.middleNum;
			bottomNum = RandFiveNotSame(anotherRocket.bottomNum);
		}
		else
		{
			topNum = RandFiveNotSame(anotherRocket.topNum);
			middleNum = anotherRocket.middleNum;
			bottomNum = anotherRocket.bottomNum;
		}
		UpdatePart();
	}
	
	void UpdatePart()
	{
		topPart.sprite = tops[topNum];
		middlePart.sprite = middles[middleNum];
		bottomPart.sprite = bottoms[bottomNum];
	}
	
	int RandFiveNotSame(int input)
	{
		// randResult is 1 to 4, so for inputs 0 to 4 the result never equals input; for input 3
		// and randResult 4, (3+4)%5 gives 2.
		int randResult = UnityEngine.Random.Range(1, 5);
		return (input+randResult)%5;
	}
	
	[ContextMenu("MakeSilhouette")]
	public void MakeSilhouette()
	{
		topPart.color = silhouette;
		middlePart.color = silhouette;
		bottomPart.color = silhouette;
	}
	
	[ContextMenu("MakeColor")]
	public void MakeColor()
	{
		topPart.color = Color.white;
		middlePart.color = Color.white;
		bottomPart.color = Color.white;
	}
	
	#region logicMethods
	public bool CompareRocket(RKRocket anotherRocket)
	{
		if(topNum == anotherRocket.topNum
		&& middleNum == anotherRocket.middleNum
		&& bottomNum == anotherRocket.bottomNum)
		{	
			return true;	
		}
		return false;
	}
	
	public bool IsSimilar(RKRocket anotherRocket)
	{
		// Also true for an identical pair, so callers test CompareRocket first.
		if(middleNum == anotherRocket.middleNum)
		{
			if(topNum == anotherRocket.topNum
			|| bottomNum == anotherRocket.bottomNum)
			{	
				return true;	
			}
		}
		return false;
	}
	#endregion
	
	public void Bounce()
	{
		bounceAnimation.Play();
	}
	
	[ContextMenu("Shoot")]
	public void Shoot()
	{
		deflected = false;
		cc2d.enabled = true;
		whichEffectBeam.Play();
		GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * shootForce);
	}
	
	[ContextMenu("Deflect")]
	public void Deflect()
	{
		// Disabling the collider first makes the partner's OnCollisionEnter2D return early, so the
		// pair is deflected only once.
		cc2d.enabled = false;
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		rb.velocity = Vector2.zero;
		// Velocity is cleared before the push, so the new direction, roughly (1, -1) in local
		// space scaled by shootForce, does not mix with the old flight.
		rb.AddRelativeForce(new Vector2(UnityEngine.Random.Range(0.9f, 1.1f), UnityEngine.Random.Range(-0.9f, -1.1f)) * shootForce);
		rb.AddTorque(spinForce);
	}
	
	/// <summary>
	/// Clears motion and rotation left from a previous shot before the rocket is reused.
	/// </summary>
	public void RemoveSpeed()
	{
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		rb.velocity = Vector2.zero;
		rb.angularVelocity = 0.0f;
		transform.localRotation = Quaternion.identity;
	}

	public void Hide()
	{
		cc2d.enabled = false;
		gameObject.SetActive(false);
	}

	public void Show() 
	{
		gameObject.SetActive(true);
	}
	
	void OnCollisionEnter2D(Collision2D coll) 
	{
		// The other rocket's callback may have deflected both already.
		if(!cc2d.enabled) return;
		Deflect();
		coll.gameObject.GetComponent<RKRocket>().Deflect();
		deflectEffect.Play(coll.contacts[0].point, false);
		SoundEffectPlayer.Instance.PlaySwipeBomb1(); SoundEffectPlayer.Instance.PlayOrchestralHit();
	}
	
	void OnTriggerEnter2D(Collider2D coll)
	{
		if(deflected) return;
		SoundEffectPlayer.Instance.PlayBomb();
		CameraControl.Instance.FlashOnce(0.8f);
		CameraControl.Instance.Shake(0.2f, 0.5f);
		Hide();
		whichEffect.Play();
		whoToDamage.Hitted();
	}
}
