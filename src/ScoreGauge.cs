/*
 * Holds a spacing constant and the sprites for scored and remaining marks, with a Setup that takes
 * an optional score limit defaulting to 0.
 */
using UnityEngine;

public class ScoreGauge : MonoBehaviour {

    const float spacings = 20;
    public Sprite scoreSprite;
    public Sprite remainSprite;


	public void Setup(int scoreLimit=0)
    {

    }
}
