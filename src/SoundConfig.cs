/// <summary>
/// PlayerPrefs keys of the sound switches: 0 (or no value) plays, any other value mutes.
/// </summary>
public static class SoundConfig
{
    public const string BgmKey = "BgmKey";
    public const string SeKey = "SeKey";

    public enum Group
    {
        Common,
    }
}
