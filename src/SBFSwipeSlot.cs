/*
 * Detects vertical swipes that start on this slot's sprite, by mouse or by touch according to
 * SBFLogic's input mode, and reports them to SBFSwipeZone as +1 for up or −1 for down. A press
 * records its starting world y, and once y moves more than swipeThreshold away the swipe is
 * reported and the press is released. Input is ignored while the zone is not swipeable or input is
 * disabled, and ResetState clears all pending presses.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBFSwipeSlot : MonoBehaviour
{
	enum State
	{
		Free, Hold
	}
	
	SpriteRenderer sr;
	
	State state;
	
	float firstHeight;
	
	public float swipeThreshold = 0.5f;
	
	/// <summary>
	/// Per-finger hold state and starting height, keyed by Touch.fingerId.
	/// </summary>
	Dictionary<int, State> touchStates = new Dictionary<int, State>();
	Dictionary<int, float> touchFirstHeights = new Dictionary<int, float>();
	
	// Use this for initialization
	void Start ()
	{
		sr = GetComponent<SpriteRenderer>();
	}
	
	public Vector3 GetSpawnPosition ()
	{
		return transform.position;
	}
	
	public void ResetState ()
	{
		state = State.Free;
		firstHeight = 0;
		touchStates.Clear();
		touchFirstHeights.Clear();
	}
	
	void OnDrawGizmos ()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		
		float width = sr.bounds.size.x;
		Vector2 pivot = transform.position;
		
		// The gizmo box is the sprite's width and swipeThreshold tall, centred on the slot.
		Gizmos.DrawWireCube(pivot, new Vector3(width, swipeThreshold));
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!SBFSwipeZone.Instance.IsSwipeAble() || InputUtility.disabledInput) return;
		
		InputMode mode = SBFLogic.Instance.GetInputMode();
		
		if (mode == InputMode.Mouse)
		{
			if (Input.GetMouseButtonDown(0))
			{
				if (InputUtility.IsScreenPositionInSprite(Input.mousePosition, sr))
				{
					state = State.Hold;
					firstHeight = InputUtility.ConvertScreenToWorldPoint(Input.mousePosition).y;
				}
			}
			else if (Input.GetMouseButton(0))
			{
				if (state == State.Hold)
				{
					Vector3 pos = InputUtility.ConvertScreenToWorldPoint(Input.mousePosition);
					float deltaHeight = pos.y - firstHeight;
					
					if (deltaHeight < -swipeThreshold)
					{
						SBFSwipeZone.Instance.SlotGetSwipeTo(this, -1);
						state = State.Free;
					}
					else if (deltaHeight > swipeThreshold)
					{
						SBFSwipeZone.Instance.SlotGetSwipeTo(this, 1);
						state = State.Free;
					}
				}
			}
			else
			{
				state = State.Free;
			}
		}
		else if (mode == InputMode.Touches)
		{
			// Rebuilding the maps from the current touches drops fingers that have lifted, so a
			// new finger reusing an id starts fresh.
			Dictionary<int, State> newTouchStates = new Dictionary<int, State>();
			Dictionary<int, float> newFirstHeights = new Dictionary<int, float>();
			
			foreach (Touch touch in Input.touches)
			{
				if (touchStates.ContainsKey(touch.fingerId))
					newTouchStates.Add(touch.fingerId, touchStates[touch.fingerId]);
				
				if (touchFirstHeights.ContainsKey(touch.fingerId))
					newFirstHeights.Add(touch.fingerId, touchFirstHeights[touch.fingerId]);
			}
			
			touchStates = newTouchStates;
			touchFirstHeights = newFirstHeights;
			
			foreach (Touch touch in Input.touches)
			{
				Vector3 touchPosition = InputUtility.ConvertScreenToWorldPoint(touch.position);
				
				// Zeroing z lets the 2D sprite bounds test a point that comes from a camera
				// projection.
				touchPosition.z = 0;
				
				if (touch.phase == TouchPhase.Began && sr.bounds.Contains(touchPosition))
				{
					touchStates.Add(touch.fingerId, State.Hold);
					touchFirstHeights.Add(touch.fingerId, InputUtility.ConvertScreenToWorldPoint(touch.position).y);
				}
				else if (touchStates.ContainsKey(touch.fingerId) && touchStates[touch.fingerId] == State.Hold)
				{
					// With a threshold of 0.5 and a start at y 1.0, a touch now at y 0.4 gives a
					// delta of −0.6, which is reported as a downward swipe.
					float deltaHeight = touchPosition.y - touchFirstHeights[touch.fingerId];
					
					if (deltaHeight < -swipeThreshold)
					{
						SBFSwipeZone.Instance.SlotGetSwipeTo(this, -1);
						touchStates.Remove(touch.fingerId);
						touchFirstHeights.Remove(touch.fingerId);
						// Returning after a report limits the slot to one swipe per frame; any
						// remaining touches are handled next frame.
						return;
					}
					else if (deltaHeight > swipeThreshold)
					{
						SBFSwipeZone.Instance.SlotGetSwipeTo(this, 1);
						touchStates.Remove(touch.fingerId);
						touchFirstHeights.Remove(touch.fingerId);
						return;
					}
				}
			}
		}
	}
}
