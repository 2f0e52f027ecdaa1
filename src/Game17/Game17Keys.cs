namespace Game17
{
    /// <summary>
    /// Texts of the slot list; KEY_GAME17_OPEN_ROOM_TIPS takes the win rate as {0} in {1}.
    /// </summary>
    public enum LocalizationKey
    {
        KEY_GAME17_DOWNLOAD_PROMPT_CONTENT,
        KEY_GAME17_DOWNLOAD_PROMPT_CONTENT_5DRAGON,
        KEY_GAME17_OPEN_ROOM_TIPS,
    }

    public enum LocalizationKeyGame18
    {
        KEY_GAME18_DOWNLOAD_PROMPT_CONTENT,
    }

    public enum LocalizationKeyGame19
    {
        KEY_GAME19_DOWNLOAD_PROMPT_CONTENT,
    }

    public enum LocalizationKeyGame20
    {
        KEY_GAME20_DOWNLOAD_PROMPT_CONTENT,
    }

    /// <summary>
    /// Sounds of the slot list; LocManager gives each member's clip name.
    /// </summary>
    public enum BindingSoundKey
    {
        FIVEDRAGON_BG_LOBBY,
        FIVEDRAGON_CLICK,
    }
}
