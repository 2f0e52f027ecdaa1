public partial class SoundManager
{
    /// <summary>
    /// Clips of the interface's buttons.
    /// </summary>
    public const string EFFECT_CTRL = "ButtonClick";
    public const string EFFECT_CLOSE_BUTTON = "ButtonClose";

    /// <summary>
    /// Clips of the number game; ROULETTE_BALL followed by a ball's number (1 to 50) calls it.
    /// </summary>
    public const string ROULETTE_BG = "RouletteBg";
    public const string ROULETTE_NOMOREBET = "RouletteNoMoreBet";
    public const string ROULETTE_CHIPADDON = "RouletteChipAddOn";
    public const string ROULETTE_BETCONFIRM = "RouletteBetConfirm";
    public const string ROULETTE_PLACEYOURBETS = "RoulettePlaceYourBets";
    public const string ROULETTE_LUCKYWIN = "RouletteLuckyWin";
    public const string ROULETTE_BETWIN = "RouletteBetWin";
    public const string ROULETTE_STARTDEALING = "RouletteStartDealing";
    public const string ROULETTE_BALL = "RouletteBall";
}
