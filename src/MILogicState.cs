/// <summary>
/// The minion game state: Prepare summons the minions on the next update; Start while they
/// appear; Playing while they orbit and presses count; Animate while a press is resolved.
/// </summary>
public enum MILogicState
{
	Prepare,
	Start,
	Playing,
	Animate
}
