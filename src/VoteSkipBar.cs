/*
 * Holds three vote-skip sprites that are assigned in the inspector.
 */
using UnityEngine;

public class VoteSkipBar : MonoBehaviour {
  public Sprite voteSkipSprite;
  public Sprite voteSkipPressedSprite;
  public Sprite voteSkippedSprite;


}
