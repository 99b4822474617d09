/// <summary>
/// Which input a game reads. The unset value (the field's default) is spelled NOINPUT in
/// AHLogic and Default in SBFLogic; both read it as Touches.
/// </summary>
public enum InputMode
{
    NOINPUT = 0,
    Default = NOINPUT,
    Touches,
    Mouse
}
