/*
 * Caches every TextMesh among its children in Awake and writes the same decimal number into all of
 * them on SetNumber, so SetNumber must not run before Awake.
 */
using UnityEngine;

public class ScoreNumber : MonoBehaviour
{
    TextMesh[] texts;

    void Awake()
    {
        texts = GetComponentsInChildren<TextMesh>();
    }

	public void SetNumber(int number)
    {
        foreach (TextMesh tx in texts)
            tx.text = number.ToString();
    }
}
