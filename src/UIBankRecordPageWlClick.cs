/*
 * Turns a click on a bank-record row into a query for that day's record. The day comes from the
 * Text on the parent's child named "time", cut at its first space, and goes to
 * LobbyManager.QueryDayRecord with a command chosen by the stored source. The source is Lobby
 * (zero) until a setter changes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

#pragma warning disable 0169, 0414, 0618, 0067
sealed class UIBankRecordPageWlClick : MonoBehaviour, IPointerClickHandler
{
	internal enum RecordSource
	{
		Lobby = 0,
		NumberGame = 1
	}
	/// <summary>
	/// Chooses which bank-record command a click sends, and both setters write it.
	/// </summary>
	private UIBankRecordPageWlClick.RecordSource source;
	internal void SetSource(UIBankRecordPageWlClick.RecordSource newSource)
	{
		this.source = newSource;
	}
	public void HandleClick(PointerEventData eventData)
	{
		if (eventData.pointerEnter != null)
		{
			var day = this.gameObject.transform.parent.Find("time").GetComponent<Text>().text;
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
			// Keeps the text before the first space, so "A B" yields "A", and text with no space
			// stays whole.
			day = day.Split(' ')[0];
			switch (this.source)
			{
				case UIBankRecordPageWlClick.RecordSource.Lobby:
					LMMonoSingleton<LobbyManager>.GetInstance().QueryDayRecord((int)in_cmd.CMD_BANK_RECORD, day, 1);
					break;
				case UIBankRecordPageWlClick.RecordSource.NumberGame:
					Debug.Log("cur is number game 。。。。 ");
					LMMonoSingleton<LobbyManager>.GetInstance().QueryDayRecord((int)in_cmd.CMD_NUMBERGAME_BANK_RECORD, day, 1);
					break;
				default:
					break;
			}
		}
	}
	internal void SetPageSource(UIBankRecordPageWlClick.RecordSource newSource)
	{
		this.source = newSource;
	}
	/// <summary>
	/// Unity calls this through IPointerClickHandler, and it runs the same steps as HandleClick.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.pointerEnter != null)
		{
			// The parent must hold a child named "time" with a Text component.
			var day = this.gameObject.transform.parent.Find("time").GetComponent<Text>().text;
			LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
			day = day.Split(' ')[0];
			switch (this.source)
			{
				case UIBankRecordPageWlClick.RecordSource.Lobby:
					LMMonoSingleton<LobbyManager>.GetInstance().QueryDayRecord((int)in_cmd.CMD_BANK_RECORD, day, 1);
					break;
				case UIBankRecordPageWlClick.RecordSource.NumberGame:
					Debug.Log("cur is number game 。。。。 ");
					LMMonoSingleton<LobbyManager>.GetInstance().QueryDayRecord((int)in_cmd.CMD_NUMBERGAME_BANK_RECORD, day, 1);
					break;
				// Any other source value sends no query.
				default:
					break;
			}
		}
	}
}
