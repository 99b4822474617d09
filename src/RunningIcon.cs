/*
 * Holds the sprite, animation and center anchor that MatchResultScreen moves for each played game.
 */
using UnityEngine;

public class RunningIcon : MonoBehaviour 
{
    public Animation anim;
    public SpriteRenderer sr;

    public UIAnchor centerAnchor;


    void Start()
    {
        
    }


    void Update()
    {
        
    }

    public void Shrink()
    {
        anim.Play("ShrinkIcon");
    }


    
}
