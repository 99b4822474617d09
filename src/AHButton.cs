/*
 * Lets one player drag a horizontal slider by its button sprite or by the character head, using
 * mouse or touch depending on AHLogic's input mode. While a grab is held, the pointer's world x is
 * clamped to -2.3..2.3 and passed to AHLogic.MoveSliderButton, which moves both the button and the
 * player's head. The button turns grey and ignores input whenever AHLogic disallows sliding or
 * input is disabled. A glow shows while the button is held.
 */
using UnityEngine;
using InControl;

public class AHButton : MonoBehaviour {

	public const float minX = -2.3f;
	public const float maxX = 2.3f;

	private enum ButtonState {
		Free, Hold
	}
	private enum TouchTarget {
		None, Button, Head
	}
	private ButtonState state = ButtonState.Free;

	private SpriteRenderer buttonSprite;
	public AHCharacterHead characterHead;
	TouchTarget touchTarget = TouchTarget.None;
	public AHPlayer player;
	public SpriteRenderer holdGlow;

	int fingerID;

	// Use this for initialization
	void Start() {
		buttonSprite = GetComponent<SpriteRenderer>();
	}

	public void MoveButton(float x) {
		Vector3 pos = transform.position;
		transform.position = new Vector3(x, pos.y, pos.z);
	}

	// Update is called once per frame
	void Update() {

		// The early return leaves state and glow unchanged, so a grab that is in progress resumes
		// once sliding is allowed again.
		if (!AHLogic.Instance.CanSlideButton() || InputUtility.disabledInput) {
			buttonSprite.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 1);
			return;
		}
		else {
			buttonSprite.color = Color.white;
		}

		InputMode inputMode = AHLogic.Instance.GetInputMode();

		if (inputMode == InputMode.Mouse) {
			//PC MODE
			if (Input.GetMouseButtonDown(0)) {
				if (InputUtility.IsScreenPositionInSprite(Input.mousePosition, buttonSprite)) {
					state = ButtonState.Hold;
					touchTarget = TouchTarget.Button;
				}
				// This check runs after the button check, so a press over both sprites targets the
				// head.
				if (InputUtility.IsScreenPositionInSprite(Input.mousePosition, characterHead.headSprite)) {
					state = ButtonState.Hold;
					touchTarget = TouchTarget.Head;
				}
			}
			else if (Input.GetMouseButton(0)) {

				if (state == ButtonState.Hold) {
					Vector3 pt = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					var newX = pt.x;
					float currentX = 0;
					if (touchTarget == TouchTarget.Button) {
						currentX = transform.position.x;
					}
					else if (touchTarget == TouchTarget.Head) {
						currentX = characterHead.transform.position.x;
					}
					// Example: a pointer at x = 3 moves the slider to 2.3.
					if (pt.x < minX) {
						newX = minX;
					}
					if (pt.x > maxX) {
						newX = maxX;
					}

					AHLogic.Instance.MoveSliderButton(this, player, newX);
				}
			}
			else if (Input.GetMouseButtonUp(0)) {
				state = ButtonState.Free;
				touchTarget = TouchTarget.None;
			}
			else {
				state = ButtonState.Free;
				touchTarget = TouchTarget.None;
			}

		}
		else if (inputMode == InputMode.Touches) {

			// Touch mode tracks one finger. Only a touch that begins inside a sprite is captured,
			// and its fingerId is stored so other fingers cannot move this slider.
			if (state == ButtonState.Free) {
				int touchFingerId;
				if (InputUtility.IsTouchedBeganInSprite(buttonSprite, out touchFingerId)) {
					fingerID = touchFingerId;
					state = ButtonState.Hold;
					touchTarget = TouchTarget.Button;
				}
				if (InputUtility.IsTouchedBeganInSprite(characterHead.headSprite, out touchFingerId)) {
					fingerID = touchFingerId;
					state = ButtonState.Hold;
					touchTarget = TouchTarget.Head;
				}
			}
			else if (state == ButtonState.Hold) {
				var touch = InputUtility.GetTouchFromFingerID(fingerID);
				if (touch != null) {
					Vector3 pt = InputUtility.ConvertScreenToWorldPoint(new Vector3(touch.Value.position.x, touch.Value.position.y, 0));
					var newX = pt.x;
					float currentX = 0;
					if (touchTarget == TouchTarget.Button) {
						currentX = transform.position.x;
					}
					else if (touchTarget == TouchTarget.Head) {
						currentX = characterHead.transform.position.x;
					}
					if (pt.x < minX) {
						newX = minX;
					}
					if (pt.x > maxX) {
						newX = maxX;
					}

					AHLogic.Instance.MoveSliderButton(this, player, newX);
				}
				else {
					state = ButtonState.Free;
					touchTarget = TouchTarget.None;
				}
			}
			else {
				state = ButtonState.Free;
				touchTarget = TouchTarget.None;
			}
		}

		if (state == ButtonState.Hold) {
			holdGlow.enabled = true;
		}
		else {
			holdGlow.enabled = false;
		}
	}
}
