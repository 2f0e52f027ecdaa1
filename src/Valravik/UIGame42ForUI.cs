/*
 * Drives the game table's header bar, where every text and button exists twice, once for the
 * horizontal layout and once for the vertical one. Setters write the same string into both copies,
 * and Start wires both copies of each button to one shared handler. The wait countdown is a single
 * DOTween sequence held in _countdownTwSeq: each call kills the previous one and builds a new one,
 * and it hides the countdown panels when it finishes or is stopped. The start-of-round card
 * animation belongs to the optional m_CardStartAni child, and every use of it is null-checked.
 */
using System.Collections;
using DG.Tweening;
using GAPLEProto;
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// UI管理Script
    /// </summary>
    internal class UIGame42ForUI : MonoBehaviour
    {
        /// <summary>
        /// Optional child: when it is unassigned, the start animation calls do nothing and the
        /// push-gold anchors fall back to this transform.
        /// </summary>
        [Header("Child Scp")]
        [SerializeField]
        private UIGame42ForUICardStart m_CardStartAni;

        /// <summary>
        /// Each horizontal field has a vertical twin below, and the two are always updated
        /// together.
        /// </summary>
        [Header("Horizontal")]
        [SerializeField]
        private Text m_RoomIdTxtH;

        [SerializeField]
        private Text m_BindTxtH;

        [SerializeField]
        private Text m_PeriodeTxtH;

        [SerializeField]
        private Text m_WaitCountdownTxtH;

        [SerializeField]
        private Button m_ChatBtnH;

        [SerializeField]
        private Button m_BackBtnH;

        [Header("Vertical")]
        [SerializeField]
        private Text m_RoomIdTxtV;

        [SerializeField]
        private Text m_BindTxtV;

        [SerializeField]
        private Text m_PeriodeTxtV;

        [SerializeField]
        private Text m_WaitCountdownTxtV;

        [SerializeField]
        private Button m_ChatBtnV;

        [SerializeField]
        private Button m_BackBtnV;

        /// <summary>
        /// The one live countdown sequence; it is replaced on each ShowCountdownTime call and
        /// killed by StopCountdownTime.
        /// </summary>
        private Sequence _countdownTwSeq;

        /// <summary>
        /// Null checks let a layout leave a button unassigned; both layouts share the same click
        /// handlers.
        /// </summary>
        private void Start()
        {
            if (m_BackBtnH != null)
            {
                m_BackBtnH.onClick.AddListener(_OnClickBackButton);
            }

            if (m_BackBtnV != null)
            {
                m_BackBtnV.onClick.AddListener(_OnClickBackButton);
            }

            if (m_ChatBtnH != null)
            {
                m_ChatBtnH.onClick.AddListener(_OnClickChatButton);
            }

            if (m_ChatBtnV != null)
            {
                m_ChatBtnV.onClick.AddListener(_OnClickChatButton);
            }
        }

        /// <summary>
        /// 设置UI上局号等信息
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="ciSeqIdTxt">局号</param>
        internal void SetCurRoomId(int type, string ciSeqIdTxt)
        {
            // The sequence id is zero-padded to three characters, so "7" becomes "007", while
            // "1234" stays as it is because PadLeft never truncates.
            var _roomId = GapleAPIUtil.GetRoomTypeName((RoomType)type) + " " + ciSeqIdTxt.PadLeft(3, '0');
            m_RoomIdTxtH.SetFitText(_roomId, 22);
            m_RoomIdTxtV.SetFitText(_roomId, 22);
        }

        /// <summary>
        /// 隐藏开始动画
        /// </summary>
        internal void StopAni()
        {
            if (m_CardStartAni != null)
            {
                m_CardStartAni.StopAnim();
            }
        }

        /// <summary>
        /// 设置UI绑定信息
        /// </summary>
        /// <param name="winLimit">赢分上限</param>
        internal void SetWinLimit(int winLimit)
        {
            // Only the "Bind: " label is wrapped in the rich-text colour tag; the formatted amount
            // keeps the text's own colour.
            var _sWinLimitTxt = "<color=#ECABFFFF>Bind: </color>" + WriteAllCoinData.coinFomat(winLimit);
            m_BindTxtH.SetFitText(_sWinLimitTxt, 22);
            m_BindTxtV.SetFitText(_sWinLimitTxt, 22);
        }

        /// <summary>
        /// 设置UI期数
        /// </summary>
        /// <param name="roundTurn">期数</param>
        internal void SetRoundTurn(int roundTurn)
        {
            // For example, roundTurn 5 displays "P : 5".
            var _sRoundTurn = "P : " + roundTurn;
            m_PeriodeTxtH.SetFitText(_sRoundTurn, 22);
            m_PeriodeTxtV.SetFitText(_sRoundTurn, 22);
        }

        internal void SetAutoState(bool state)
        {
        }

        internal Transform[] StopAniAndGetPushGoldTransforms()
        {
            // Both slots start null; any slot left null, whether by the missing animator or by
            // PopLastCards, falls back to this transform, so callers always get two non-null
            // anchors when the array has two entries.
            Transform[] _curPushAnimBasePos = new Transform[2];
            if (m_CardStartAni != null)
            {
                // This replaces the empty two-slot array with the child's result, whose null slots
                // are filled in below.
                _curPushAnimBasePos = m_CardStartAni.PopLastCards();
            }

            // Assumes PopLastCards returns at least two entries; a shorter array would throw
            // here.
            if (_curPushAnimBasePos[0] == null)
            {
                _curPushAnimBasePos[0] = this.transform;
            }

            if (_curPushAnimBasePos[1] == null)
            {
                _curPushAnimBasePos[1] = this.transform;
            }

            return _curPushAnimBasePos;
        }

        /// <summary>
        /// 显示倒计时
        /// </summary>
        internal void ShowCountdownTime(int serverDT)
        {
            // The server duration is converted to whole seconds by the int cast, which drops any
            // fraction.
            var _clientDt = (int)GapleAPIUtil.ToSeconds(serverDT);
            if (_countdownTwSeq != null)
            {
                // Kill(false) stops the old sequence without completing it, so its OnComplete hide
                // does not run before the panels are shown again.
                _countdownTwSeq.Kill(false);
            }

            if (m_WaitCountdownTxtH != null)
            {
                // The parent object is the visible countdown panel; the text itself is never
                // toggled.
                m_WaitCountdownTxtH.transform.parent.gameObject.SetActive(true);
            }

            if (m_WaitCountdownTxtV != null)
            {
                m_WaitCountdownTxtV.transform.parent.gameObject.SetActive(true);
            }

            _countdownTwSeq = DOTween.Sequence();
            for (var i = _clientDt; i > 0; --i)
            {
                // A per-iteration copy is needed because a for-loop variable is shared by all
                // closures, so without it every OnStart would show the same final value.
                var _tmpi = i;
                if (m_WaitCountdownTxtH != null)
                {
                    // Each number's 0.15 s scale-up plus yoyo back (0.3 s total) is placed at
                    // second (_clientDt - i). For _clientDt 3, the pulses showing 3, 2 and 1 start
                    // at 0 s, 1 s and 2 s.
                    _countdownTwSeq.Insert((float)(_clientDt - i), m_WaitCountdownTxtH.rectTransform.DOScale(1.2f, 0.15f)
                            .SetLoops(2, LoopType.Yoyo)
                            .OnStart(() => { m_WaitCountdownTxtH.SetFitText(_tmpi, false, 44); }));
                }

                if (m_WaitCountdownTxtV != null)
                {
                    _countdownTwSeq.Insert((float)(_clientDt - i), m_WaitCountdownTxtV.rectTransform.DOScale(1.2f, 0.15f)
                            .SetLoops(2, LoopType.Yoyo)
                            .OnStart(() => { m_WaitCountdownTxtV.SetFitText(_tmpi, false, 44); }));
                }

                // Appended items go after the current end of the sequence, so each tick sound
                // plays 0.3 s after its number appears. The 0.8 s gap then brings the end to just
                // past the next whole second. For 3 this gives sounds at 0.3 s, 1.3 s and 2.3 s,
                // with completion near 3.1 s.
                _countdownTwSeq.AppendCallback(_CountdownSound);
                _countdownTwSeq.AppendInterval(0.8f);
            }

            // Runs only on natural completion, not after Kill(false).
            _countdownTwSeq.OnComplete(_StopCountdown);
        }

        /// <summary>
        /// 倒计时声音
        /// </summary>
        private static void _CountdownSound()
        {
            // The clip name is looked up as localized text for the countdown key, then played as
            // an effect.
            SoundManager.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GapleSoundClip.START_COUNTDOWN));
        }

        /// <summary>
        /// 停止倒计时
        /// </summary>
        private void _StopCountdown()
        {
            if (m_WaitCountdownTxtH != null)
            {
                m_WaitCountdownTxtH.transform.parent.gameObject.SetActive(false);
            }

            if (m_WaitCountdownTxtV != null)
            {
                m_WaitCountdownTxtV.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 停止倒计时
        /// </summary>
        internal void StopCountdownTime()
        {
            // Because Kill(false) skips OnComplete, the panels are hidden explicitly on the next
            // line.
            if (_countdownTwSeq != null)
            {
                _countdownTwSeq.Kill(false);
            }

            _StopCountdown();
            if (m_CardStartAni != null)
            {
                m_CardStartAni.StopAnim();
            }
        }

        /// <summary>
        /// The caller's coroutine waits until the child's SendAnim finishes; without a child it
        /// ends at once.
        /// </summary>
        internal IEnumerator ShowAndCountDownCoroutine()
        {
            if (m_CardStartAni != null)
            {
                yield return m_CardStartAni.SendAnim();
            }
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        private void _OnClickBackButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            UIGame42BackPage.ShowPage();
        }

        /// <summary>
        /// 点击聊天按钮后
        /// </summary>
        private void _OnClickChatButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            // "Game42" is passed with the page load so the chat page knows which game opened it.
            UIPageManager.LoadPage(UIPageManager.ChatPage, "Game42");
        }

        /// <summary>
        /// 显示或隐藏语音表情按钮
        /// </summary>
        /// <param name="state">状态</param>
        internal void SetVoiceChatBtnState(bool state)
        {
            // Both layouts' chat buttons are toggled together, so the two layouts stay in step.
            if (m_ChatBtnH != null)
            {
                m_ChatBtnH.gameObject.SetActive(state);
            }

            if (m_ChatBtnV != null)
            {
                m_ChatBtnV.gameObject.SetActive(state);
            }
        }
    }
}
