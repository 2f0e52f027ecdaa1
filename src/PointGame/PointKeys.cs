/// <summary>
/// Sounds of the point game; the text of each key is the name of its clip.
/// </summary>
public enum EffectName
{
    DOMINO_CLICK,
    DOMINO_PEEP_CARD,
}

/// <summary>
/// Tips of the jackpot purchase; TIPS_1 and TIPS_2 take the amount as {0}.
/// </summary>
public enum KeyDefine
{
    KEY_GAME5_BUY_JACKPOT_TIPS_0,
    KEY_GAME5_BUY_JACKPOT_TIPS_1,
    KEY_GAME5_BUY_JACKPOT_TIPS_2,
    KEY_GAME5_BUY_JACKPOT_TIPS_4,
}
