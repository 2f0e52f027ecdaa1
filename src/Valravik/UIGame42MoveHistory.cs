/*
 * Keeps a static, shared log of table events (sit down, stand up, play, pass, win, game start),
 * built from localized templates whose placeholders are replaced, and shows it on the history
 * page. Slot 0 holds a marker, and slots 1 to MOVE_HISTORY_MAX_CNT hold entries. Once those are
 * full, new entries overwrite the oldest in turn, with the next write index stored as text after
 * the last slot. OnEnable reads that layout back oldest first.
 */
using System.Collections.Generic;
using GAPLEProto;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik {
	class UIGame42MoveHistory : MonoBehaviour {
		
		const string STR_MONEY = "{MONEY}";
		const string STR_NAME = "{NAME}";
		const string STR_CARD = "{CARD}";
		const string STR_GAMENUM = "{GAMENUM}";
		const string STR_FEE = "{FEE}";
		const string STR_TIME = "{TIME}";

		static int _writeIndex = 1;

		internal static List<string> history = new List<string> ();

		[SerializeField]
		Text m_HistoryTxt;

		[SerializeField]
		Button m_CloseBtn;

		/// <summary>
		/// The history page shows the entries oldest first: in slot order, and once the slots have
		/// wrapped, from the next write index round to the slot before it.
		/// </summary>
		void OnEnable ()
		{
			// With an empty log, count is -1 and nothing is shown.
			int count = Mathf.Min (history.Count - 1, UIDefine.MOVE_HISTORY_MAX_CNT);
			// For example, with a maximum of 3, the log [UnDone, d, b, c, "2"] gives count 3 and
			// start 2, so slots 2, 3 and 1 are read: b, c, d.
			int start = history.Count > UIDefine.MOVE_HISTORY_MAX_CNT + 1 ? int.Parse (history [UIDefine.MOVE_HISTORY_MAX_CNT + 1]) : 1;
			List<string> lines = new List<string> ();
			for (int i = 0; i < count; i++) {
				lines.Add (history [(start - 1 + i) % count + 1]);
			}
			m_HistoryTxt.text = string.Join ("\n", lines);
		}

		void Start ()
		{
			m_CloseBtn.onClick.AddListener (() => UIPageManager.PopPage (UIPageManager.HistoryPage));
		}

		internal static void AddMoveHistory (string name, enTPBetState state, int card, string song, long bet, long pot)
		{
			string message = string.Empty;
			// A WAIT state leaves the message empty, so a blank line is still recorded.
			switch (state) {
			case enTPBetState.enTPBetState_WAIT:
				break;
			case enTPBetState.enTPBetState_PLAY:
				message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_PLAY);
				var usrCards = UIGame42Card.GetPoints (card);
				message = message.Replace (STR_CARD, usrCards [0].ToString () + " / " + usrCards [1].ToString ());
				break;
			case enTPBetState.enTPBetState_PASS:
				message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_PASS);
				break;
			default:
				break;
			}
			message = message.Replace (STR_NAME, name);
			AddMoveHistory (message);
		}

		/// <summary>
		/// Both the list and the static index must be reset, or a new log would start overwriting
		/// at a stale slot.
		/// </summary>
		internal static void ResetHistory ()
		{
			_writeIndex = 1;
			history = new List<string> ();
		}

		internal static void AddMoveHistory (int gameNum)
		{
			// The empty entry puts a blank line before each game's start message.
			AddMoveHistory (string.Empty);

			string message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_GAME_START);
			message = message.Replace (STR_GAMENUM, gameNum.ToString ());
			message += "\n";
			AddMoveHistory (message);
		}

		internal static void AddMoveHistory (string name, int winColor, long fee, long allBet)
		{
			string message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_WIN);
			message = message.Replace (STR_NAME, name);
			string strMoney = WriteAllCoinData.coinFomat (fee);
			message = message.Replace (STR_MONEY, strMoney);
			AddMoveHistory (message);
		}

		internal static void AddSitDown (string name)
		{
			string message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_SITDOWN);
			message = message.Replace (STR_NAME, name);
			AddMoveHistory (message);
		}

		internal static void AddStandUp (string name)
		{
			string message = LMMonoSingleton<LocManager>.GetInstance ().GetText (LTID.KEY_VALRAVIK_MOVEHISTORY_STANDUP);
			message = message.Replace (STR_NAME, name);
			AddMoveHistory (message);
		}

		internal static void AddMoveHistory (string message)
		{
			if (history.Count >= UIDefine.MOVE_HISTORY_MAX_CNT + 1) {
				history [_writeIndex] = message;
				// Before the first wrap _writeIndex is still 1, so the first overwrite hits the
				// oldest entry; it then steps 1, 2, ..., MAX and back to 1.
				_writeIndex = ++_writeIndex > UIDefine.MOVE_HISTORY_MAX_CNT ? 1 : _writeIndex;
				// The slot after the last entry holds the next write index, the oldest entry.
				if (history.Count == UIDefine.MOVE_HISTORY_MAX_CNT + 1) {
					history.Add (_writeIndex.ToString ());
				} else {
					history [UIDefine.MOVE_HISTORY_MAX_CNT + 1] = _writeIndex.ToString ();
				}
				// Every wrapped add resets slot 0 to "UnDone".
				history [0] = "UnDone";
			} else {
				// Slot 0 is the marker, so the first entry goes after it.
				if (history.Count == 0) {
					history.Add ("UnDone");
				}
				history.Add (message);
			}
		}



	}
}
