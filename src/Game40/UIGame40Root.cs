using System.Collections.Generic;
using ClientProto;
using LotteryProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lottery screen (game 40): its bet panels (IListenOdds) with the odds of the room, the bet
/// slip they fill, and the draw shown by the rolling counter and the flip-calendar digit.
///
/// The room: the room-enter reply's roomInfo.fixRoomPrivate is oneRoom
/// {"odds":[{"betType":701,"category":9,"odds":3},...]}, the odds of each bet code: 701-704
/// (category 9, Game16Item2), 601-602 (8, Game16Item3), 901+2k..902+2k (11, row k of
/// Game16Item4), 1001+3k..1003+3k (12, row k of Game16Item5).
///
/// Game messages {"cmd":6,"gameid":"40","subcmd":N,"body":{"privatedata":"JSON"}}:
///  1 CS_BET   (client) {"bets":[{"betType":703,"odds":3.0}]}  the slip: every panel's pick, sent
///                      whole each time a pick is added
///    SC_BET   (server) {"result":true}  the slip's bets are locked and the panels clear their
///                      picks; {"result":false,"errmsg":"..."} keeps them and shows the message
///  2 SC_DRAW  (server) {"number":4821,"lucky":7}  the draw: the counter rolls from the number
///                      shown (0000 at first) to the new one, the calendar flips from the lucky
///                      digit shown to the new one; no bet is sent until both have arrived, and
///                      then the picks start over
/// </summary>
public class UIGame40Root : MonoBehaviour
{
    public const int SUB_BET = 1;
    public const int SUB_DRAW = 2;

    private static UIGame40Root mInstance;

    /// <summary>
    /// The calendar's digit pictures, 0 to 9.
    /// </summary>
    public Sprite[] betNums;
    /// <summary>
    /// Covers the results while the draw is shown.
    /// </summary>
    public GameObject imageMask;

    [SerializeField] Game16Item4[] m_Item4;
    [SerializeField] Game16Item5[] m_Item5;
    [SerializeField] LastAmountManager m_LastAmount;
    [SerializeField] CalendarAni m_Calendar;
    [SerializeField] GameObject m_BetRoot;
    [SerializeField] Text m_BetText;
    /// <summary>
    /// The target of a draw widget that was stopped short.
    /// </summary>
    [SerializeField] Text m_TargetText;
    /// <summary>
    /// The pick animation of each panel row, by row.
    /// </summary>
    [SerializeField] UISpriteAnimation[] m_ItemAnis;

    private IListenOdds[] mListeners = new IListenOdds[0];
    private oneRoom mRoom;
    private int mNumber;
    private int mLucky;
    /// <summary>
    /// The draw's widgets that have not arrived yet.
    /// </summary>
    private int mAniLeft;

