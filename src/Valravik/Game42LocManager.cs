namespace Valravik
{
	public class Game42LocManager : LMMonoSingleton<Game42LocManager>
	{
		internal void Init()
		{
			LMMonoSingleton<LocManager>.GetInstance().Init();
		}

		internal void InitData()
		{
		}

		internal string GetSoundFile(GapleSoundClip clipID)
		{
			return LMMonoSingleton<LocManager>.GetInstance().GetText(clipID);
		}

        public string GetGAPLELanguageString(GapleTextType type)
		{
			return LMMonoSingleton<LocManager>.GetInstance().GetText(type);
		}
    }

	/// <summary>
	/// Texts of the Gaple table, looked up through LocManager ("LTID.KEY_...").
	/// </summary>
	public enum LTID
	{
		KEY_VALRAVIK_MOVEHISTORY_PLAY,
		KEY_VALRAVIK_MOVEHISTORY_PASS,
		KEY_VALRAVIK_MOVEHISTORY_GAME_START,
		KEY_VALRAVIK_MOVEHISTORY_WIN,
		KEY_VALRAVIK_MOVEHISTORY_SITDOWN,
		KEY_VALRAVIK_MOVEHISTORY_STANDUP,
		KEY_VALRAVIK_PUT_CARD_NOT_FIT,
	}

	/// <summary>
	/// Labels set in the inspector, cast from the locID of a UGUIGame42LocText ("GapleTextType.3").
	/// </summary>
	public enum GapleTextType
	{
	}

	/// <summary>
	/// Clips of the Gaple table; LocManager gives each one's clip name.
	/// </summary>
	public enum GapleSoundClip
	{
		GAME_TURN,
		POKER_PLAY,
		START_COUNTDOWN,
		PLAYER_LAST5S,
	}

	internal static class UIDefine
	{
		internal const int MOVE_HISTORY_MAX_CNT = 50;
	}
}
