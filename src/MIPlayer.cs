/*
 * Holds one side's button state and win/lose label; MILogic switches the state, and its press
 * handlers act only while it is Normal.
 */
using UnityEngine;

public class MIPlayer : MonoBehaviour
{
    public TextMesh winLoseText;
    /// <summary>
    /// Starts as Wait, so presses are refused until MILogic enables the button.
    /// </summary>
    public MIPlayerState state = MIPlayerState.Wait;

    void Start()
    {
        // Clears the label so no result shows before a round ends.
        HideWinLoseText();
    }

    void Update()
    {

    }

    public void DisableButton()
    {
        state = MIPlayerState.Wait;
    }

    public void EnableButton()
    {
        state = MIPlayerState.Normal;
    }

    public void HideWinLoseText()
    {
        winLoseText.text = string.Empty;
    }

    public void ShowWinText()
    {
        ShowWinLoseText("Win", Color.green);
    }

    public void ShowLoseText()
    {
        ShowWinLoseText("Lose", Color.red);
    }

    void ShowWinLoseText(string text, Color color)
    {
        winLoseText.text = text;
        winLoseText.color = color;
    }
}
