/// <summary>
/// The balloon game's state: Ready holds the game before "Go" (blowing does nothing), Playing
/// while the players pump, Ended once a balloon bursts or the game is stopped.
/// </summary>
public enum BIULogicState
{
	Ready,
	Playing,
	Ended
}