    public static UIGame40Root GetIns()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
        mListeners = GetComponentsInChildren<IListenOdds>(true);
        // The counter starts at 0000.
        foreach (Text digit in m_LastAmount.GetComponentsInChildren<Text>(true))
        {
            digit.text = "0";
        }
        SetUpRoom(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack());
        GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
        GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
        GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
        GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
    }

    void OnRoomRevert(int eventId, object param)
    {
        SetUpRoom((SC_CMD_ROOM_ENTER_body)param);
    }

    /// <summary>
    /// Every panel shows the room's odds, each Game16Item4/5 row its own codes.
    /// </summary>
    void SetUpRoom(SC_CMD_ROOM_ENTER_body body)
    {
        if (body == null)
        {
            return;
        }
        mRoom = JsonUtility.FromJson<oneRoom>(body.roomInfo.fixRoomPrivate);
        foreach (IListenOdds listener in mListeners)
        {
            listener.OnReset();
            listener.OnMonNormal(mRoom);
        }
        for (int k = 0; k < m_Item4.Length; k++)
        {
            m_Item4[k].SetItemId(k);
            m_Item4[k].OnMonNormal2(mRoom.odds, k);
        }
        for (int k = 0; k < m_Item5.Length; k++)
        {
            m_Item5[k].SetItemId(k);
            m_Item5[k].OnMonNormal2(mRoom.odds, k);
        }
        ResetChip();
    }

    /// <summary>
    /// The odds of a bet code; 0 for a code the room does not offer.
    /// </summary>
    public roomOdds GetOddsByType(int betType, int category)
    {
        if (mRoom != null && mRoom.odds != null)
        {
            foreach (roomOdds odds in mRoom.odds)
            {
                if (odds.betType == betType && odds.category == category)
                {
                    return odds;
                }
            }
        }
        return new roomOdds();
    }

    /// <summary>
    /// A panel's choice was picked.
    /// </summary>
    public void SetClicked()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
    }

    public void PlayAni(int itemId)
    {
        if (itemId >= 0 && itemId < m_ItemAnis.Length)
        {
            m_ItemAnis[itemId].PlayAnimateWithSpriteColor(false);
        }
    }

    /// <summary>
    /// Puts every panel's pick on the slip and sends it; while the draw is shown no bet goes out.
    /// </summary>
    public void AddBetRoot()
    {
        if (mAniLeft > 0)
        {
            return;
        }
        CS_BET bet = new CS_BET();
        bet.bets = new List<oneBet>();
        List<string> lines = new List<string>();
        foreach (IListenOdds listener in mListeners)
        {
            if (listener.GetBetType() != 0)
            {
                oneBet pick = new oneBet();
                pick.betType = listener.GetBetType();
                pick.odds = listener.GetOdds();
                bet.bets.Add(pick);
                lines.Add(pick.betType + " x" + pick.odds);
            }
        }
        if (bet.bets.Count == 0)
        {
            return;
        }
        m_BetRoot.SetActive(true);
        m_BetText.text = string.Join("\n", lines);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, LMMonoSingleton<LobbyManager>.GetInstance().GetCurrentGameID(), SUB_BET, JsonUtility.ToJson(bet));
    }

    /// <summary>
    /// Takes the picks off the slip.
    /// </summary>
    public void ResetChip()
    {
        m_BetText.text = string.Empty;
        m_BetRoot.SetActive(false);
    }

    /// <summary>
    /// The counter or the calendar arrived at the draw; with both, the draw is shown.
    /// </summary>
    public void OnAniEnd()
    {
        if (mAniLeft > 0 && --mAniLeft == 0)
        {
            FinishDraw();
        }
    }

    /// <summary>
    /// The draw is shown (or its widgets were stopped): the mask goes, the picks made meanwhile
    /// are cleared and bets are taken again.
    /// </summary>
    public void FinishDraw()
    {
        mAniLeft = 0;
        imageMask.SetActive(false);
        foreach (IListenOdds listener in mListeners)
        {
            listener.OnReset();
        }
        ResetChip();
    }

    /// <summary>
    /// A draw widget stopped short hands over its target, the number or digit it was going to:
    /// it is shown here and the draw is over.
    /// </summary>
    public void ShowTarget(int target)
    {
        m_TargetText.text = target.ToString();
        FinishDraw();
    }

    void OnGameMessage(int eventId, object param)
    {
        SC_CMD_GAME_MESSAGE msg = param as SC_CMD_GAME_MESSAGE;
        if (msg == null || msg.gameid != "40" || msg.body == null || mRoom == null)
        {
            return;
        }
        switch (msg.subcmd)
        {
            case SUB_BET:
                OnBet(JsonUtility.FromJson<SC_BET>(msg.body.privatedata));
                break;
            case SUB_DRAW:
                OnDraw(JsonUtility.FromJson<SC_DRAW>(msg.body.privatedata));
                break;
        }
    }

    void OnBet(SC_BET res)
    {
        if (!res.result)
        {
            GameManager.ShowMessage(res.errmsg, GameManager.EnDialogType.enType_Tip);
            return;
        }
        foreach (IListenOdds listener in mListeners)
        {
            if (listener.GetBetType() != 0)
            {
                listener.OnSuccessLock();
            }
        }
    }

    /// <summary>
    /// The widgets start from what they show; either may arrive at once when its value is the same.
    /// </summary>
    void OnDraw(SC_DRAW draw)
    {
        mAniLeft = 2;
        imageMask.SetActive(true);
        m_LastAmount.gameObject.SetActive(true);
        int number = mNumber;
        int lucky = mLucky;
        mNumber = draw.number;
        mLucky = draw.lucky;
        m_LastAmount.init(4, number, draw.number);
        m_Calendar.init(lucky, draw.lucky);
    }
}
