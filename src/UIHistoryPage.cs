/*
 * Shows the hand-history page for game 4. OpenHistory hides both panels, registers
 * HandleQueryHistoryEvent for event 11, opens the wait-tips page and sends the query. The reply
 * handler stores the returned JSON strings in reverse order in mHistoryList, fills the list items,
 * selects entry 0 and reveals the panels. Clicking an item reads its index from the item's
 * GameObject name, moves the highlight and calls SelectHistory, which parses that entry into a
 * GameHistory. ShowHistory then draws the room, blinds, jackpot, board cards and seats.
 * mHistoryList is shared by the reply handler and the item clicks, so item positions must match
 * list positions.
 */
using DG.Tweening;
using GAPLEProto;
using System.Collections.Generic;
using TexaspokerProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIHistoryPage : MonoBehaviour
{
    [SerializeField]
    private Button mBackButton;

    [SerializeField]
    private Image[] mPublicPokerArray;

    [SerializeField]
    private Text mRoomInfoIDText;
    [SerializeField]
    private Text mRoomInfoValueText;

    [SerializeField]
    private Text mGameUniqueId;
    /// <summary>
    /// 牌桌的座位
    /// </summary>
    [SerializeField]
    private UIGame4Player[] mGame4PlayerAray;

    [SerializeField]
    private UIHistoryPageItem[] mHistoryPageItemArray;

    [SerializeField]
    private GameObject mLeftRoot;
    [SerializeField]
    private GameObject mRightRoot;

    /// <summary>
    /// Jackpot倍数
    /// </summary>
    [SerializeField]
    private Text mJackpotValue;


    /// <summary>
    /// Seat-number labels, indexed in parallel with mGame4PlayerAray: label i belongs to seat
    /// object i.
    /// </summary>
    [SerializeField]
    private Text[] mTableNum;
    /// <summary>
    /// 历史记录的列表
    /// </summary>
    private List<string> mHistoryList = new List<string>();

    // Use this for initialization
    void Start()
    {
        Debug.Log("historyInStart:" + Time.realtimeSinceStartup);
    }

    /// <summary>
    /// 格式化大数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    string FormatBigNumber(int value)
    {
        // Picks a suffix by magnitude and rounds to one decimal, e.g. 999 gives "999", 1500 gives
        // "1.5k", 2345678 gives "2.3m". Values below 1000, including negatives, are printed as is,
        // and the decimal separator follows the current culture.
        string mFormatMatchString = string.Empty;
        if (value < 1000)
        {
            mFormatMatchString = value.ToString();
        }
        else if (value >= 1000 && value < 1000 * 1000)
        {
            mFormatMatchString = System.Math.Round(value / 1000f, 1).ToString() + "k";
        }
        else if (value >= 1000 * 1000 && value < 1000 * 1000 * 1000)
        {
            mFormatMatchString = System.Math.Round(value / (1000 * 1000f), 1).ToString() + "m";
        }
        else if (value >= 1000 * 1000 * 1000)
        {
            mFormatMatchString = System.Math.Round(value / (1000 * 1000 * 1000f), 1).ToString() + "b";
        }

        return mFormatMatchString;
    }

    private void ShowHistory(GameHistory history)
    {
        ///局号
        mGameUniqueId.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Localization.KEY_GAME4_HISTORY_ROOMID_PRE) + history.uniqueId;

        ///盲注
        int roomid = history.roomId;
        int roomType = history.roomType;
        int maxPlayer = history.mxPlayer;
        string roomIDvalue = string.Empty;
        // Pads the room id to three digits: 7 becomes "007", 42 becomes "042", and 123 stays
        // "123".
        if (roomid < 10)
            roomIDvalue = "00" + roomid.ToString();
        else if (roomid >= 10 && roomid < 100)
            roomIDvalue = "0" + roomid.ToString();
        else
            roomIDvalue = roomid.ToString();

        // The label is the localized table prefix, the room type name (empty for an unlisted
        // type), a space and the padded id.
        mRoomInfoIDText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Localization.KEY_GAME4_TABLE) + GetRoomTypeName((RoomType)roomType) + " " + roomIDvalue;
        // Both blinds go through FormatBigNumber, so 500 and 1000 show as "500/1k".
        mRoomInfoValueText.text = FormatBigNumber(history.smallBlindCount) + "/" + FormatBigNumber(history.bigBlindCount);

        // The jackpot label is shown only for a positive bought amount and hidden otherwise, so a
        // previously viewed hand leaves nothing behind.
        if (history.JackPot > 0)
        {
            mJackpotValue.gameObject.SetActive(true);
            mJackpotValue.text = "Bought Jackpot : " + history.JackPot;
        }
        else
        {
            mJackpotValue.gameObject.SetActive(false);
        }

        //公牌
        for (int i = 0; i < mPublicPokerArray.Length; i++)
        {
            // All board images are hidden first, so a hand with fewer cards than the one shown
            // before leaves no stale cards. The card count must not exceed
            // mPublicPokerArray.Length.
            mPublicPokerArray[i].gameObject.SetActive(false);
        }
        int[] publicCardsArray = history.publicCardList;
        for (int i = 0; i < publicCardsArray.Length; i++)
        {
            mPublicPokerArray[i].gameObject.SetActive(true);
            mPublicPokerArray[i].sprite = UIGame4PlayerPoker.GetCardSprite(publicCardsArray[i]);
        }

        //自己
        List<UIGame4Player> orderedSeats = new List<UIGame4Player>();

        // Rotates chairs so the player's own chair lands on the first open seat. With maxPlayer 5
        // and selfChair 2, firstSeat is 3 and orderedSeats holds open seats 3, 4, 0, 1, 2, so
        // orderedSeats[2] is open seat 0.
        int firstSeat = GetFirstSeatIndex(history.selfChair, maxPlayer);
        Debug.LogError("IFrs:" + firstSeat + ":" + history.selfChair + ":" + history.mxPlayer);
        //设置当前5个还是9个座位
        SetSeatsActive(maxPlayer);
        orderedSeats.Clear();
        for (int i = firstSeat; i < maxPlayer; i++)
        {
            orderedSeats.Add(GetPlayerBySeat(i, maxPlayer));
        }
        //设置剩下的座位
        for (int i = 0; i < firstSeat; i++)
        {
            orderedSeats.Add(GetPlayerBySeat(i, maxPlayer));
        }

        for (int i = 0; i < mTableNum.Length; i++)
        {
            // Every seat-number label is hidden first, and only those whose seat appears in
            // orderedSeats are shown again.
            mTableNum[i].gameObject.SetActive(false);
        }

        //设置获取玩家的位子
        for (int j = 0; j < orderedSeats.Count; j++)
        {
            int seatIndex = -1;
            // Finds which seat object holds chair j by reference. A null from GetPlayerBySeat
            // matches nothing, so seatIndex stays -1 and that label is skipped.
            for (int i = 0; i < mGame4PlayerAray.Length; i++)
            {
                if (orderedSeats[j] == mGame4PlayerAray[i])
                {
                    seatIndex = i;
                    break;
                }
            }
            if (seatIndex >= 0)
            {
                mTableNum[seatIndex].gameObject.SetActive(true);
                // Numbers are 1-based by chair, so chair 0 shows "1".
                mTableNum[seatIndex].text = (j + 1).ToString();
            }
        }
        //活下来的玩家
        hisMemberInfo[] aliveMemberList = history.memList;
        if (aliveMemberList != null)
        {
            for (int i = 0; i < aliveMemberList.Length; i++)
            {


                Debug.LogError("memList:" + i + ":" + aliveMemberList[i].iChairId + ":" + orderedSeats.Count);
                Debug.LogError("memList:" + orderedSeats[aliveMemberList[i].iChairId] + ":" + aliveMemberList.Length);

                // Each member is drawn at the seat for its chair id, which must be below
                // maxPlayer. The flag tells the seat whether this chair is the dealer button.
                orderedSeats[aliveMemberList[i].iChairId].SetHisMemberInfo(aliveMemberList[i], aliveMemberList[i].iChairId == history.Button);
            }
        }
    }

    /// <summary>
    /// 获取房间模式
    /// </summary>
    /// <param name="newRoomType"></param>
    /// <returns></returns>
    private string GetRoomTypeName(RoomType newRoomType)
    {
        // A room type missing from the switch yields an empty name.
        string roomTypeName = string.Empty;
        switch (newRoomType)
        {
            case RoomType.enRoomType_Smallest:
                {
                    roomTypeName = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_SAMLLEST);
                    break;
                }
            case RoomType.enRoomType_Small:
                {
                    roomTypeName = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_SAMLL);
                    break;
                }
            case RoomType.enRoomType_Medium:
                {
                    roomTypeName = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_MEDIUM);
                    break;
                }
            case RoomType.enRoomType_Large:
                {
                    roomTypeName = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_LARGE);
                    break;
                }
            case RoomType.enRoomType_VIP:
                {
                    roomTypeName = LMMonoSingleton<LocManager>.GetInstance().GetText(KeyWords.KEY_ROOMLIST_TAP_VIP);
                    break;
                }
        }
        return roomTypeName;
    }

    private void OnDisable()
    {
        // Mirrors OnEnable: the same handlers are removed, so both methods must list the same
        // items.
        mBackButton.onClick.RemoveListener(OnBackButtonClick);
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        { EventTriggerListener.Get(mHistoryPageItemArray[i].gameObject).onClick -= OnHistoryItemClick; }
    }

    private void OnHistoryItemClick(GameObject go, PointerEventData eventData)
    {
        // Item GameObjects must be named by their numeric index ("0", "1", ...); any other name
        // makes int.Parse throw.
        int index = int.Parse(go.name);
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        {
            // Clears every highlight first, so exactly the clicked item ends up selected.
            mHistoryPageItemArray[i].SetUnselected();
        }
        mHistoryPageItemArray[index].SetSelected();
        SelectHistory(index);
    }


    private void HandleQueryHistoryEvent(int eventId, object data)
    {
        Debug.Log("HandleQueryHistoryEvent:" + Time.realtimeSinceStartup);
        // The payload for event 11 is expected to be a GameHistoryReply; any other type makes this
        // cast throw.
        GameHistoryReply reply = (GameHistoryReply)data;
        mHistoryList.Clear();
        if (reply.histories != null)
        {
            // Reverses the reply order, so the last entry received becomes index 0 and is the one
            // selected by default.
            for (int j = reply.histories.Count - 1; j >= 0; j--)
            {
                mHistoryList.Add(reply.histories[j]);
            }
        }
        // With no histories, the items are left untouched and the panels stay hidden as
        // OpenHistory left them.
        if (mHistoryList.Count > 0)
        {
            for (int i = 0; i < mHistoryPageItemArray.Length; i++)
            {
                // Items beyond the number of histories are hidden. Histories beyond the number of
                // items get no item, though they stay in mHistoryList.
                if (i < mHistoryList.Count)
                {
                    mHistoryPageItemArray[i].gameObject.SetActive(true);
                    mHistoryPageItemArray[i].SetData(mHistoryList[i]);
                }
                else
                {
                    mHistoryPageItemArray[i].gameObject.SetActive(false);
                }
            }
            SelectHistory(0);
            mLeftRoot.SetActive(true);
            mRightRoot.SetActive(true);
        }
    }

    private void SelectHistory(int value)
    {
        if (mHistoryList != null && mHistoryList.Count > 0)
        {
            // value must be a valid index into mHistoryList; callers pass 0 or an item index.
            string historyJson = mHistoryList[value];
            GameHistory history = JsonUtility.FromJson<GameHistory>(historyJson);
            if (history != null)
            {
                ShowHistory(history);
            }
        }
    }

    private int GetFirstSeatIndex(int selfChair, int maxPlayer)
    {
        if (selfChair == 0)
            return 0;

        // Returns how far the chair order must be rotated: 0 for chair 0, otherwise maxPlayer -
        // selfChair, e.g. 9 - 4 = 5.
        return maxPlayer - selfChair;
    }

    private void OnEnable()
    {
        mBackButton.onClick.AddListener(OnBackButtonClick);
        for (int i = 0; i < mHistoryPageItemArray.Length; i++)
        {
            EventTriggerListener.Get(mHistoryPageItemArray[i].gameObject).onClick += OnHistoryItemClick;
        }
    }

    private void OnDestroy()
    {
        // Calls RemoveEvent only when GetInstanceWithoutCreate returns an instance.
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEvent(11, HandleQueryHistoryEvent);
        }

        mBackButton = null;
        mPublicPokerArray = null;
        mRoomInfoIDText = null;
        mRoomInfoValueText = null;
        mGame4PlayerAray = null;
        mHistoryPageItemArray = null;
        mLeftRoot = null;
        mRightRoot = null;
        mJackpotValue = null;
    }

    private void OnBackButtonClick()
    {
        Debug.Log("关闭历史");

        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);

        UIPageManager.PopPage(UIPageManager.HistoryPagePath);
    }

    /// <summary>
    /// Counts only seats marked 1 in row maxPlayer of mSetOpenSet and returns the chairId-th such
    /// seat, counting from 0. If seats 0, 2 and 4 are open, chairId 1 returns seat 2. A chairId
    /// beyond the open count logs and returns null.
    /// </summary>
    public UIGame4Player GetPlayerBySeat(int chairId, int maxPlayer)
    {
        int openSeat = 0;
        for (int i = 0; i < mGame4PlayerAray.Length; i++)
        {
            if (UIGame4Root.mSetOpenSet[maxPlayer, i] == 1)
            {
                if (chairId == openSeat)
                {
                    return mGame4PlayerAray[i];
                }
                openSeat++;
            }
        }
        Debug.LogError("收到比实际大的iChairId:" + chairId + " MaxPlayer:" + maxPlayer);
        return null;
    }

    /// <summary>
    /// 设置当前是否是5个还是9个座位
    /// </summary>
    /// <param name="maxPlayer"></param>
    private void SetSeatsActive(int maxPlayer)
    {
        for (int i = 0; i < mGame4PlayerAray.Length; i++)
        {
            // Row maxPlayer of mSetOpenSet must have at least as many columns as there are seat
            // objects.
            if (UIGame4Root.mSetOpenSet[maxPlayer, i] == 0)
            {// 为零说明没有此牌桌是5个人
                mGame4PlayerAray[i].gameObject.SetActive(false);
            }
            else
            {
                mGame4PlayerAray[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 点击历史按钮
    /// </summary>
    public void OpenHistory()
    {
        //预处理
        Debug.Log("openhistoryIn:" + Time.realtimeSinceStartup);
        // Panels stay hidden until a reply with at least one history arrives.
        mLeftRoot.SetActive(false);
        mRightRoot.SetActive(false);

        // Removing before adding keeps a single registration when the page is opened repeatedly.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent(11, HandleQueryHistoryEvent);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(11, HandleQueryHistoryEvent);
        //这里就是去请求
        UIPageManager.OpenPage(UIPageManager.WaitTipsPagePath);

        // The query names game "4" and is sent as a JSON string; the reply comes back through
        // event 11.
        ClientProto.CS_CMD_QUERY_GAMEHISTORY msgData = new ClientProto.CS_CMD_QUERY_GAMEHISTORY
        {
            cmd = (int)in_cmd.CMD_QUERY_GAMEHISTORY,
            gameid = "4"
        };

        string sendMsg = JsonUtility.ToJson(msgData);

        g_netMessage.SendMessage(sendMsg);
    }
}
