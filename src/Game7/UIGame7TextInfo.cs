/*
 * Writes the table's texts and drives the phase display with its countdown. Amounts go through
 * SetAmount, which either writes the formatted value at once or tweens from the number currently
 * shown. CountForWaite and CountForStart show their phase and start a countdown that Update lowers
 * every frame. StopCount, StartDealing or HideForResult ends it.
 */
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The table's texts: title, round, player, amounts, limits and the phase with its countdown.
    /// </summary>
    public class UIGame7TextInfo : MonoBehaviour
    {
        [SerializeField] private Text mTitleText;
        [SerializeField] private Text mPeriodeText;
        [SerializeField] private Text mNameText;
        [SerializeField] private Text mBalanceText;
        [SerializeField] private Text mTotalBetText;
        [SerializeField] private Text mConfirmBetText;
        [SerializeField] private Text mLimitText;
        [SerializeField] private Text mWinLoseText;
        [SerializeField] private Text mCountText;
        [SerializeField] private Image mCountImage;
        [SerializeField] private GameObject mWaitGo;
        [SerializeField] private GameObject mBetGo;
        [SerializeField] private GameObject mDealingGo;

        /// <summary>
        /// These are the tweens started by SetAmount, kept so StopTween can kill them all together;
        /// the list is emptied only there.
        /// </summary>
        private readonly List<Tweener> mTweens = new List<Tweener>();
        /// <summary>
        /// mCountAll is the countdown's full length in seconds, mCountRemain the seconds left, and
        /// mCounting tells Update whether to tick.
        /// </summary>
        private float mCountAll;
        private float mCountRemain;
        private bool mCounting;

        public void SetTitle(string title)
        {
            mTitleText.text = title;
        }

        public void SetPeriodeText(string periode)
        {
            mPeriodeText.text = periode;
        }

        /// <summary>
        /// With anim and a time, the balance counts from the shown amount to the new one.
        /// </summary>
        public void SetPlayerInfoText(string nickName, long jetton, bool anim = false, float time = 0f)
        {
            mNameText.text = nickName;
            SetAmount(mBalanceText, jetton, anim, time);
        }

        public void SetTotalBetText(long total, bool anim = false, float time = 0f)
        {
            SetAmount(mTotalBetText, total, anim, time);
        }

        public void SetConfirmBetText(long confirmed, bool anim, float time)
        {
            SetAmount(mConfirmBetText, confirmed, anim, time);
        }

        public void SetLimitText(long min, long max)
        {
            mLimitText.text = UIGame7Config.GetKg(min) + " - " + UIGame7Config.GetKg(max);
        }

        public void SetWinLose(long winLose)
        {
            mWinLoseText.text = (winLose > 0 ? "+" : string.Empty) + WriteAllCoinData.coinFomat(winLose);
        }

        public void StopTween()
        {
            foreach (Tweener tween in mTweens)
            {
                tween.Kill();
            }
            mTweens.Clear();
        }

        private void SetAmount(Text text, long value, bool anim, float time)
        {
            long shown;
            // The start of the animation is read back from the shown text. It must parse as a
            // whole number under the invariant culture, with thousands separators and an optional
            // sign ("1,250" gives 1250). Otherwise, or with no anim or a time of zero or less, the
            // value is written directly.
            if (!anim || time <= 0f || !long.TryParse(text.text, NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out shown))
            {
                text.text = WriteAllCoinData.coinFomat(value);
                return;
            }
            // The captured local carries the current value between steps, and each step rewrites
            // the text with the formatted number.
            mTweens.Add(DOTween.To(() => shown, x => { shown = x; text.text = WriteAllCoinData.coinFomat(x); }, value, time));
        }

        /// <summary>
        /// Waiting for the round: counts the remaining seconds of allSec down.
        /// </summary>
        public void CountForWaite(int allSec, int remainSec)
        {
            ShowPhase(mWaitGo);
            StartCount(allSec, remainSec);
        }

        /// <summary>
        /// Bets open: counts the remaining seconds of allSec down.
        /// </summary>
        public void CountForStart(int allSec, int remainSec)
        {
            ShowPhase(mBetGo);
            StartCount(allSec, remainSec);
        }

        /// <summary>
        /// Bets closed: no countdown and no phase shown.
        /// </summary>
        public void StopCount()
        {
            // Turning the tick off freezes mCountRemain, and hiding the number, the fill and every
            // phase leaves nothing of the countdown visible.
            mCounting = false;
            mCountText.gameObject.SetActive(false);
            mCountImage.gameObject.SetActive(false);
            ShowPhase(null);
        }

        public void StartDealing()
        {
            // StopCount clears all phases first, so dealing ends up as the only phase shown.
            StopCount();
            ShowPhase(mDealingGo);
        }

        /// <summary>
        /// The result panel takes the place of the phase and its countdown.
        /// </summary>
        public void HideForResult()
        {
            StopCount();
        }

        private void ShowPhase(GameObject phase)
        {
            // At most one of the three phase objects is active; null hides them all.
            mWaitGo.SetActive(phase == mWaitGo);
            mBetGo.SetActive(phase == mBetGo);
            mDealingGo.SetActive(phase == mDealingGo);
        }

        private void StartCount(int allSec, int remainSec)
        {
            // For example, allSec 15 and remainSec 10 show "10" with the fill at about 0.67.
            mCountAll = allSec;
            mCountRemain = remainSec;
            mCounting = true;
            mCountText.gameObject.SetActive(true);
            mCountImage.gameObject.SetActive(true);
            ShowCount();
        }

        private void Update()
        {
            if (!mCounting)
            {
                return;
            }
            // The clamp keeps the count at 0 once time runs out, still ticking until a stop call.
            mCountRemain = Mathf.Max(0f, mCountRemain - Time.deltaTime);
            ShowCount();
        }

        private void ShowCount()
        {
            // Rounding up shows 9.2 seconds as "10", so "0" appears only once the time is fully
            // spent.
            mCountText.text = Mathf.CeilToInt(mCountRemain).ToString();
            // A full length of zero gives an empty fill instead of dividing by zero.
            mCountImage.fillAmount = mCountAll > 0f ? mCountRemain / mCountAll : 0f;
        }
    }
}
