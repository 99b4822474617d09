using UnityEngine;

public class GSGameBanner : GSBanner {

    public SpriteRenderer facebookLike;
    public SpriteRenderer commingSoon;

	/// <summary>
	/// Builds the random-game banner from a fresh GameInfo that is always available and named after
	/// the sprite.
	/// </summary>
	public void SetRandomBanner(Sprite randomSprite, int sortOrder, Vector3 pos, Vector3 scale)
    {
        _gameInfo = new GameInfo();
        _gameInfo.isRandomBanner = true;
        _gameInfo.isAvailable = true;
        _gameInfo.systemGameName = randomSprite.name;

        sprite.sprite = randomSprite;
        sprite.sortingOrder = sortOrder;

        transform.position = pos;
        transform.localScale = scale;
    }

    public void SetBanner(GameInfo gameInfo, int sortOrder, Vector3 pos, Vector3 scale)
    {
        _gameInfo = gameInfo;

        // This changes the shared GameInfo object, so the bonus can build up across visits; the
        // result is clamped to 0 to 100.
        if (Random.value < _gameInfo.randomDiamondChance) gameInfo.chance += 5;
        if (gameInfo.chance < 0) gameInfo.chance = 0;
        if (gameInfo.chance > 100) gameInfo.chance = 100;

        if (!gameInfo.isAvailable)
        {
            // Unavailable banners are greyed once here, and colour updates later skip them.
            StyleUtility.SetGrayScale(sprite);
        }
        
        GetComponent<Animation>().Play();

        sprite.sprite = gameInfo.sprite;
        sprite.sortingOrder = sortOrder;

        transform.position = pos;
        transform.localScale = scale;
    }

    public void ShowFacebookLike()
    {
        facebookLike.color = new Color(facebookLike.color.r, facebookLike.color.g, facebookLike.color.b, 1.0f);
    }

    public void HideFacebookLike()
    {
        facebookLike.color = new Color(facebookLike.color.r, facebookLike.color.g, facebookLike.color.b, 0.0f);
    }

    public void ShowComingSoon()
    {
        commingSoon.color = new Color(commingSoon.color.r, commingSoon.color.g, commingSoon.color.b, 1.0f);
    }

    public void HideComingSoon()
    {
        commingSoon.color = new Color(commingSoon.color.r, commingSoon.color.g, commingSoon.color.b, 0.0f);
    }
}
