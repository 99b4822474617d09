/// <summary>
/// Global options. soundFXVolume is handed to SoundEffectPlayer as a forced volume, where any
/// value but 555 is used as it is, so it starts at full volume.
/// </summary>
public static class OptionVariables
{
    public static float soundFXVolume = 1f;
}
