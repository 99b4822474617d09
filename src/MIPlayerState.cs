/// <summary>
/// A minion player: a press counts only in Normal; Wait while it is not that player's turn.
/// </summary>
public enum MIPlayerState
{
	Normal,
	Wait
}
