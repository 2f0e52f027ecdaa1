public partial class SoundManager
{
    /// <summary>
    /// Clips of the interface's buttons.
    /// </summary>
    public const string EFFECT_CTRL = "ButtonClick";
    public const string EFFECT_CLOSE_BUTTON = "ButtonClose";
}
