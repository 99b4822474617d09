/// <summary>
/// The burger-stack round state: Start sets up a round on the next update and moves to Playing;
/// Prepare holds the game before "Go" and after the last burger.
/// </summary>
public enum SBLogicState
{
	Start,
	Playing,
	Prepare
}
