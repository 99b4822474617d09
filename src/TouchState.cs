/// <summary>
/// One touch's state as InputUtility reports it. InputUtility returns only Begin, Hold, Release
/// and Disabled; the other names the callers compare with are the same states: Press, Start,
/// Began and DOWN a touch that began, HOLD a held one. Begin is the default value, which
/// TouchInfo keeps for a touch that began.
/// </summary>
public enum TouchState
{
    Begin = 0,
    Press = Begin,
    Start = Begin,
    Began = Begin,
    DOWN = Begin,
    Hold,
    HOLD = Hold,
    Release,
    Disabled
}
