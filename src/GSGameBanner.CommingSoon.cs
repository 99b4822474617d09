/*
 * Adds to the partial GSGameBanner class a sprite for its "coming soon" overlay.
 */
using UnityEngine;

public partial class GSGameBanner {

    public SpriteRenderer commingSoon;
}
