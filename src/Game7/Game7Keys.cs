namespace Game7
{
    /// <summary>
    /// Texts of the number game, looked up with LocManager.GetText.
    /// </summary>
    public enum TextKey
    {
        KEY_GAME7_BOX_TITLE_LEAVE,
        KEY_GAME7_BOX_CONTENT_LEAVE,
        KEY_GAME7_LOBBY_TABLE_TITLE_24,
        KEY_GAME7_LOBBY_TABLE_TITLE_36,
        KEY_GAME7_LOBBY_TABLE_TITLE_50,
        KEY_GAME7_CONFIRM_ERROR,
        KEY_GAME7_PROMPT_CHIPS_NOTENOUGT,
        KEY_GAME7_PROMPT_BET_2XBET,
        KEY_GAME7_PROMPT_BET_CLEAR,
        KEY_GAME7_PROMPT_BET_UNDO,
        KEY_GAME7_PROMPT_BET_SAME,
        KEY_GAME7_RESULT_LATER,
        KEY_GAME7_PAYOUT_TYPE_VALUE,
        KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE,
        KEY_GAME7_PAYOUT_TYPE_REDBLACK,
        KEY_GAME7_PAYOUT_TYPE_SMALLBIG,
        KEY_GAME7_PAYOUT_TYPE_EVENODD,
        KEY_GAME7_PAYOUT_TYPE_DOZEN,
        KEY_GAME7_PAYOUT_TYPE_HEAD,
        KEY_GAME7_PAYOUT_TYPE_BIGEVENODD,
        KEY_GAME7_PAYOUT_TYPE_SMALLEVENODD,
    }

    /// <summary>
    /// Titles of the other number games whose rounds the history page lists.
    /// </summary>
    public enum TextKeyGame12
    {
        KEY_GAME12_TITLE,
    }

    public enum TextKeyGame13
    {
        KEY_GAME13_TITLE,
    }
}
