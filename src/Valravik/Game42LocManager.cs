using System.Collections.Generic;
using LMGame;

namespace Valravik
{
	public class Game42LocManager : LMMonoSingleton<Game42LocManager>
	{
		internal void Init()
		{
			LMMonoSingleton<GameRes>.GetInstance().LoadLuaFrom<LMGame.Sound_Gaple, LMGame.Sound_GapleItem>("GapleSound", false, false);
			mSoundDatas = LMMonoSingleton<GameRes>.GetInstance().GetDefineArrayByClassName<LMGame.Sound_GapleItem>();
			LMMonoSingleton<GameRes>.GetInstance().LoadLuaFrom<LMGame.Language_Gaple, LMGame.Language_GapleItem>("Language_gaple", false, false);
			mTransDefine = LMMonoSingleton<GameRes>.GetInstance().GetDefineArrayByClassName<LMGame.Language_GapleItem>();
		}

		private List<Sound_GapleItem> mSoundDatas = new List<Sound_GapleItem>();
		private List<LMGame.Language_GapleItem> mTransDefine = new List<LMGame.Language_GapleItem>();

		internal void InitData()
		{
		}

		internal string GetSoundFile(GapleSoundClip clipID)
		{
			// Clip ids index the loaded list by position, so the table order must match the enum;
			// ids past the end return "xx" instead of throwing.
			if ((int)clipID < this.mSoundDatas.Count)
			{
				return this.mSoundDatas[(int)clipID].mSoundName;
			}
			return "xx";
		}

        public string GetGAPLELanguageString(GapleTextType type)
		{
			// Only English, Thai and the KEY_IN column are mapped; any other language, an empty
			// table or an unknown id yields null.
			var langVer = LMMonoSingleton<LocManager>.GetInstance().GetLanguageVer();
			if (mTransDefine != null && mTransDefine.Count > 0)
			{
				// The first row with a matching mID wins if ids repeat.
				var index = mTransDefine.FindIndex(x => x.mID == (int)type);
				if (index != -1)
				{
					switch (langVer)
					{
						default:
							break;
						case LanguageKey.KEY_EN:
							return mTransDefine[index].enValue;
						case LanguageKey.KEY_TH:
							return mTransDefine[index].thValue;
						case LanguageKey.KEY_IN:
							return mTransDefine[index].inValue;
					}
				}
			}
			return null;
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
	}

	/// <summary>
	/// Labels set in the inspector, cast from the locID of a UGUIGame42LocText; each is the mID of
	/// its row in the Language_gaple table.
	/// </summary>
	public enum GapleTextType
	{
		KEY_GAPLE_RULES = 1,
	}

	/// <summary>
	/// Clips of the Gaple table; LocManager gives each one's clip name, and so does the GapleSound
	/// table, one row per clip in this order.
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
