/*
 * Plays a round result as a timed series of win announcements driven from Update. SetResultData
 * stores the result and sums its win parts. If cards still need animating, it asks the root to
 * animate them and waits for their tweens; otherwise it shows the cards at once and waits one
 * second. Each later step reports one nonzero win kind, in the order jackpot, full, murni, shadow,
 * then plain win, through its delegate. It then zeroes that field in the stored result so the next
 * step moves on. The series ends on the plain-win step or when nothing is left, with the root's
 * fly-number effect or a lose sound.
 */
using UnityEngine;

namespace Game6
{
    public class UIGame6ResultControl : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public delegate void ShowDelegate(int[] cards, int[] keyCards);

        public delegate void WinDelegate(long win);
        public delegate void OnlyWDelegate(long win, int cardType);
        public delegate void MurniDelegate(long murniWin, int cardType, long winJetton);
        public delegate void JappyDelegate(int cardType, int jpCardType, long win);

        public ShowDelegate OnShowCard;

        public MurniDelegate mMurniWin;
        public JappyDelegate mJpWin;
        public WinDelegate mFullWin;
        public OnlyWDelegate mOnlyWin;
        public WinDelegate mShadowWin;


        /// <summary>
        /// Together with mIsDoTing being false, this keeps Update idle until SetResultData is
        /// called.
        /// </summary>
        private float mNextToThingTime = -1;
        private long mBigWinCount = 100000;
        private Poker7Proto.SC_SUBS_COMP_CARDS_RES mResultData;
        private UIGame6Root mGameRoot;
        /// <summary>
        /// False means the first timed step must still show the cards before any win is announced.
        /// </summary>
        private bool isDirectWin = true;
        private bool mIsDoTing;
        private bool mIsJappyWin;
        private int mStepIndex;

        /// <summary>
        /// Computed up front because the steps zero the individual win fields as they go.
        /// </summary>
        private long AllWin;
        private long JattenWin;

        private bool IsNotWait;

        public void SetResultData(Poker7Proto.SC_SUBS_COMP_CARDS_RES resultData, UIGame6Root gameRoot, bool isNotWait = false)
        {
            mResultData = resultData;
            mGameRoot = gameRoot;
            // The first step and the later ones, which read IsNotWait, all follow isNotWait.
            IsNotWait = isNotWait;
            isDirectWin = true;

            // Example: winJetton 50, jpWin 200 and the rest 0 give an AllWin of 250.
            AllWin = resultData.nowPlayer.winJetton + resultData.nowPlayer.fullWin +
                      resultData.nowPlayer.jpWin + resultData.nowPlayer.murniWin + resultData.nowPlayer.shadowWin;
            JattenWin = resultData.nowPlayer.winJetton;
            mStepIndex = 0;

            // No cards are on screen yet, so the wait is cardList.Length times the per-card tween
            // time.
            if (gameRoot.CurCard == null && resultData.cardList != null)
            {
                Debug.Log("执行1");
                isDirectWin = false;
                gameRoot.WaitAniShow(6f, resultData.cardList);
                mNextToThingTime = Time.time + resultData.cardList.Length * UIGame6Config.TWEEN_SHOWCARD_TIME;
            }
            else if (resultData.cardList != null && resultData.cardList.Length > gameRoot.CurCard.Length)
            {
                Debug.Log("执行2" + Time.time);
                // Only the extra cards are waited for: with 7 new cards and 5 shown, the wait is 2
                // times the per-card tween time.
                mNextToThingTime = Time.time + (resultData.cardList.Length - gameRoot.CurCard.Length) * UIGame6Config.TWEEN_SHOWCARD_TIME;
                isDirectWin = false;
                gameRoot.WaitAniShow(6f, resultData.cardList);
            }

            // The cards are already on screen, so they are shown now and the first win step
            // follows one second later.
            if (isDirectWin)
            {
                if (OnShowCard != null)
                {
                    Debug.Log("执行3");
                    OnShowCard(mResultData.cardList, mResultData.ShowKeyCard);
                }
                mStepIndex = 0;
                mNextToThingTime = Time.time + 1.0f;
            }
            mIsDoTing = true;
            mIsJappyWin = false;

            // isNotWait zeroes the first deadline so the first step runs on the next Update.
            mNextToThingTime = isNotWait ? 0 : mNextToThingTime;
        }

        public void Stop()
        {
        }

        private void Update()
        {

            // Each step runs once its deadline has passed, and by default sets the next deadline
            // one second later.
            if (mIsDoTing && mNextToThingTime < Time.time)
            {
                mStepIndex++;
                mNextToThingTime = Time.time + 1.0f;
                if (!isDirectWin)
                {
                    isDirectWin = true;
                    if (OnShowCard != null)
                    {
                        OnShowCard(mResultData.cardList, mResultData.ShowKeyCard);
                    }
                    mStepIndex = 0;
                    Debug.Log("select" + Time.time);
                }
                else if (mResultData.nowPlayer.jpWin > 0)
                {
                    if (mJpWin != null)
                    {
                        // Reports jackpot plus plain win together, e.g. 200 + 50 = 250. winJetton
                        // is zeroed so the plain-win step is skipped, and mIsJappyWin suppresses
                        // DoFlyNum at the end.
                        mJpWin(mResultData.cardType, mResultData.jPCardType, mResultData.nowPlayer.jpWin + mResultData.nowPlayer.winJetton);
                    }
                    mResultData.nowPlayer.jpWin = 0;
                    mResultData.nowPlayer.winJetton = 0;
                    mIsJappyWin = true;
                }
                else if (mResultData.nowPlayer.fullWin > 0)
                {
                    if (mFullWin != null)
                    {
                        mFullWin(mResultData.nowPlayer.fullWin);
                    }
                    mResultData.nowPlayer.fullWin = 0;
                }
                else if (mResultData.nowPlayer.murniWin > 0)
                {
                    if (mMurniWin != null)
                    {
                        // winJetton is passed but not cleared here, so a plain-win step still
                        // follows.
                        mMurniWin(mResultData.nowPlayer.murniWin, mResultData.cardType, mResultData.nowPlayer.winJetton);
                    }
                    mResultData.nowPlayer.murniWin = 0;
                }
                else if (mResultData.nowPlayer.shadowWin > 0)
                {
                    if (mShadowWin != null)
                    {
                        mShadowWin(mResultData.nowPlayer.shadowWin);
                    }
                    mResultData.nowPlayer.shadowWin = 0;
                    mNextToThingTime = Time.time + 1.0f;
                }
                else if (mResultData.nowPlayer.winJetton > 0)
                {
                    if (mOnlyWin != null)
                    {
                        Debug.Log("only win");
                        mOnlyWin(mResultData.nowPlayer.winJetton, mResultData.cardType);
                    }
                    // The fly-number effect plays only when there is some win and no jackpot step
                    // has run.
                    if (AllWin > 0 && !mIsJappyWin)
                    {
                        
                        mGameRoot.DoFlyNum();
                    }
                    mIsDoTing = false;
                }
                else
                {
                    // Reaching this branch with AllWin above zero means earlier steps used up
                    // every win field; the lose sound plays only when the round won nothing.
                    if (AllWin > 0)
                    {
                        if (!mIsJappyWin)
                        {                            
                            mGameRoot.DoFlyNum();
                        }
                    }
                    else
                    {
                        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_LOSE));
                    }

                    Debug.Log("not win");
                    mIsDoTing = false;

                }

                // With isNotWait, every step delay becomes zero, so the remaining steps run on
                // successive frames.
                mNextToThingTime = IsNotWait?0:mNextToThingTime;
            }
        }

    }
}
