/// <summary>
/// The UI language. English is the default value; SettingsManager stores Thai as "TH" and
/// anything else as "EN".
/// </summary>
public enum LanguageOption
{
    English,
    Thai,
    Japanese
}
