public partial class SoundManager
{
    /// <summary>
    /// Clips of the hold'em table: a pick in its chat panel, and a bet state's clip is this prefix
    /// and the state's name.
    /// </summary>
    public const string EFFECT_GAME4_CHOOSE = "Game4Choose";
    public const string EFFECT_GAME4_BET_PREFIX = "Game4_";
}
