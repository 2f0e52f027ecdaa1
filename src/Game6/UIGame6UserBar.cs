/*
 * Controls the player's bottom button bar: it turns serialized buttons on and off, wires their
 * click listeners, fades them between full and half alpha, and slides the coin buttons sideways.
 * Clicks are forwarded to UIGame6Root for betting, folding, saving and coin conversion, with a
 * sound played through SoundManager. ShowBetFoldButton is the central rewiring step that
 * ShowBFButton, ShowSaveButton, HideBFButton, Update and the dimming coroutine all go through, and
 * it stores the last bet and fold switches in IsShowBet and IsShowFold. Button slides are tracked
 * per object name in mButtonFlyDic so that a new slide replaces an old one, and StopAllTween can
 * finish them all, which Init does before applying a new game state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game6
{
    public class UIGame6UserBar : MonoBehaviour
    {
        [SerializeField]
        Button[] mCardAsBetButton;
        [SerializeField]
        Button mCrditAsCoinButton;
        [SerializeField]
        Button mLogoAsBetButton;
        [SerializeField]
        Button mFullHouseBtn;
        [SerializeField]
        Button mBetButton;
        [SerializeField]
        Button mFoldButton;
        [SerializeField]
        Button mConvertButton;
        [SerializeField]
        Button mCoinInButton;
        [SerializeField]
        Button mCoinOutButton;
        [SerializeField]
        Button mCashRefreshButton;
        [SerializeField]
        Animator mBetAni;
        [SerializeField]
        Animator mFoldAni;
        [SerializeField]
        GameObject mCoinBtnRoot;
        [SerializeField]
        GameObject mBetFoldRoot;
        [SerializeField]
        GameObject mFullCahRoot;
        [SerializeField]
        Sprite mFULBtnSprite;
        [SerializeField]
        Sprite mGrayBtnSprite;
        [SerializeField]
        Text mCashText;
        /// <summary>
        /// Running slide tweens keyed by GameObject name, created on first use in
        /// DoButtonLocalMovexX. Because the key is the name, two buttons with the same name would
        /// share one entry and cancel each other's slides.
        /// </summary>
        Dictionary<string, Tween> mButtonFlyDic;
        public void SetGameStart()
        {
        }
        public void HideBFButton()
        {
            ShowBetFoldButton(false, false, false, false);
        }
        /// <summary>
        /// A layout of 0 hides all three buttons and snaps them to X = 0. 1 shows convert at 0
        /// with coin-in/out at -600. 2 and 3 reverse that, and 3 also hides coin-out. isAnimate
        /// chooses between animating and snapping.
        /// </summary>
        public void ShowCoinButton(bool a, bool isAnimate, int layout)
        {
            mConvertButton.gameObject.SetActive(layout != 0);
            mCoinInButton.gameObject.SetActive(layout != 0);
            mCoinOutButton.gameObject.SetActive(layout != 0);
            switch (layout)
            {
                case 1:
                    DoButtonLocalMovexX(0f, isAnimate, 0f, new[] { mConvertButton.gameObject });
                    DoButtonLocalMovexX(-mOffsetCount, isAnimate, 0f, new[] { mCoinInButton.gameObject, mCoinOutButton.gameObject });
                    break;
                case 2:
                    DoButtonLocalMovexX(-mOffsetCount, isAnimate, 0f, new[] { mConvertButton.gameObject });
                    DoButtonLocalMovexX(0f, isAnimate, 0f, new[] { mCoinInButton.gameObject, mCoinOutButton.gameObject });
                    break;
                case 3:
                    DoButtonLocalMovexX(-mOffsetCount, isAnimate, 0f, new[] { mConvertButton.gameObject });
                    DoButtonLocalMovexX(0f, isAnimate, 0f, new[] { mCoinInButton.gameObject, mCoinOutButton.gameObject });
                    // Coin-out is deactivated only after its slide was started, because it was
                    // still active when the move ran.
                    mCoinOutButton.gameObject.SetActive(false);
                    break;
                default:
                    // Snapping is forced here because the buttons were just deactivated, and the
                    // animated path skips inactive objects.
                    DoButtonLocalMovexX(0f, false, 0f, new[] { mConvertButton.gameObject, mCoinInButton.gameObject, mCoinOutButton.gameObject });
                    break;
            }
        }
        /// <summary>
        /// X offset, negated, that ShowCoinButton slides the off-side coin buttons to. Changing it
        /// moves every layout at once.
        /// </summary>
        private int mOffsetCount = 600;
        private Color fulTextColor = new Color(0x00 / 255f, 0x00 / 255f, 0x00 / 255f, 1);
        /// <summary>
        /// Reachable only while ShowFulButton(true) has attached it. It plays the click sound and
        /// then asks the root to open the full page.
        /// </summary>
        private void HandleFullHouseOpenEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CLICK));
            UIGame6Root.GetInstance().OpenFullPageEx();
        }
        /// <summary>
        /// Swaps between the active and gray sprites and attaches or detaches the open handler. It
        /// also sets coin-out visibility to match isEnable.
        /// </summary>
        public void ShowFulButton(bool isEnable)
        {
            if (!isEnable)
            {
                mFullHouseBtn.GetComponent<Image>().sprite = mGrayBtnSprite;
                mFullHouseBtn.onClick.RemoveListener(HandleFullHouseOpenEvent);
            }
            else
            {
                mFullHouseBtn.GetComponent<Image>().sprite = mFULBtnSprite;
                mFullHouseBtn.onClick.AddListener(HandleFullHouseOpenEvent);
            }
            mCoinOutButton.gameObject.SetActive(isEnable);
        }
        private delegate void OnCompleteDo();
        private event OnCompleteDo onCompletDo;
        /// <summary>
        /// Last bet and fold switches passed to ShowBetFoldButton. ENAfterClick restores them after
        /// dimming, and Update only fires its pending reveal while IsShowBet is true.
        /// </summary>
        private bool IsShowBet = true;
        private bool IsShowFold = true;
        /// <summary>
        /// Listeners are cleared first, so every call rewires the buttons from scratch and clicks
        /// never stack. isDim true dims both buttons to half alpha and leaves them without
        /// listeners. Otherwise isBetOn and isFoldOn each decide whether bet and fold are clickable
        /// at full alpha or dimmed without a listener.
        /// </summary>
        public void ShowBetFoldButton(bool isDim, bool b, bool isBetOn = true, bool isFoldOn = true)
        {
            mBetButton.onClick.RemoveAllListeners();
            mFoldButton.onClick.RemoveAllListeners();
            // Card buttons act as extra bet buttons, so they are cleared here together with the
            // bet button and only get a handler back when bet is enabled.
            ChangeCardAsBetBtnClick(null);
            IsShowBet = isBetOn;
            IsShowFold = isFoldOn;
            float changeColorOffset = 0;
            if (isDim)
                changeColorOffset = mOffsetCount;
            if (isDim)
            {
                // Only alpha is replaced. The existing RGB of the image and the label is carried
                // over, so tinting set elsewhere survives the dim.
                var tempImageColor = mBetButton.GetComponent<Image>().color;
                var tempTextColor = mBetButton.GetComponentInChildren<Text>(true).color;
                mBetButton.GetComponent<Image>().color = new Color(tempImageColor.r, tempImageColor.g, tempImageColor.b, 0.5f);
                mBetButton.GetComponentInChildren<Text>(true).color = new Color(tempTextColor.r, tempTextColor.g, tempTextColor.b, 0.5f);
                tempImageColor = mFoldButton.GetComponent<Image>().color;
                tempTextColor = mFoldButton.GetComponentInChildren<Text>(true).color;
                mFoldButton.GetComponent<Image>().color = new Color(tempImageColor.r, tempImageColor.g, tempImageColor.b, 0.5f);
                mFoldButton.GetComponentInChildren<Text>(true).color = new Color(tempTextColor.r, tempTextColor.g, tempTextColor.b, 0.5f);
            }
            else
            {
                if (IsShowBet)
                {
                    mBetButton.onClick.AddListener(HandleBetEvent);
                    // Every card button gets the same handler, so clicking a card behaves like
                    // clicking bet.
                    ChangeCardAsBetBtnClick(HandleBetEvent);
                }
                if (IsShowFold)
                {
                    mFoldButton.onClick.AddListener(HandleFlodEvent);
                }
                var tempImageColor = mBetButton.GetComponent<Image>().color;
                var tempTextColor = mBetButton.GetComponentInChildren<Text>(true).color;
                mBetButton.GetComponent<Image>().color = new Color(tempImageColor.r, tempImageColor.g, tempImageColor.b, isBetOn ? 1f : 0.5f);
                mBetButton.GetComponentInChildren<Text>(true).color = new Color(tempTextColor.r, tempTextColor.g, tempTextColor.b, isBetOn ? 1f : 0.5f);
                tempImageColor = mFoldButton.GetComponent<Image>().color;
                tempTextColor = mFoldButton.GetComponentInChildren<Text>(true).color;
                mFoldButton.GetComponent<Image>().color = new Color(tempImageColor.r, tempImageColor.g, tempImageColor.b, isFoldOn ? 1f : 0.5f);
                mFoldButton.GetComponentInChildren<Text>(true).color = new Color(tempTextColor.r, tempTextColor.g, tempTextColor.b, isFoldOn ? 1f : 0.5f);
            }
        }
        private void HandleFlodEvent()
        {
            // When DoOnlyBet(1) returns false the action was refused, and the player sees the
            // no-chips tip instead of hearing the fold sound.
            if (!UIGame6Root.GetInstance().DoOnlyBet(1))
            {
                UIGame6Root.GetInstance().OpenTipsPage(LocManager.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_NOCHIPS));
                return;
            }
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_FOLD));
        }
        /// <summary>
        /// Arms a delayed reveal: Update enables bet and fold one real-time second after this call.
        /// </summary>
        public void ShowBetFoldButtonAfterSendCard()
        {
            IsShowBet = true;
            WillShowBetTime = Time.realtimeSinceStartup;
        }
        private void DoButtonLocalMovexX(float targetX, bool isAnimate, float delay, params GameObject[] targetGo)
        {
            if (mButtonFlyDic == null)
                mButtonFlyDic = new Dictionary<string, Tween>(); 
            Tween tempTween = null;
            if (isAnimate)
            {
                for (int i = 0; i < targetGo.Length; i++)
                {
                    var index = i;
                    // When animating, hidden buttons get no tween and keep their old X. The snap
                    // branch below moves them regardless of active state.
                    if (targetGo[index].activeSelf == false)
                        continue;
                    if (mButtonFlyDic.ContainsKey(targetGo[index].name))
                    {
                        // Kill without completing leaves the old tween's OnComplete unrun, so its
                        // dictionary entry is overwritten just below rather than removed.
                        mButtonFlyDic[targetGo[index].name].Kill();
                        mButtonFlyDic[targetGo[index].name] = null;
                    }
                    // The tween waits delay seconds and then runs over TWEEN_BUTTON_FLY_TIME. On
                    // completion it drops its dictionary entry and snaps X to the target so the
                    // final position is exact.
                    tempTween = targetGo[index].transform.DOLocalMoveX(targetX, UIGame6Config.TWEEN_BUTTON_FLY_TIME).SetDelay(delay).OnComplete(() =>
                    {
                        mButtonFlyDic.Remove(targetGo[index].name);
                        tempTween = null;
                        targetGo[index].transform.localPosition = new Vector3(targetX, targetGo[index].transform.localPosition.y);
                    });
                    // A per-tween timeScale of 6 plays it six times faster. For example, a
                    // TWEEN_BUTTON_FLY_TIME of 0.6 s would finish in about 0.1 s.
                    tempTween.timeScale = 6f;
                    if (mButtonFlyDic.ContainsKey(targetGo[index].name))
                    {
                        mButtonFlyDic[targetGo[index].name] = tempTween;
                    }
                    else
                    {
                        mButtonFlyDic.Add(targetGo[index].name, tempTween);
                    }
                }
            }
            else
            {
                for (int i = 0; i < targetGo.Length; i++)
                {
                    // Snapping keeps the current Y, while the two-argument Vector3 constructor
                    // sets Z to 0, matching the tween's completion snap.
                    targetGo[i].transform.localPosition = new Vector3(targetX, targetGo[i].transform.localPosition.y);
                }
            }
        }
        /// <summary>
        /// Passing null just clears every card button. Otherwise all of them get one and the same
        /// handler, and clearing first prevents duplicates.
        /// </summary>
        void ChangeCardAsBetBtnClick(UnityEngine.Events.UnityAction onClick)
        {
            for (int i = 0; i < mCardAsBetButton.Length; i++)
            {
                mCardAsBetButton[i].onClick.RemoveAllListeners();
            }
            if (onClick != null)
            {
                for (int i = 0; i < mCardAsBetButton.Length; i++)
                {
                    mCardAsBetButton[i].onClick.AddListener(onClick);
                }
            }
        }
        private void AddButtonListener()
        {
            // Convert, coin-in and the credit button all trigger the same request, DoCallCoin(1).
            mConvertButton.onClick.AddListener(HandleConvertEvent);
            mCoinInButton.onClick.AddListener(HandleConvertEvent);
            mCrditAsCoinButton.onClick.AddListener(HandleConvertEvent);
            mCoinOutButton.onClick.AddListener(HandleCoinOutEvent);
            mLogoAsBetButton.onClick.AddListener(HandleBetEvent);
            // The refresh listener is a delegate bound to the UIGame6Root instance that exists
            // when Start runs.
            mCashRefreshButton.onClick.AddListener(UIGame6Root.GetInstance().PlayGetBonusAwardReq);
        }
        private void DestoryAnimator()
        {
            mBetAni = null;
            mFoldAni = null;
        }
        void Start()
        {
            // Listeners for the fixed buttons are attached once here. Bet, fold, card and
            // full-house listeners are managed by the Show methods instead.
            AddButtonListener();
        }
        void OnDestroy()
        {
            // Listeners are detached before the references are nulled, because
            // RemoveButtonListener dereferences each button it clears.
            RemoveButtonListener();
            DestoryGameObject();
        }
        #region Button Event
        private void HandleConvertEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CHIPS_REDEEM));
            // Argument 1 selects conversion, while HandleCoinOutEvent passes 2 for coin-out.
            UIGame6Root.GetInstance().DoCallCoin(1);
        }
        private void HandleCoinOutEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CLICK));
            UIGame6Root.GetInstance().DoCallCoin(2);
        }
        private bool IsShowSave;
        Coroutine ShowBetBtnCor;
        public void HideBetButton()
        {
        }
        public void ShowBFButton()
        {
            mBetButton.GetComponentInChildren<Text>(true).text = LocManager.GetInstance().GetText(Game6LangKeys.KEY_GAME6_BUTTON_BET);
            // Bet is forced on, while fold keeps whatever IsShowFold was last set to.
            ShowBetFoldButton(false, true, true, IsShowFold);
            // ShowBetFoldButton has already added HandleBetEvent, but ChangeBetButtonEvent clears
            // listeners first, so the bet button ends up with a single handler.
            ChangeBetButtonEvent(true);
        }
        public void ShowSaveButton()
        {
            mBetButton.GetComponentInChildren<Text>(true).text = LocManager.GetInstance().GetText(Game6LangKeys.KEY_GAME6_BUTTON_SAVE);
            // The save button reuses the bet button with fold turned off. ChangeBetButtonEvent
            // must run after ShowBetFoldButton, or the bet handler attached by that call would
            // stay in place of HandleSaveEvent.
            ShowBetFoldButton(false, false, true, false);
            ChangeBetButtonEvent(false);
        }
        private void ChangeBetButtonEvent(bool isBet)
        {
            // Clearing first means switching between bet and save never leaves both handlers
            // attached.
            mBetButton.onClick.RemoveAllListeners();
            if (isBet)
            {
                mBetButton.onClick.AddListener(HandleBetEvent);
                ChangeCardAsBetBtnClick(HandleBetEvent);
            }
            else
            {
                mBetButton.onClick.AddListener(HandleSaveEvent);
                ChangeCardAsBetBtnClick(HandleSaveEvent);
            }
        }
        private void HandleSaveEvent()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CLICK));
            UIGame6Root.GetInstance().DoSave();
        }
        private void HandleBetEvent()
        {
            // If DoBet(5) returns true, the bet went through and only the sound plays. If it
            // returns false, the no-chips tip opens.
            if (UIGame6Root.GetInstance().DoBet(5))
            {
                SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_BET));
                return;
            }
            UIGame6Root.GetInstance().OpenTipsPage(LocManager.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_NOCHIPS));
        }
        #endregion
        private IEnumerator ENAfterClick()
        {
            // Dims both buttons for one scaled-time second, then rewires them with the remembered
            // bet and fold switches.
            ShowBetFoldButton(true, false, IsShowBet, IsShowFold);
            yield return new WaitForSeconds(1f);
            ShowBetFoldButton(false, false, IsShowBet, IsShowFold);
        }
        void DestoryGameObject()
        {
            mCoinBtnRoot = null;
            mBetFoldRoot = null;
            mFullCahRoot = null;
        }
        void RemoveButtonListener()
        {
            // Each listener is detached before its reference is nulled. The card buttons are
            // cleared through ChangeCardAsBetBtnClick before their array is dropped.
            mFullHouseBtn.onClick.RemoveListener(HandleFullHouseOpenEvent);
            mFullHouseBtn = null;
            mBetButton.onClick.RemoveAllListeners();
            mBetButton = null;
            mFoldButton.onClick.RemoveListener(HandleFlodEvent);
            mFoldButton = null;
            mConvertButton.onClick.RemoveListener(HandleConvertEvent);
            mConvertButton = null;
            mCoinInButton.onClick.RemoveListener(HandleConvertEvent);
            mCoinInButton = null;
            mCrditAsCoinButton.onClick.RemoveAllListeners();
            mCrditAsCoinButton = null;
            mCoinOutButton.onClick.RemoveListener(HandleCoinOutEvent);
            mCoinOutButton = null;
            ChangeCardAsBetBtnClick(null);
            mCardAsBetButton = null;
            mLogoAsBetButton = null;
            mCashRefreshButton.onClick.RemoveAllListeners();
            mCashRefreshButton = null;
        }
        public void Init(UIGame6Root.StateEnum gameStatus, bool Enalble = true)
        {
            // Running slides are completed rather than just stopped, so buttons land on their
            // targets before the new state applies. This also stops a pending dim coroutine.
            StopAllTween();
            // The Watcher state hides bet, fold, the coin buttons' root and the full-cash root,
            // and any other state shows them.
            mBetButton.gameObject.SetActive(gameStatus != UIGame6Root.StateEnum.Watcher);
            mFoldButton.gameObject.SetActive(gameStatus != UIGame6Root.StateEnum.Watcher);
            mCoinBtnRoot.SetActive(gameStatus != UIGame6Root.StateEnum.Watcher);
            mFullCahRoot.SetActive(gameStatus != UIGame6Root.StateEnum.Watcher);
            // When Enalble is false, the cash text's visibility is left as it was.
            if (Enalble)
            {
                mCashText.gameObject.SetActive(gameStatus != UIGame6Root.StateEnum.Watcher);
            }
            // The label is reset to the bet text in case ShowSaveButton had changed it.
            mBetButton.GetComponentInChildren<Text>(true).text = LocManager.GetInstance().GetText(Game6LangKeys.KEY_GAME6_BUTTON_BET);
        }
        void Update()
        {
            // A value of -1 means nothing is pending. For example, if the reveal is armed at 10.0
            // s, the first frame at or after 11.0 s clears the timer and enables both buttons, so
            // the reveal fires once. Real time ignores Time.timeScale. While IsShowBet is false
            // the timer stays armed, and it fires as soon as IsShowBet becomes true again.
            if (WillShowBetTime != -1 && IsShowBet && Time.realtimeSinceStartup >= (WillShowBetTime + 1))
            {
                WillShowBetTime = -1;
                ShowBetFoldButton(false, true, true, true);
            }
        }
        private void AfterClick()
        {
            // Only one dimming coroutine runs at a time. A new click restarts the one-second
            // window instead of stacking another one.
            if (ShowBetBtnCor != null)
            {
                StopCoroutine(ShowBetBtnCor);
                ShowBetBtnCor = null;
            }
            ShowBetBtnCor = StartCoroutine(ENAfterClick());
        }
        private float WillShowBetTime = -1;
        private void StopAllTween(bool bComplete=true)
        {
            if (mButtonFlyDic != null && mButtonFlyDic.Count > 0)
            {
                // A completed tween removes its own entry, so the tweens are taken out first.
                Tween[] tweens = mButtonFlyDic.Values.ToArray();
                for (int i = 0; i < tweens.Length; i++)
                {
                    // Kill(true) completes each tween and runs its OnComplete, so buttons jump to
                    // their targets. With false they stop where they are, and their entries are
                    // left for Clear.
                    tweens[i].Kill(bComplete);
                }
                mButtonFlyDic.Clear();
            }
            if (ShowBetBtnCor != null)
            {
                StopCoroutine(ShowBetBtnCor);
                ShowBetBtnCor = null;
            }
        }
    }
}
