/*
 * Lets the player choose how many chips to take to a table, between a minimum and a maximum, using
 * a scrollbar, add and subtract buttons and a number-input panel. When the chosen amount exceeds
 * the player's total, it opens a bank page; otherwise it sends a request to the server. Show
 * reuses the single instance held in _ptr and calls InitData to set the range and the starting
 * amount. The button, input and scroll paths each set mTakeMoney and then refresh the scrollbar,
 * the amount text and the buy button. Changes made by code stamp mAddSubFrameCount, so the
 * scrollbar's own value-changed event in that frame is ignored.
 */
namespace Valravik
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UIGame42TakeCoinPage : MonoBehaviour
    {
        /// <summary>
        /// Seat index passed to InitData. It defaults to -1 when no seat is given, and OnBuyBtnClk
        /// checks it against seated players before sending any request.
        /// </summary>
        private int mChairId = -1;
        /// <summary>
        /// These values select which request OnBuyBtnClk sends: entering the room, sitting down, or
        /// auto-adding chips.
        /// </summary>
        public const int OPENTYPE_ADDCHIPS = 2;
        public const int OPENTYPE_ENTER_ROOM = 0;
        public const int OPENTYPE_SITDOWN = 1;
        [SerializeField]
        private Text mAllMoneyText;
        [SerializeField]
        private Image mDragMark;
        [SerializeField]
        private Button mShowInputBtn;
        [SerializeField]
        private UITakeCoinInputNumPage mInputNumPage;
        private int mOpenType;
        private long mAllMoney;
        /// <summary>
        /// Range bounds for the chosen amount. InitData closes the page when the maximum is not
        /// above the minimum, before the range is used to place the scrollbar.
        /// </summary>
        private long mMinMoney;
        private long mMaxMoney;
        /// <summary>
        /// Increment for the add and subtract buttons, and the rounding unit for scroll positions.
        /// </summary>
        private long mStepMinMoney;
        private long mTakeMoney;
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
        private Text mMinMaxText;
        [SerializeField]
        private Text mBuyBtnText;
        [SerializeField]
        private Sprite mBuySprite;
        [SerializeField]
        private Sprite mAddSprite;
        [SerializeField]
        private Sprite mGraySprite;
        /// <summary>
        /// True when the chosen amount exceeds the total, which turns the main button into a
        /// bank-page opener.
        /// </summary>
        private bool mIsBuyNow;
        private string mGameId = string.Empty;
        private string mRoomId = string.Empty;
        /// <summary>
        /// Frame stamp set by code-driven changes. OnScrollValueChanged skips events from that
        /// frame, so setting the scrollbar value does not re-round an amount that was already
        /// clamped.
        /// </summary>
        private int mAddSubFrameCount = -1;
        /// <summary>
        /// The single live page instance, used by Show and ClosePage and cleared in OnDestroy.
        /// </summary>
        private static UIGame42TakeCoinPage _ptr;

        private void OnScrollValueChanged(float fDragValue)
        {
            // Only user drags reach this block. For example, min 1000, max 21000, step 100 and
            // drag 0.123 give 2460, then 24 after integer division, then 24*100+1000 = 3400.
            if (this.mAddSubFrameCount != Time.frameCount)
            {
                long takeMoney = 0L;
                // At the far right the exact maximum is used, because rounding down to a step
                // would miss a maximum that is not on a step boundary.
                if (fDragValue == 1f)
                {
                    takeMoney = this.mMaxMoney;
                }
                else
                {
                    takeMoney = ((long) (fDragValue * (this.mMaxMoney - this.mMinMoney))) / this.mStepMinMoney;
                    takeMoney = (takeMoney * this.mStepMinMoney) + this.mMinMoney;
                }
                this.mTakeMoney = takeMoney;
                this.UpdateTakeMoneyText();
                this.UpdateBuyBtnState();
                this.UpdateDragMarkSize(fDragValue);
            }
        }

        public static void ClosePage()
        {
            // Acts only while an instance is registered, so a repeated call does nothing.
            if (_ptr != null)
            {
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
                UIPageManager.PopPage(UIPageManager.TakeCoinPage);
                _ptr = null;
            }
        }

        private void OnSubBtnClk()
        {
            // Moves one step down and clamps at the minimum: with min 1000 and step 100, 1050
            // becomes 950 and then 1000.
            this.mTakeMoney -= this.mStepMinMoney;
            if (this.mTakeMoney <= this.mMinMoney)
            {
                this.mTakeMoney = this.mMinMoney;
            }
            // Stamping the frame makes the scrollbar event raised by UpdateScrollValue get
            // ignored, so the exact clamped amount is kept.
            this.mAddSubFrameCount = Time.frameCount;
            this.UpdateScrollValue();
            this.UpdateTakeMoneyText();
            this.UpdateBuyBtnState();
        }

        public void OnInputNumOk(long targetNum)
        {
            this.mTakeMoney = targetNum;
            // The typed value is clamped to the range: anything above the maximum becomes the
            // maximum, and anything below the minimum becomes the minimum.
            if (this.mTakeMoney >= this.mMaxMoney)
            {
                this.mTakeMoney = this.mMaxMoney;
            }
            if (this.mTakeMoney <= this.mMinMoney)
            {
                this.mTakeMoney = this.mMinMoney;
            }
            this.mAddSubFrameCount = Time.frameCount;
            this.UpdateScrollValue();
            this.UpdateTakeMoneyText();
            this.UpdateBuyBtnState();
        }

        public void OnScrollPointDown(PointerEventData eventDataDrag)
        {
            // Passes the pointer-down event from the click area to the scrollbar's drag handling.
            this.mTakeScrollBar.OnDrag(eventDataDrag);
            Debug.LogError("eventDataDrag:" + eventDataDrag.delta + ":" + eventDataDrag.position + ":" + eventDataDrag.pressPosition + ":" + eventDataDrag.scrollDelta);
        }

        private void UpdateTakeMoneyText()
        {
            this.mTakeMoneyText.text = WriteAllCoinData.coinFomat(this.mTakeMoney);
        }

        private void UpdateScrollValue()
        {
            this.mAddSubFrameCount = Time.frameCount;
            // Maps the amount linearly onto 0..1. For min 1000, max 21000 and amount 11000 this
            // gives 0.5.
            float value = (float) (((double) (this.mTakeMoney - this.mMinMoney)) / (this.mMaxMoney - this.mMinMoney));
            Debug.LogError("nowValue:" + value);
            this.mTakeScrollBar.value = value;
            this.UpdateDragMarkSize(value);
        }

        private void OnBuyBtnClk()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            // In buy mode, only logged-in non-guest players get the bank page, and no request is
            // sent.
            if (this.mIsBuyNow)
            {
                if (LMMonoSingleton<LoginManager>.GetInstance().IsLogined() && !LMMonoSingleton<LoginManager>.GetInstance().IsLoginGuest())
                {
                    // The bank page opens only when the app identifier differs from
                    // NORMAL_APP_LIVE_ID, or on the Windows player.
                    if ((Application.identifier != LoginManager.NORMAL_APP_LIVE_ID) || (Application.platform == RuntimePlatform.WindowsPlayer))
                    {
                        GameObject obj2 = UIPageManager.OpenPage(UIPageManager.BankPagePathForVertical);
                        if (obj2 != null)
                        {
                            // The two branches differ only in whether the fourth OpenBankPage
                            // argument is passed as false.
                            if (LoginManager.IsBankRequireRule)
                            {
                                UIBankPageForVertical component = obj2.GetComponent<UIBankPageForVertical>();
                                if (component != null)
                                {
                                    component.OpenBankPage(true, false, this.mRoomId, false);
                                }
                            }
                            else
                            {
                                UIBankPageForVertical page = obj2.GetComponent<UIBankPageForVertical>();
                                if (page != null)
                                {
                                    page.OpenBankPage(true, false, this.mRoomId);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A seat that is already taken is reported and the page is closed before any
                // request is sent.
                if (UIGame42Root.Instance != null && UIGame42Root.Instance.IsHaveSitDownPlayer(this.mChairId))
                {
                    string content = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_SEAT_HAVE_PLAYER);
                    GameManager.ShowMessage(content, GameManager.EnDialogType.enType_Tip);
                    UIPageManager.PopPage(UIPageManager.TakeCoinPage);
                    return;
                }
                // The request depends on how the page was opened, and each request carries the
                // chosen amount.
                if (this.mOpenType == OPENTYPE_SITDOWN)
                {
                    ClientProto.CS_CMD_ROOM_SITDOWN sitDown = new ClientProto.CS_CMD_ROOM_SITDOWN {
                        cmd = (int)in_cmd.CMD_ROOM_SITDOWN,
                        body = new ClientProto.CS_CMD_ROOM_SITDOWN_body()
                    };
                    sitDown.body.chair = this.mChairId;
                    sitDown.body.roomid = this.mRoomId;
                    sitDown.body.takeInJetton = this.mTakeMoney;
                    string json = JsonUtility.ToJson(sitDown);
                    g_netMessage.SendMessage(json);
                }
                else if (this.mOpenType == OPENTYPE_ENTER_ROOM)
                {
                    Debug.LogError("SendRoomEnter:" + DateTime.Now.Second + ":" + DateTime.Now.Millisecond);
                    LMMonoSingleton<LobbyManager>.GetInstance().SendRoomEnter(this.mGameId, this.mRoomId, this.mTakeMoney);
                }
                else if (this.mOpenType == OPENTYPE_ADDCHIPS)
                {
                    LMMonoSingleton<LobbyManager>.GetInstance().SendAutoAddChips(this.mGameId, this.mTakeMoney);
                }
                // The page closes after this branch, including when mOpenType matches none of the
                // three constants.
                UIPageManager.PopPage(UIPageManager.TakeCoinPage);
            }
        }

        /// <summary>
        /// Reuses the cached page instance or loads the page. If there is no object, or it has no
        /// page component, nothing is initialised.
        /// </summary>
        public static void Show(long totalMoney, long minBet, long maxBet, string gameId, string roomId, int openType, int chairId = -1, bool isOpenInput = true, long loanAmountInChips = 0L)
        {
            if (_ptr == null)
            {
                GameObject pageGo = UIPageManager.LoadPage(UIPageManager.TakeCoinPage, "Game42");
                if (pageGo != null)
                {
                    _ptr = pageGo.GetComponent<UIGame42TakeCoinPage>();
                    if (_ptr == null)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // InitData runs on every call, so a reused instance is reset to the new range and
            // amount.
            _ptr.InitData(totalMoney, minBet, maxBet, gameId, roomId, openType, chairId, isOpenInput, loanAmountInChips);
        }

        private void OnCloseBtnClk()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
            UIPageManager.PopPage(UIPageManager.TakeCoinPage);
        }

        private void OnShowInputBtnClk()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            // The input panel is reset through ClearNumberEvent before it becomes visible.
            this.mInputNumPage.ClearNumberEvent();
            this.mInputNumPage.gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
            // Clearing the pointer makes the next Show load a fresh page instead of using a
            // destroyed instance.
            _ptr = null;
        }

        private void OnDisable()
        {
        }

        private void OnEnable()
        {
        }

        public void InitData(long totalMoney, long minBet, long maxBet, string gameId, string roomId, int openType, int chairId = -1, bool isOpenInput = true, long loanAmountInChips = 0L)
        {
            this.mRoomId = roomId;
            this.mGameId = gameId;
            this.mOpenType = openType;
            this.mChairId = chairId;
            this.mAllMoney = totalMoney;
            this.mMinMoney = minBet;
            // When adding chips, a loan amount larger than minBet raises the minimum to that loan
            // amount.
            if ((openType == OPENTYPE_ADDCHIPS) && (loanAmountInChips > this.mMinMoney))
            {
                this.mMinMoney = loanAmountInChips;
            }
            // For logged-in non-guest players the maximum is maxBet, capped by the total only for
            // the NORMAL_APP_LIVE_ID app or when adding chips. Others are always capped: a total
            // of 5000 with maxBet 20000 gives a maximum of 5000.
            if (!LMMonoSingleton<LoginManager>.GetInstance().IsLoginGuest() && LMMonoSingleton<LoginManager>.GetInstance().IsLogined())
            {
                this.mMaxMoney = maxBet;
                if ((Application.identifier == LoginManager.NORMAL_APP_LIVE_ID) || (openType == 2))
                {
                    this.mMaxMoney = (totalMoney < maxBet) ? totalMoney : maxBet;
                }
            }
            else
            {
                this.mMaxMoney = (totalMoney < maxBet) ? totalMoney : maxBet;
            }
            // The step is 1/200 of the table maximum, and at least 1. For example, a maxBet of
            // 20000 gives a step of 100.
            this.mStepMinMoney = Math.Max(1L, maxBet / 200L);
            this.mMinMaxText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKEMONEY_MIN_MAX_NOTICE) + WriteAllCoinData.coinFomat(minBet) + "/" + WriteAllCoinData.coinFomat(maxBet);
            // The starting amount is the total capped at maxBet, raised to minBet if lower. For
            // example, a total of 500 with minBet 1000 starts at 1000, which exceeds the total.
            this.mTakeMoney = (totalMoney > maxBet) ? maxBet : totalMoney;
            if (this.mTakeMoney < minBet)
            {
                this.mTakeMoney = minBet;
            }
            // The displayed total leaves out the loan amount, while mAllMoney keeps the full
            // total.
            this.mAllMoneyText.text = WriteAllCoinData.coinFomat(totalMoney - loanAmountInChips);
            // Stamped before the scrollbar is set, so the resulting value-changed event does not
            // overwrite the starting amount.
            this.mAddSubFrameCount = Time.frameCount;
            if (this.mMaxMoney <= this.mMinMoney)
            {
                UIPageManager.PopPage(UIPageManager.TakeCoinPage);
                return;
            }
            this.UpdateScrollValue();
            this.UpdateTakeMoneyText();
            this.UpdateBuyBtnState();
            // Optionally tells the server that the input dialog opened, sending the game id and
            // the seat.
            if (isOpenInput)
            {
                ClientProto.CS_OPEN_INPUT_MONEY openInput = new ClientProto.CS_OPEN_INPUT_MONEY {
                    cmd = (int)in_cmd.CMD_OPEN_INPUT_MONEY,
                    gameid = gameId,
                    sitNum = chairId
                };
                string json = JsonUtility.ToJson(openInput);
                g_netMessage.SendMessage(json);
            }
        }

        private void Start()
        {
            // Listeners are attached once here. The input panel is initialised and its confirm
            // callback is routed to OnInputNumOk.
            this.mAddBtn.onClick.AddListener(this.HandleAddEvent);
            this.mSubBtn.onClick.AddListener(this.OnSubBtnClk);
            this.mCloseBtn.onClick.AddListener(this.OnCloseBtnClk);
            this.mBuyBtn.onClick.AddListener(this.OnBuyBtnClk);
            this.mTakeScrollBar.onValueChanged.AddListener(this.OnScrollValueChanged);
            this.mScrollClickBar.onPointDown = this.OnScrollPointDown;
            this.mInputNumPage.Init();
            this.mInputNumPage.onInputOk = this.OnInputNumOk;
            this.mShowInputBtn.onClick.AddListener(this.OnShowInputBtnClk);
        }

        private void Update()
        {
        }

        private void HandleAddEvent()
        {
            // Moves one step up and clamps at the maximum: with max 21000 and step 100, 20950
            // becomes 21050 and then 21000.
            this.mTakeMoney += this.mStepMinMoney;
            if (this.mTakeMoney >= this.mMaxMoney)
            {
                this.mTakeMoney = this.mMaxMoney;
            }
            this.mAddSubFrameCount = Time.frameCount;
            this.UpdateScrollValue();
            this.UpdateTakeMoneyText();
            this.UpdateBuyBtnState();
        }

        public void UpdateDragMarkSize(float fDragValue)
        {
            // Sets the mark's width to the given fraction of the scrollbar's width and keeps its
            // height. With 0.25 and a 400-wide bar, the mark becomes 100 wide.
            this.mDragMark.GetComponent<RectTransform>().sizeDelta = new Vector2(fDragValue * this.mTakeScrollBar.GetComponent<RectTransform>().sizeDelta.x, this.mDragMark.GetComponent<RectTransform>().sizeDelta.y);
        }

        private void UpdateBuyBtnState()
        {
            // Buy mode is entered only when the chosen amount is strictly greater than the total.
            if (this.mTakeMoney > this.mAllMoney)
            {
                this.mIsBuyNow = true;
            }
            else
            {
                this.mIsBuyNow = false;
            }
            if (this.mIsBuyNow)
            {
                // Logged-in non-guest players see the buy sprite and label. Guests or players who
                // are not logged in get the gray sprite with the add label.
                if (LMMonoSingleton<LoginManager>.GetInstance().IsLogined() && !LMMonoSingleton<LoginManager>.GetInstance().IsLoginGuest())
                {
                    this.mBuyBtn.GetComponent<Image>().sprite = this.mBuySprite;
                    this.mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_BUY);
                }
                else
                {
                    this.mBuyBtn.GetComponent<Image>().sprite = this.mGraySprite;
                    this.mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_ADD);
                }
            }
            else
            {
                this.mBuyBtn.GetComponent<Image>().sprite = this.mAddSprite;
                this.mBuyBtnText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocalString.KEY_TAKECOIN_BTN_ADD);
            }
        }
    }
}
