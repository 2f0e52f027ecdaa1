/// <summary>
/// Texts of the domino table.
/// </summary>
public enum game5locKey
{
    KEY_GAME5_SITDOWN_MONEY_NOT_ENOUGH,
}

/// <summary>
/// Canned chat phrases by the number the server sends; their texts are keyed by number
/// ("Game5ShortWord.1").
/// </summary>
public enum Game5ShortWord
{
}

namespace Game5
{
    /// <summary>
    /// A seat's mode: the local player plays at the table, or watches it.
    /// </summary>
    public enum EnPlayerMode
    {
        enPlayerMode_Game,
        enPlayerMode_Watch,
    }
}
