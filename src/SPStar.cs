/*
 * Controls the star's Animator. Shrink and GrowAndSpin set normal speed and cross-fade over 0.1
 * into their named state, while Stop freezes the Animator by setting its speed to 0.
 */
using UnityEngine;

public class SPStar : MonoBehaviour
{
    public SpriteRenderer Star;
    public Sprite Aura;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void Shrink()
    {
        Animator ani = GetComponent<Animator>();
        ani.speed = 1;
        ani.CrossFade("GrowThenShrink", 0.1f);
    }
    public void GrowAndSpin()
    {
        Animator ani = GetComponent<Animator>();
        ani.speed = 1;
        ani.CrossFade("GrowThenSpin", 0.1f);
        
    }
    public void Stop()
    {
        Animator ani = GetComponent<Animator>();
        ani.speed = 0;
    }
}
