/*
 * Drives one seat's widget at the game table. It switches between the seated and empty-seat roots
 * and shows the status badges, the robot overlay and the wait overlay. It also fills in the
 * nickname, chips, seat number, head image and a countdown ring, and plays DOTween animations for
 * chip changes, pass, win tip, fly chips and a head particle effect. Each running animation is
 * kept in a field, so starting it again kills the old one first, and ResetEffects stops them all.
 * Start wires the buttons: head and empty-seat clicks play a sound and forward to callbacks set by
 * the owner, while robot cancel goes to UIGame42Root.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// Most setters skip a serialized reference that is not assigned, so a prefab variant that
    /// lacks a part simply leaves that part out.
    /// </summary>
    internal class UIGame42PlayerUI : MonoBehaviour
    {
        [Header("Display Root")]
        [SerializeField]
        private GameObject m_SitdownRoot;
        [SerializeField]
        private GameObject m_NoSitdownRoot;
        [SerializeField]
        private GameObject m_DRoot;
        [SerializeField]
        private GameObject m_PassRoot;
        [SerializeField]
        private GameObject m_WinTipRoot;
        [SerializeField]
        private GameObject m_WillLobbyRoot;
        [SerializeField]
        private GameObject m_WillStandupRoot;

        [Header("My Seat Only Root")]
        [SerializeField]
        private RectTransform m_ChipsRootRtf;

        [Header("Display info")]
        [SerializeField]
        private Text m_NicknameTxt;
        [SerializeField]
        private Text m_ChipsTxt;
        [SerializeField]
        private Text m_ChipsWinTxt;
        [SerializeField]
        private Text m_SeatNumTxt;
        [SerializeField]
        private Image m_HeadImg;

        [Header("Seat Button")]
        [SerializeField]
        private Button m_HeadBtn;
        [SerializeField]
        private Button m_NoSeatBtn;

        [Header("Countdown")]
        [SerializeField]
        private GameObject m_CountdownRootGo;
        [SerializeField]
        private Image m_CountdownImg;
        [SerializeField]
        private UIGame42ImageText m_CountdownTxt;
        [SerializeField]
        private GameObject m_Layer1InfoRoot;

        [Header("Robot")]
        [SerializeField]
        private GameObject m_RobotRootForWatch;
        [SerializeField]
        private GameObject m_RobotRootForPlayer;
        [SerializeField]
        private Button m_RobortCancelBtn;

        [Header("Wait")]
        [SerializeField]
        private GameObject m_WaitRoot;

        [Header("FlyChips")]
        [SerializeField]
        private Image[] m_FlyChips;

        [Header("Effect")]
        [SerializeField]
        private ParticleSystem m_HeadExplosion;

        /// <summary>
        /// Colour for the floating result text when the amount is zero or more; ShowChipsWin only
        /// uses its RGB and sets alpha itself for the fade.
        /// </summary>
        private Color _winTextWinCol = new Color(1f, 0.75686276f, 0.3529412f, 1f);
        /// <summary>
        /// Colour for negative amounts, handled the same way as the win colour.
        /// </summary>
        private Color _winTextLoseCol = new Color(0.72156864f, 0.72156864f, 0.72156864f, 1f);

        /// <summary>
        /// Tween handles: each one is killed before it is replaced, and most are set back to null
        /// in their completion callbacks, so a running animation is never doubled.
        /// </summary>
        private Tweener _chipsTxtJumpTw;
        private Tweener _passTw;
        private Sequence _chipsWinTxtTwSeq;
        private Sequence _winTipsTwSeq;

        /// <summary>
        /// Owner-supplied click callbacks, run after the click sound; when one is null the click
        /// only plays the sound.
        /// </summary>
        internal System.Action onHeadBtnClick;
        internal System.Action onNoSeatBtnClick;

        internal void SetSeatNum(int seatIndex)
        {
            if (m_SeatNumTxt != null)
            {
                // seatIndex is zero-based and shown one-based, so seat 0 displays "1".
                m_SeatNumTxt.SetFitText(seatIndex + 1, false, 30);
            }
        }

        /// <summary>
        /// For the local player, both robot roots follow show and the cancel button is enabled; for
        /// other seats only the watch root follows show, the player root is hidden and cancel is
        /// disabled. Only the Button component is toggled, not its GameObject.
        /// </summary>
        internal void SetRobot(bool show, bool isSelf)
        {
            if (isSelf)
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(show);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(show);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = true;
                }
            }
            else
            {
                if (m_RobotRootForWatch != null)
                {
                    m_RobotRootForWatch.SetActive(show);
                }
                if (m_RobotRootForPlayer != null)
                {
                    m_RobotRootForPlayer.SetActive(false);
                }
                if (m_RobortCancelBtn != null)
                {
                    m_RobortCancelBtn.enabled = false;
                }
            }
        }

        /// <summary>
        /// Disabling the button first makes further clicks do nothing until SetRobot enables it
        /// again, so CancelRobot is requested once per click.
        /// </summary>
        private void HandleRobotCancelBtnClick()
        {
            if (m_RobortCancelBtn != null)
            {
                m_RobortCancelBtn.enabled = false;
            }
            UIGame42Root.Instance.CancelRobot();
        }

        internal void HideFlyChips()
        {
            for (int i = 0; i < m_FlyChips.Length; i++)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }
        }

        internal void SetNicknameHidden(bool hide)
        {
            if (m_NicknameTxt != null)
            {
                m_NicknameTxt.gameObject.SetActive(!hide);
            }
            if (m_ChipsRootRtf != null)
            {
                // Hiding the nickname raises the chips row from y -92 to y -69, into the space the
                // nickname used.
                m_ChipsRootRtf.anchoredPosition = new Vector2(6f, hide ? -69f : -92f);
            }
        }

        internal void SetCountdown(float remain, float total)
        {
            // A non-positive remain or total hides the ring; the total check also keeps the
            // division below from dividing by zero.
            if (remain <= 0f || total <= 0f)
            {
                if (m_CountdownRootGo != null)
                {
                    m_CountdownRootGo.SetActive(false);
                }
                return;
            }
            // Overshoot is clamped, e.g. remain 12 with total 10 becomes 10, giving a full ring.
            remain = ((remain > total) ? total : remain);
            if (m_CountdownRootGo != null)
            {
                m_CountdownRootGo.SetActive(true);
            }
            // Fill is the fraction left, e.g. 2.5 of 10 seconds gives 0.25.
            float fill = remain / total;
            if (m_CountdownImg != null)
            {
                m_CountdownImg.fillAmount = fill;
            }
            // Seconds are rounded up, so 2.3s remaining shows 3, 10s shows 10, and any value in
            // (0, 1) shows 1. Zero never appears, because remain <= 0 hides the countdown above.
            int seconds = Mathf.CeilToInt(remain);
            if (m_CountdownTxt != null)
            {
                m_CountdownTxt.SetText(seconds);
            }
        }

        /// <summary>
        /// The layer over the countdown, shown while the seat's countdown is paused.
        /// </summary>
        internal void SetLayer1Info(bool show)
        {
            if (m_Layer1InfoRoot != null)
            {
                m_Layer1InfoRoot.SetActive(show);
            }
        }

        /// <summary>
        /// A new nickname pulses once, up to 1.2 and back.
        /// </summary>
        internal void ChangeNicknameEffect()
        {
            if (m_NicknameTxt != null)
            {
                // Scale is reset first so the yoyo's start value is 1; the pulse goes 1 to 1.2 and
                // back over 0.4s even if an earlier pulse was cut off mid-way.
                m_NicknameTxt.transform.localScale = Vector3.one;
                m_NicknameTxt.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// The seat grows in from nothing as the screen turns to its layout.
        /// </summary>
        internal void PlayWhirlEffect()
        {
            // Scales the whole seat from zero to full size over 0.3s.
            base.transform.localScale = Vector3.zero;
            base.transform.DOScale(1f, 0.3f);
        }

        internal void PlayFlyChips()
        {
            for (int i = 0; i < m_FlyChips.Length; i++)
            {
                m_FlyChips[i].gameObject.SetActive(true);
                // Every element must carry a UISpriteAnimation, because the result of GetComponent
                // is used without a check.
                m_FlyChips[i].GetComponent<UISpriteAnimation>().PlayAnimateWithSpriteColor(true);
            }
        }

        internal void ShowWait(bool show)
        {
            if (m_WaitRoot != null)
            {
                m_WaitRoot.SetActive(show);
            }
        }

        internal void SetHeadColor(Color color)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.color = color;
            }
        }

        internal void SetHead(Sprite sprite, Color color)
        {
            if (m_HeadImg != null)
            {
                m_HeadImg.sprite = sprite;
                m_HeadImg.color = color;
            }
        }

        /// <summary>
        /// Returns the serialized array itself, so callers work with the same Image instances this
        /// widget shows and hides.
        /// </summary>
        internal Image[] GetFlyChips()
        {
            return m_FlyChips;
        }

        /// <summary>
        /// The chip, win-text and win-tip tweens are killed with completion, which runs their
        /// OnComplete callbacks. That sets the chips text to its final value, clears the win text,
        /// restores the win tip and hides its side pieces. The pass tween is killed without
        /// completing, which leaves the pass root at its current scale until ShowPass resets it.
        /// </summary>
        internal void ResetEffects()
        {
            if (_chipsTxtJumpTw != null)
            {
                _chipsTxtJumpTw.Kill(true);
            }
            if (_chipsWinTxtTwSeq != null)
            {
                _chipsWinTxtTwSeq.Kill(true);
            }
            if (_winTipsTwSeq != null)
            {
                _winTipsTwSeq.Kill(true);
            }
            if (_passTw != null)
            {
                _passTw.Kill(false);
            }
            for (int i = 0; i < m_FlyChips.Length; i++)
            {
                m_FlyChips[i].gameObject.SetActive(false);
            }
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Listeners are added once. The win text is left active but empty, so ShowChipsWin only
        /// has to change its text, colour and position.
        /// </summary>
        private void Start()
        {
            if (m_HeadBtn != null)
            {
                m_HeadBtn.onClick.AddListener(HandleHeadBtnClick);
            }
            if (m_NoSeatBtn != null)
            {
                m_NoSeatBtn.onClick.AddListener(HandleNoSeatBtnClick);
            }
            if (m_RobortCancelBtn != null)
            {
                m_RobortCancelBtn.onClick.AddListener(HandleRobotCancelBtnClick);
            }
            if (m_ChipsWinTxt != null)
            {
                m_ChipsWinTxt.gameObject.SetActive(true);
                m_ChipsWinTxt.text = string.Empty;
            }
        }

        /// <summary>
        /// The seated and empty-seat roots are always set opposite to each other.
        /// </summary>
        internal void SetSitdown(bool sitdown)
        {
            if (m_SitdownRoot != null)
            {
                m_SitdownRoot.gameObject.SetActive(sitdown);
            }
            if (m_NoSitdownRoot != null)
            {
                m_NoSitdownRoot.gameObject.SetActive(!sitdown);
            }
        }

        internal void ShowPass(bool show)
        {
            if (m_PassRoot != null)
            {
                // Scale is reset before showing so a pass shown again mid-pulse starts at 1. The
                // new pulse (1 to 1.2 and back, 0.4s) replaces any earlier one, and
                // OnPassTweenComplete clears the handle.
                m_PassRoot.transform.localScale = Vector3.one;
                m_PassRoot.SetActive(show);
                if (show)
                {
                    if (_passTw != null)
                    {
                        _passTw.Kill(false);
                    }
                    _passTw = m_PassRoot.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(OnPassTweenComplete);
                }
            }
        }

        internal void StopHeadExplosion()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.Stop();
                m_HeadExplosion.gameObject.SetActive(false);
            }
        }

        internal Transform GetTransform()
        {
            return base.transform;
        }

        private void HandleNoSeatBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            if (onNoSeatBtnClick != null)
            {
                onNoSeatBtnClick();
            }
        }

        private void OnPassTweenComplete()
        {
            _passTw = null;
        }

        internal void ShowDealer(bool show)
        {
            if (m_DRoot != null)
            {
                m_DRoot.SetActive(show);
            }
        }

        /// <summary>
        /// Killing the previous sequence without completion skips its clear-text callback; the new
        /// text replaces it anyway.
        /// </summary>
        internal void ShowChipsWin(long amount)
        {
            if (_chipsWinTxtTwSeq != null)
            {
                _chipsWinTxtTwSeq.Kill(false);
            }
            if (m_ChipsWinTxt != null)
            {
                // A "+" prefix is added only for zero or positive amounts, e.g. 1500 gets "+"
                // before the formatted value; negative amounts get no prefix here.
                string text = (amount >= 0L ? "+" : string.Empty) + WriteAllCoinData.coinFomat(amount);
                Color color = (amount >= 0L) ? _winTextWinCol : _winTextLoseCol;
                Color shownColor = color;
                shownColor.a = 1f;
                Color hiddenColor = color;
                hiddenColor.a = 0f;
                m_ChipsWinTxt.SetFitText(text, 32);
                m_ChipsWinTxt.rectTransform.anchoredPosition = new Vector2(0f, -44f);
                m_ChipsWinTxt.color = hiddenColor;
                _chipsWinTxtTwSeq = DOTween.Sequence();
                // Timeline: fade in for 0.25s, rise from y -44 to y 44 over 1.5s, hold for 0.5s,
                // fade out for 0.25s. That is 2.5s in all, and then the text is cleared.
                _chipsWinTxtTwSeq.Append(m_ChipsWinTxt.DOColor(shownColor, 0.25f)).Append(m_ChipsWinTxt.rectTransform.DOAnchorPosY(44f, 1.5f, false)).AppendInterval(0.5f).Append(m_ChipsWinTxt.DOColor(hiddenColor, 0.25f)).OnComplete(OnChipsWinTweenComplete);
            }
        }

        internal void SetChips(long chips)
        {
            if (m_ChipsTxt != null)
            {
                m_ChipsTxt.SetFitText(chips, true, 22);
            }
        }

        internal void ShowWillStandup(bool show)
        {
            if (m_WillStandupRoot != null)
            {
                m_WillStandupRoot.SetActive(show);
            }
        }

        /// <summary>
        /// Counts from the number currently displayed to the new total instead of jumping straight
        /// to it.
        /// </summary>
        internal void JumpChips(long chips, bool option)
        {
            if (m_ChipsTxt != null)
            {
                if (_chipsTxtJumpTw != null)
                {
                    _chipsTxtJumpTw.Kill(false);
                }
                long shownChips = 0L;
                // Thousands separators are stripped before parsing, e.g. "1,200" becomes 1200. If
                // the text does not parse, TryParse leaves shownChips at 0 and the count starts
                // from zero.
                long.TryParse(m_ChipsTxt.text.Replace(",", string.Empty), out shownChips);
                _chipsTxtJumpTw = m_ChipsTxt.TweenNumber(shownChips, chips, true).OnComplete(() =>
                {
                    _chipsTxtJumpTw = null;
                    // The final write sets the exact target with the standard formatting, whatever
                    // the last tweened frame showed.
                    m_ChipsTxt.SetFitText(chips, true, 22);
                });
            }
        }

        internal void PlayHeadExplosion()
        {
            if (m_HeadExplosion != null)
            {
                m_HeadExplosion.gameObject.SetActive(true);
                m_HeadExplosion.Play();
            }
        }

        private void HandleHeadBtnClick()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            if (onHeadBtnClick != null)
            {
                onHeadBtnClick();
            }
        }

        internal void ShowWillLobby(bool show)
        {
            if (m_WillLobbyRoot != null)
            {
                m_WillLobbyRoot.SetActive(show);
            }
        }

        /// <summary>
        /// Only the text is cleared; the object stays active for the next ShowChipsWin.
        /// </summary>
        private void OnChipsWinTweenComplete()
        {
            m_ChipsWinTxt.text = string.Empty;
            _chipsWinTxtTwSeq = null;
        }

        /// <summary>
        /// Needs an Image on the win tip root and at least two children, used as the left and right
        /// sliding pieces. Hiding does not stop a running sequence.
        /// </summary>
        internal void ShowWinTip(bool show)
        {
            if (m_WinTipRoot != null)
            {
                m_WinTipRoot.SetActive(show);
                if (show)
                {
                    if (_winTipsTwSeq != null)
                    {
                        _winTipsTwSeq.Kill(false);
                    }
                    // col is the image's colour at full alpha, used as the fade-in target and as
                    // the colour restored at the end.
                    Image component = m_WinTipRoot.GetComponent<Image>();
                    Color col = component.color;
                    col.a = 1f;
                    Color color = component.color;
                    color.a = 0f;
                    component.color = color;
                    component.rectTransform.anchoredPosition = new Vector2(0f, -66f);
                    RectTransform leftTw = m_WinTipRoot.transform.GetChild(0).transform as RectTransform;
                    RectTransform rightTw = m_WinTipRoot.transform.GetChild(1).transform as RectTransform;
                    leftTw.gameObject.SetActive(true);
                    rightTw.gameObject.SetActive(true);
                    leftTw.anchoredPosition = new Vector2(-170f, 30f);
                    rightTw.anchoredPosition = new Vector2(170f, -33f);
                    _winTipsTwSeq = DOTween.Sequence();
                    // Timeline: from 0s the image fades in over 0.3s and rises from y -66 to y 0
                    // over 1.5s. From 0.4s the two pieces swap sides, from x ∓170 to x ±170, over
                    // 1.2s, which ends at 1.6s. The appended 0.5s interval makes the sequence end
                    // at 2.1s.
                    _winTipsTwSeq.Append(component.DOColor(col, 0.3f)).Insert(0f, component.rectTransform.DOAnchorPosY(0f, 1.5f, false)).Insert(0.4f, leftTw.DOAnchorPosX(170f, 1.2f, false)).Insert(0.4f, rightTw.DOAnchorPosX(-170f, 1.2f, false)).AppendInterval(0.5f).OnComplete(() =>
                    {
                        // Snaps the image to its rest position at full alpha and hides the pieces,
                        // so a later ShowWinTip starts from a known state.
                        component.rectTransform.anchoredPosition = Vector2.zero;
                        component.color = col;
                        leftTw.gameObject.SetActive(false);
                        rightTw.gameObject.SetActive(false);
                        _winTipsTwSeq = null;
                    });
                }
            }
        }

        internal void SetNickname(string nickname)
        {
            if (m_NicknameTxt != null)
            {
                m_NicknameTxt.SetFitText(nickname, 24);
            }
        }
    }
}
