/*
 * Shows one game icon on a sprite at a given sorting depth, position and scale, remembering its
 * GameInfo, and can overlay a like badge or a coming-soon badge one sorting order above the icon.
 */
using UnityEngine;

public partial class GSGameBanner : MonoBehaviour
{
    public SpriteRenderer sprite;
    public Animation anim;
    public SpriteRenderer facebookLike;
    public Animation facebookLikeAnim;
    public SpriteRenderer comingSoon;
    [HideInInspector]
    public GameInfo gameInfo;

    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void ShowFacebookLike()
    {
        facebookLike.enabled = true;
        // The badge takes its order from the icon at the moment it is shown, so a later depth
        // change by SetBanner leaves it at the old order until it is shown again.
        facebookLike.sortingOrder = sprite.sortingOrder + 1;
        // Stopping first makes Play restart the animation from its start even while it is still
        // running.
        facebookLikeAnim.Stop();
        facebookLikeAnim.Play();
    }

    public void HideFacebookLike()
    {
        facebookLike.enabled = false;
    }

    public void ShowComingSoon()
    {
        comingSoon.enabled = true;
        comingSoon.sortingOrder = sprite.sortingOrder + 1;
    }

    public void HideComingSoon()
    {
        comingSoon.enabled = false;
    }

    public void SetRandomBanner(Sprite randomSprite, int depth, Vector3 pos, Vector3 scale)
    {
        // The local variable hides the field, so it is written back to this.gameInfo on the next
        // line.
        GameInfo gameInfo = GameInfo.GetRandomGameInfo(randomSprite);
        this.gameInfo = gameInfo;
        sprite.sprite = gameInfo.gameIcon;
        sprite.sortingOrder = depth;
        transform.position = pos;
        transform.localScale = scale;
    }

    public void SetBanner(GameInfo gameInfo, int depth, Vector3 pos, Vector3 scale)
    {
        this.gameInfo = gameInfo;
        sprite.sprite = gameInfo.gameIcon;
        sprite.sortingOrder = depth;
        transform.position = pos;
        transform.localScale = scale;
    }
}
