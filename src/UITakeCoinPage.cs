/*
 * A panel for choosing how many chips to take into a game, between a minimum and a maximum. The
 * player can use the +/- buttons, drag the scrollbar, or type on the UITakeCoinInputNumPage
 * keypad. ShowTakeChip or showChips must be called first to set the balance, range and open type.
 * Every control writes mTakeMoney and then refreshes the scrollbar, the amount text and the
 * buy/add button mode. The buy button does one of two things: it opens the bank page when the
 * amount exceeds the player's money, or it sends the sit-down, room-enter or auto-add request
 * chosen by the open type and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Text;

public class UITakeCoinPage : MonoBehaviour
{
    public const int OPENTYPE_ENTER_ROOM = 0;   // 当前游戏进入房间
    public const int OPENTYPE_SITDOWN = 1;      // 入座
    public const int OPENTYPE_ADDCHIPS = 2;     // QiSha和SlotMachine自动带入筹码

    [SerializeField]
    private Text mAllMoneyText;

    [SerializeField]
    private Text mTakeMoneyText;

    [SerializeField]
    private Scrollbar mTakeScrollBar;

    [SerializeField]
    private ButtonPointerDown mScrollClickBar;

    [SerializeField]
    private Button mAddBtn;

    [SerializeField]
    private Button mSubBtn;

    [SerializeField]
    private Button mBuyBtn;

    [SerializeField]
    private Button mCloseBtn;

    [SerializeField]
    private Image mDragMark;

    [SerializeField]
    private Text mMinMaxText;

    [SerializeField]
    private Text mBuyBtnText;

    [SerializeField]
    private Sprite mBuySprite;

    [SerializeField]
    private Sprite mAddSprite;

    [SerializeField]
    private Sprite mGraySprite;

    [SerializeField]
    private Button mShowInputBtn;

    [SerializeField]
    private UITakeCoinInputNumPage mInputNumPage;

    /// <summary>
    /// Holds one of the OPENTYPE constants, and HandleBuyEvent uses it to pick which request to
    /// send.
    /// </summary>
    private int mOpenType = 0;

    /// <summary>
    /// The seat index sent with a sit-down request and used for the seat-occupied checks. It
    /// defaults to -1.
    /// </summary>
    private int mChairId = -1;

    /// <summary>
    /// 当前游戏Id
    /// </summary>
    private string mGameId = string.Empty;

    /// <summary>
    /// 房间ID
    /// </summary>
    private string mRoomId = string.Empty;

    /// <summary>
    /// 当前自己的总钱数
    /// </summary>
    private long mAllMoney = 0;

    /// <summary>
    /// 玩家最少带入的钱数
    /// </summary>
    private long mMinMoney = 0;

    /// <summary>
    /// 玩家最大带入的钱数
    /// </summary>
    private long mMaxMoney = 0;

    /// <summary>
    /// 带入筹码步进值
    /// </summary>
    private long mStepMinMoney = 0;

    /// <summary>
    /// 玩家选取的带入的钱数
    /// </summary>
    private long mTakeMoney = 0;

    /// <summary>
    /// True when the chosen amount is more than mAllMoney. UpdateBuyText sets it, and
    /// HandleBuyEvent reads it to choose between opening the bank and sending the take-in.
    /// </summary>
    private bool mIsBuyNow = false;

    /// <summary>
    /// The frame number in which code last set the amount. HandleScorllBarEvent ignores scrollbar
    /// callbacks from that same frame, so the echo of a programmatic change does not overwrite an
    /// exact amount with a snapped one.
    /// </summary>
    private int mAddSubFrameCount = -1;
    void Start()
    {
        mAddBtn.onClick.AddListener(HandleAddEvent);
        mSubBtn.onClick.AddListener(HandleSubEvent);
        mCloseBtn.onClick.AddListener(HandleCloseEvent);
        mBuyBtn.onClick.AddListener(HandleBuyEvent);
        mTakeScrollBar.onValueChanged.AddListener(HandleScorllBarEvent);
        // A pointer press on the click bar is forwarded to the scrollbar's drag handling.
        mScrollClickBar.onPointDown = DragEvent;
        mInputNumPage.Init();
        // Keypad results come back through InputMoneyOk, which clamps them to the range.
        mInputNumPage.onInputOk = InputMoneyOk;
		mShowInputBtn.onClick.AddListener (HandleShowMoneyInput);
    }


    private void HandleAddEvent()
    {
        // The result is only clamped against the maximum.
        mTakeMoney = mTakeMoney + mStepMinMoney;
        // Only the upper bound is checked. With step 500, max 10000 and amount 9800, the sum is
        // 10300, which becomes 10000.
        if (mTakeMoney >= mMaxMoney)
        {
            mTakeMoney = mMaxMoney;
        }
        //update UI
        mAddSubFrameCount = Time.frameCount;
        // The frame stamp above, together with the one inside UpdateScorllBar, keeps the
        // scrollbar's own value-changed callback from re-snapping this amount.
        UpdateScorllBar();
        UpdateNowTakeMoney();
        UpdateBuyText();
    }


    void UpdateBuyText()
    {
        // An amount equal to the balance is still a plain take-in. Only a strictly larger amount
        // switches to buy mode.
        if (mTakeMoney > mAllMoney)
        {
            mIsBuyNow = true;
        }
        else
        {
            mIsBuyNow = false;
        }
        if (mIsBuyNow)
        {
            //是购买筹码
            //修改为 如果是商城登出用户或者iap3.0 购买按钮都转换为 充值按钮
            if (LMMonoSingleton<LoginManager>.GetInstance().IsShopAppUserOrIAP3Open() &&
                !LMMonoSingleton<LoginManager>.GetInstance().IsCanNotBuy)
            {
                   mBuyBtn.GetComponent<Image>().sprite = mBuySprite;
                    mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_BUY);
            }
            else
            {
                //商城登录才开启购买筹码
                mBuyBtn.GetComponent<Image>().sprite = mGraySprite;
                mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_ADD);
            }
        }
        else
        {
            //是泰入房间
            mBuyBtn.GetComponent<Image>().sprite = mAddSprite;
            mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_ADD);
        }
    }

	public void ShowTakeChip(long nAllMoney, long nMinMoney, long nMaxMoney,
	                         string sGameId, string sRoomId, int nOpenType,
	                         int nChairId = -1, bool IsSendGetMinBets = true, long minMoney = 0)
	{
		// Passes every argument unchanged to showChips.
		showChips (nAllMoney, nMinMoney, nMaxMoney, sGameId, sRoomId, nOpenType, nChairId, IsSendGetMinBets, minMoney);
	}

    /// <summary>
    /// 显示获取筹码面板
    /// </summary>
    public void showChips(long nAllMoney, long nMinMoney, long nMaxMoney, 
                                  string sGameId, string sRoomId, int nOpenType,
                                  int nChairId = -1, bool IsSendGetMinBets = true,  long minMoney = 0)
    {
        mRoomId = sRoomId;
        mGameId = sGameId;
    
        mOpenType = nOpenType;

        mChairId = nChairId;

        mAllMoney = nAllMoney;
        mMinMoney = nMinMoney;
        // For auto-add, a larger minMoney raises the floor above the room minimum.
        if (nOpenType == OPENTYPE_ADDCHIPS && minMoney > mMinMoney)
            mMinMoney = minMoney;

        if (!LMMonoSingleton<LoginManager>.GetInstance().IsCanNotBuy &&
            LMMonoSingleton<LoginManager>.GetInstance().IsShopAppUserOrIAP3Open())
        {
            // When purchasing is allowed, the maximum can stay above the balance, so amounts above
            // the balance put the button into buy mode. The live app id and auto-add still clamp
            // the maximum to the balance.
            mMaxMoney = nMaxMoney;

            if (Application.identifier == LoginManager.NORMAL_APP_LIVE_ID || nOpenType == OPENTYPE_ADDCHIPS)
            {
                mMaxMoney = nAllMoney < nMaxMoney ? nAllMoney : nMaxMoney;
            }
        }
        else
        {
            // Without purchase rights the maximum is the smaller of balance and room maximum. For
            // example, a balance of 5000 and a room max of 20000 give 5000.
            mMaxMoney = nAllMoney < nMaxMoney ? nAllMoney : nMaxMoney;
        }
        // The step is derived from the room maximum, not from the clamped mMaxMoney. For example,
        // a maximum of 100000 gives a step of 500. A maximum below 200 gives a step of 1.
        mStepMinMoney = Math.Max(1, nMaxMoney / 200);
        // The notice shows the room's own limits, not the adjusted mMinMoney and mMaxMoney.
        mMinMaxText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKEMONEY_MIN_MAX_NOTICE) 
            + WriteAllCoinData.coinFomat(nMinMoney) +
            "/" + WriteAllCoinData.coinFomat(nMaxMoney);

        // Starts at the smaller of balance and room maximum, then is raised to the room minimum.
        // For example, a balance of 300 and a minimum of 1000 give 1000, which is above the
        // balance and so turns on buy mode.
        mTakeMoney = nAllMoney > nMaxMoney ? nMaxMoney : nAllMoney;

        if (mTakeMoney < nMinMoney)
        {
            mTakeMoney = nMinMoney;
        }
        // The shown balance is reduced by the minMoney argument, which defaults to 0.
        mAllMoneyText.text = WriteAllCoinData.coinFomat(nAllMoney - minMoney);
        mAddSubFrameCount = Time.frameCount;
        if (mMaxMoney <= mMinMoney)
        {
            // An empty range closes the panel before any UI refresh and before the open-input
            // request is sent. For example, a balance of 500 with a minimum of 1000 and no
            // purchasing gives max 500, which is at or below 1000.
            UIPageManager.PopPage(UIPageManager.TakeCoinPageForVerticalPath);
            return;
        }
        UpdateScorllBar();
        UpdateNowTakeMoney();
        UpdateBuyText();

        //send getMinBetsCMd
        if (IsSendGetMinBets)
        {

			// Sent as JSON through g_netMessage, carrying the game id and the seat.
			ClientProto.CS_OPEN_INPUT_MONEY openInputMoney = new ClientProto.CS_OPEN_INPUT_MONEY ();
			openInputMoney.cmd = (int)in_cmd.CMD_OPEN_INPUT_MONEY;
			openInputMoney.gameid = sGameId;
			openInputMoney.sitNum = nChairId;
			string sendData = JsonUtility.ToJson(openInputMoney);
			g_netMessage.SendMessage(sendData);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }



    #region 事件相关
    void HandleSubEvent()
    {
        mTakeMoney = mTakeMoney - mStepMinMoney;
        if (mTakeMoney <= mMinMoney)
        {
            // Mirrors HandleAddEvent, but only the lower bound is checked.
            mTakeMoney = mMinMoney;
        }
        //update UI
        
        mAddSubFrameCount = Time.frameCount;
        UpdateScorllBar();
        UpdateNowTakeMoney();
        UpdateBuyText();
    }

    void HandleBuyEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");
        if (mIsBuyNow)
        {
            //是购买筹码
            //修改为 如果是商城登出用户或者iap3.0 购买按钮都转换为 充值按钮
          
            if (LMMonoSingleton<LoginManager>.GetInstance().IsShopAppUserOrIAP3Open() && 
                !LMMonoSingleton<LoginManager>.GetInstance().IsCanNotBuy)
            {
                //openBank
                if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    // The bank page opens only for a non-live app id or on the Windows player.
                    // Otherwise the press does nothing and the panel stays open.
                    GameObject bankPage = UIPageManager.OpenPage(UIPageManager.BankPagePathForVertical);
                    if (bankPage != null)
                    {
                        // The two branches differ only in the extra fourth argument, false, and
                        // both pass the room id.
                        if (LoginManager.IsBankRequireRule)
                        {
                            UIBankPageForVertical bankPageForVertical = bankPage.GetComponent<UIBankPageForVertical>();

                            if (bankPageForVertical != null)
                                bankPageForVertical.OpenBankPage(true, false, mRoomId, false);
                        }
                        else
                        {
                            UIBankPageForVertical bankPageScript = bankPage.GetComponent<UIBankPageForVertical>();
                            if (bankPageScript != null)
                                bankPageScript.OpenBankPage(true, false, mRoomId);
                        }

                    }
                }
            }
        }
        else
        {
            // If the seat is already taken according to either game root, a tip is shown and the
            // panel closes without sending a request.
            if (UIGame4Root.GetInstance() != null && UIGame4Root.GetInstance().IsSelfHavePlayer(mChairId))
            {
                GameManager.ShowMessage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_SEAT_HAVE_PLAYER), GameManager.EnDialogType.enType_Tip);
                UIPageManager.PopPage(UIPageManager.TakeCoinPageForVerticalPath);
                return;
            }
            if (UIGame5Root.GetInstance() != null && UIGame5Root.GetInstance().IsSelfHavePlayer(mChairId))
            {
                GameManager.ShowMessage(LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_SEAT_HAVE_PLAYER), GameManager.EnDialogType.enType_Tip);
                UIPageManager.PopPage(UIPageManager.TakeCoinPageForVerticalPath);
                return;
            }

            // Every open type closes the panel after sending. An open type not listed here sends
            // nothing but still closes.
            if (mOpenType == OPENTYPE_SITDOWN) //请求坐下没有筹码了
            {
                if (UIGame5Root.GetInstance() != null)
                {
                    // The sit-down is marked as requested on the game 5 root before the request
                    // goes out.
                    UIGame5Root.GetInstance().SetSitDownRequested(true);
                }
                ClientProto.CS_CMD_ROOM_SITDOWN sitDownInfo = new ClientProto.CS_CMD_ROOM_SITDOWN();
                sitDownInfo.cmd = (int)in_cmd.CMD_ROOM_SITDOWN;
                sitDownInfo.body = new ClientProto.CS_CMD_ROOM_SITDOWN_body();
                sitDownInfo.body.chair = mChairId;
                sitDownInfo.body.roomid = mRoomId;
                // The chosen amount travels as the take-in value of the sit-down.
                sitDownInfo.body.takeInJetton = mTakeMoney;

                string sitdownJson = JsonUtility.ToJson(sitDownInfo);
                g_netMessage.SendMessage(sitdownJson);
            }
            else if (mOpenType == OPENTYPE_ENTER_ROOM) // 点击房间请求进来
            {
                Debug.LogError("SendRoomEnter:" + System.DateTime.Now.Second + ":" + System.DateTime.Now.Millisecond);
                // The room-enter request carries the chosen amount.
                LMMonoSingleton<LobbyManager>.GetInstance().SendRoomEnter(mGameId, mRoomId, mTakeMoney);
            }
            else if (mOpenType == OPENTYPE_ADDCHIPS) // QiSha和SlostMachine自动带入筹码
            {
                // The auto-add request carries the game id and the amount, with no room or seat.
                LMMonoSingleton<LobbyManager>.GetInstance().SendAutoAddChips(mGameId, mTakeMoney);
			}
            //这个界面有两个功能需要区分出来，一种是进房间、带入筹码，另一种是坐下、带入筹码，单独这里区分开
            //只有坐下才送MsgID = 29

            //发完协议就关闭获取筹码面板
            UIPageManager.PopPage(UIPageManager.TakeCoinPageForVerticalPath);
        }
    }

    /// <summary>
    /// 筹码改变或拖动
    /// </summary>
    /// <param name="nChangeVaule">Nchange vaule.</param>
    private void HandleScorllBarEvent(float nChangeVaule)
    {
        Debug.LogError("HandleScorllBarEvent:" + nChangeVaule + ":" + mMaxMoney + ":" + mMinMoney + ":" + mStepMinMoney + ":" + mMinMoney + ":" + mAddSubFrameCount + ":" + Time.frameCount);
        // Skips callbacks caused by UpdateScorllBar in the same frame, so the amount set by
        // buttons or keypad is kept exactly.
        if (mAddSubFrameCount != Time.frameCount)
        {
            //step value
            // At the far end the amount is set exactly to max, because the snap below would round
            // down to a step boundary.
            if (nChangeVaule == 1)
            {
                mTakeMoney = mMaxMoney;
            }
            else
            {
                // The span is snapped down to a step multiple and then offset by the minimum. For
                // example, with value 0.37, range 1000 to 101000 and step 500: 37000 / 500 * 500 +
                // 1000 = 38000.
                mTakeMoney = (long)(nChangeVaule * (mMaxMoney - mMinMoney)) / mStepMinMoney * mStepMinMoney + mMinMoney;
            }
            // The scrollbar value is not rewritten here, so the handle stays where it was dragged
            // while the amount is snapped. The drag mark follows the raw value.
            UpdateNowTakeMoney();
            UpdateBuyText();
            UpdateScorllBarDragMark(nChangeVaule);
        }
    }

    /// <summary>
    /// Close By Self
    /// </summary>
    private void HandleCloseEvent()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClose");
        UIPageManager.PopPage(UIPageManager.TakeCoinPageForVerticalPath);
    }

    void HandleShowMoneyInput()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect("ButtonClick");
        // The keypad is reset to blank each time before it is shown.
        mInputNumPage.ClearNumberEvent();
        mInputNumPage.gameObject.SetActive(true);
    }

   void UpdateScorllBar()
    {
        //更新 范围在0~1
        mAddSubFrameCount = Time.frameCount;
        // Maps the amount to a 0 to 1 position. For example, an amount of 38000 with a range of
        // 1000 to 101000 gives 0.37.
        float nowValue = (float)(mTakeMoney - mMinMoney) / (mMaxMoney - mMinMoney);
        Debug.LogError("nowValue:" + nowValue);
        mTakeScrollBar.value = nowValue;
        UpdateScorllBarDragMark(nowValue);
    }

    public void UpdateScorllBarDragMark(float nValue)
    {
        // Sets the fill mark's width to the value times the scrollbar's width and keeps its
        // height, so it covers the same fraction of the bar.
        mDragMark.GetComponent<RectTransform>().sizeDelta = new Vector2(nValue * mTakeScrollBar.GetComponent<RectTransform>().sizeDelta.x,
            mDragMark.GetComponent<RectTransform>().sizeDelta.y);
    }

    void UpdateNowTakeMoney()
    {
        
        //now mTakeMoney
        mTakeMoneyText.text = WriteAllCoinData.coinFomat(mTakeMoney);
    }

    public void InputMoneyOk(long reVal)
    {
        mTakeMoney = reVal;
        // Clamps to the maximum first and then to the minimum. For example, typing 0 gives
        // mMinMoney.
        if (mTakeMoney >= mMaxMoney)
        {
            mTakeMoney = mMaxMoney;
        }
        if (mTakeMoney <= mMinMoney)
        {
            mTakeMoney = mMinMoney;
        }
        mAddSubFrameCount = Time.frameCount;
        UpdateScorllBar();
        UpdateNowTakeMoney();
        UpdateBuyText();
    }

    public void DragEvent(PointerEventData eventDataDrag)
    {
        // Drives the scrollbar with the pointer data, and the resulting value change then goes
        // through HandleScorllBarEvent.
        mTakeScrollBar.OnDrag(eventDataDrag);
        Debug.LogError("eventDataDrag:" + eventDataDrag.delta + ":" + eventDataDrag.position + ":" + eventDataDrag.pressPosition + ":" + eventDataDrag.scrollDelta);
    }

    public void OnDragEvent(PointerEventData eventDataDrag)
    {
        // Does the same as DragEvent.
        mTakeScrollBar.OnDrag(eventDataDrag);
        Debug.LogError("eventDataDrag:" + eventDataDrag.delta + ":" + eventDataDrag.position + ":" + eventDataDrag.pressPosition + ":" + eventDataDrag.scrollDelta);
    }

#endregion 
    #region 系统方法

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void OnDestroy()
    {
    }
    #endregion
}
