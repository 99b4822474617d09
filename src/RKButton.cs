/*
 * Disable dims the cap to fixed grey, darkens the base 40% toward black and disables
 * SendMessageWhenPressed. Enable restores white, the base colour saved in Awake, and input.
 */
using UnityEngine;

public class RKButton : MonoBehaviour {

    public SpriteRenderer capPart;
    public SpriteRenderer basePart;

    static readonly Color dimColor = new Color(0.4f, 0.4f, 0.4f, 1f);
    
    private SendMessageWhenPressed sm;
    private Color rememberBaseColor;

    public void Awake()
    {
        sm = GetComponent<SendMessageWhenPressed>();
        rememberBaseColor = basePart.color;
    }

    public void Disable()
    {
        capPart.color = dimColor;
        basePart.color = Color.Lerp(basePart.color, Color.black, 0.4f);

        sm.DisableButton();
    }

    public void Enable()
    {
        capPart.color = Color.white;
        basePart.color = rememberBaseColor;

        sm.EnableButton();
    }
}
