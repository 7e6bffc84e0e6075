/// <summary>
/// PlayerPrefs keys of the settings.
/// </summary>
public static class Preferences
{
    public const string PREF_MUSIC_ON = "MusicOn";
    public const string PREF_SOUND_ON = "SoundOn";
}
