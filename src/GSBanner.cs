/*
 * Base banner component holding a sprite, an animation and a read-only GameInfo kept in a
 * protected field.
 */
using UnityEngine;

public class GSBanner : MonoBehaviour
{
    public SpriteRenderer sprite;
    public Animation anim;

    protected GameInfo _gameInfo;
    public GameInfo gameInfo
    {
        get
        {
            return _gameInfo;
        }
    }
}
