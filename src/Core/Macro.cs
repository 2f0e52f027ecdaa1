/// <summary>
/// Keys of the values kept in PlayerPrefs.
/// </summary>
public static class Macro
{
    public const string USER_NAME = "USER_NAME";
    public const string USER_PSD = "USER_PSD";
    public const string PREFS_KEY_LOGO_URL = "PREFS_KEY_LOGO_URL";
    public const string PREFS_KEY_IS_ROBOT_CLOSED = "PREFS_KEY_IS_ROBOT_CLOSED";
    public const int SERVER_IS_ROBOT_CLOSED = 1;
    public const int DEFAULT_IS_ROBOT_CLOSED = 0;
}
