/// <summary>
/// A burger-stack player: taps count only in Normal; Wait while the buttons are off.
/// </summary>
public enum SBPlayerState
{
	Normal,
	Wait
}
