/*
 * Base class for per-game UI managers, in which nearly every hook is an empty virtual method left
 * to subclasses to override. Only SetRoomType and ceshiRoomType store state here, both writing
 * curRoomType. refreshAward and showAward share one body that writes a formatted coin amount and
 * two strings into the three Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameIDManager : MonoBehaviour {
	[HideInInspector]
	public int curRoomType;
	//当前房间类型
	public virtual void SetEndTime(int time)
	{
	}

	public virtual void BetDetailPanle(bool state)
	{
	}

	public virtual void setAwardLiHong(int liHong)
	{
	}

	public virtual void t_revealPlayerAward()
	{
	}

	public virtual void setBetPlayersNum(int roomPlayerNum)
	{
	}

	public virtual void victoryAndFailure()
	{
	}

	public virtual void changAwardNum()
	{
	}

	public virtual void InitGRoot()
	{
	}

	public virtual void OpenPopFur()
	{
	}

	public virtual void closeBerjalan(int state)
	{
	}

	/// <summary>
	/// Identical to ceshiRoomType; subclasses overriding only one of them make the two diverge.
	/// </summary>
	public virtual void SetRoomType(int roomType)
	{
		curRoomType = roomType;
	}

	public virtual void getMoneyAni(bool isWin)
	{
	}

	/// <summary>
	/// The third Text is also moved to x = -50, y = 0 on each call, overriding any layout position
	/// it had.
	/// </summary>
	public virtual void refreshAward(int coinCount, string palyerIdd, string dianShu)
	{
		ctry.text = WriteAllCoinData.coinFomat(coinCount);
		pId.text = palyerIdd;
		dTimee.text = dianShu;
		dTimee.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50f, 0f);
	}

	public virtual void closeNumber()
	{
	}

	public virtual void httpRequestCall()
	{
	}

	public virtual void playMoneyAnimation(int num)
	{
	}

	/// <summary>
	/// A subclass that overrides only one of showAward or refreshAward leaves the other writing
	/// these fields the base way.
	/// </summary>
	public virtual void showAward(int sliBonus, string playerId, string time)
	{
		ctry.text = WriteAllCoinData.coinFomat(sliBonus);
		pId.text = playerId;
		dTimee.text = time;
		dTimee.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50f, 0f);
	}

	public virtual void openTabel()
	{
	}
	public virtual void closelGuoguan()
	{
	}

	public virtual void setRoomInfo(LotteryProto.oneRoom room)
	{
		
	}

	public virtual void changeCurentAwardInfo()
	{
		
	}

	public virtual void refreshBetInfo()
	{
		
	}

    public virtual void shuaxin(int roomid)
    {
       
    }

	public virtual void setRoomId(int roomId)
	{
	}

	public virtual void setPeriod(int period)
	{
	}

	public virtual void closeRoom()
	{
		
	}

	public virtual void refreshRoomInfo(LotteryProto.oneRoom room)
	{
		
	}

	public virtual void ceshiRoomType(int roomType)
	{
		curRoomType = roomType;
	}

	public virtual void showOpenNumber()
	{
	}

	public virtual void showBet()
	{
	}

	/// <summary>
	/// Must be assigned before refreshAward or showAward is called, since both write to all three
	/// fields unconditionally.
	/// </summary>
	public Text ctry;

	public Text dTimee;

	public Text pId;
}
