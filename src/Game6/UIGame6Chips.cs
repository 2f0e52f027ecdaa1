/*
 * Drives the chip, bonus, credit, cash and jackpot-table texts of a poker table UI by writing
 * formatted numbers into Unity UI Text and animating them with DOTween. Callers push server state
 * in through SetChipsInfo or SetChipsCount, which fill the bet rows, the bonus counter and a
 * ten-row jackpot table scaled from UIGame6Root's win list. The End*Win methods count a win source
 * down with OnlyWinTextJump while the credit text counts up by the same amount, and return that
 * shared duration to the caller. The jackpot roulette runs as a coroutine that moves a highlight
 * mask over the rows. Count tweens, flash tweens and coroutines are kept in fields so Init,
 * PlayJappyBonusAnimation and OnDestroy can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Poker7Proto;
using System;

namespace Game6
{
    public class UIGame6Chips : MonoBehaviour
    {

        /// <summary>
        /// The declaration order matters: each value's integer equals both the index of its row
        /// under mJackPotRoot and the index into mJappyValueTexts, and callers map a server index
        /// with 10 - jpIndex, so jpIndex 10 becomes RoyalFlush (0) and jpIndex 1 becomes AcePair
        /// (9). The roulette in JappyBonusAnimation also steps through rows by decrementing this
        /// value.
        /// </summary>
        public enum enJoppyType
        {
            RoyalFlush,
            FiveOfKind,
            StraightFlush,
            FourOfKind,
            FullHouse,
            Flush,
            Straight,
            ThreeOfKind,
            TwoPair,
            AcePair
        }

        private Color TextColor_Yellow = new Color(1f, 0.8f, 0.2f); //1f, 204 / 255, 51 / 255

        //奖励倍数
        [SerializeField]
        private UnityEngine.UI.Text mTFFULText;
        //赢
        [SerializeField]
        private UnityEngine.UI.Text mTFCrditText;
        //押注倍数
        [SerializeField]
        private UnityEngine.UI.Text mTFBetText;
        //奖金字体 阴影
        [SerializeField]
        private UnityEngine.UI.Text mBonusShadowText;
        //CASH  现金
        [SerializeField]
        private UnityEngine.UI.Text mCashText;

        //bonus counter
        [SerializeField]
        private UnityEngine.UI.Text mBonusCountText;

        //左侧牌型字体
        [SerializeField]
        private UnityEngine.UI.Text mCurCardTypeText;

        //JAPPY POT焦点
        [SerializeField]
        private Text mJappyPointText;

        /// <summary>
        /// Chip-count texts, filled in reversed order by SetChipsPrize and counted down per row by
        /// SetChipsPrizeWin; ResetColor indexes mChipsValueTexts with the same indices, so that
        /// array must be at least this long.
        /// </summary>
        [SerializeField]
        private Text[] mChipsCountTexts;

        /// <summary>
        /// Per-round bet texts filled by SetChipsCount from the player's bet list; slots past the
        /// end of the list are blanked.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Text[] mChipsValueTexts;

        /// <summary>
        /// Jackpot value texts; index i shows win-list entry 10 - i, so index 0 is the RoyalFlush
        /// row. They hold either comma-formatted or nine-digit zero-padded numbers, and every
        /// reader strips commas before parsing.
        /// </summary>
        [SerializeField]
        private UnityEngine.UI.Text[] mJappyValueTexts;

        /// <summary>
        /// Child i is the label Text for enJoppyType i; its first child is a value Text, and it
        /// also has a child named Mask with an Image used as the highlight.
        /// </summary>
        [SerializeField]
        private GameObject mJackPotRoot;

        /// <summary>
        /// Roulette coroutine started by PlayJappyBonusAnimation, kept so StopJappyTween and
        /// StopCor can stop it.
        /// </summary>
        private Coroutine mJappyAniCor;

        private Coroutine mJpTextAniCor;

        private Coroutine FullAniCor;

        /// <summary>
        /// Text flashes created by ControlTextFlashing; created lazily and set to null by
        /// StopTweens, so each user rebuilds it with ??.
        /// </summary>
        private List<Tween> mTextFlashingTweenLst;

        /// <summary>
        /// Created lazily by ControlImageFlashing, whose OnKill callback removes its tween from it.
        /// </summary>
        private List<Tween> mImgFlashingTweenLst;

        /// <summary>
        /// Count tweens from LetNumberJump and OnlyWinTextJump, completed and dropped together by
        /// StopTweens.
        /// </summary>
        private List<Tween> mCountJumpTweenLst;

        /// <summary>
        /// Five slots for the jackpot animation tweens, allocated on first use; StopJappyTween
        /// completes and clears each filled slot.
        /// </summary>
        private Tween[] mJappyTween;

        /// <summary>
        /// Flash on the shadow bonus text, replaced each time a non-zero value is shown.
        /// </summary>
        private Tween mFullWinTween;

        /// <summary>
        /// This and mCurBonusCount are reset to zero by Init.
        /// </summary>
        private int mDefaultBlind;

        private int mCurBonusCount;

        //----------------------------------------------------
        public void SetCardType(enJoppyType type, long value)
        {
            // The row label is found by child index, so the enum value must be a valid child of
            // mJackPotRoot; the value is written with commas and painted red, then the label
            // starts an endless flash tracked in mTextFlashingTweenLst.
            Text jpText = mJackPotRoot.transform.GetChild((int)type).GetComponent<Text>();
            SetTextFormat(value, mJappyValueTexts[(int)type], true, false);
            mJappyValueTexts[(int)type].color = Color.red;

            ControlTextFlashing(jpText);
        }

        private float OnlyWinTextJump(long targetCount, Text targetText, bool isAddComma = false, bool isAddLeftZero = false, UIGame6Config.CountJumpDelegate OnCountJumpEvent = null, float delayTime = 0, float playTime = -1)
        {
            // The chip sound loop starts on every call and is stopped in the tween's OnComplete.
            LMMonoSingleton<SoundManager>.GetInstance().PlayVoiceLoop(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CHIPS_MOVETO_TABLE));

            // oldTime ends as the whole animation length in seconds and is returned, so callers
            // can run another count of the same difference alongside it; it stays 0 when the shown
            // number can't be parsed or already equals the target.
            float oldTime = 0;
            long curCount = -1;
            // Only the part after the last colon is numeric, so a label written before a colon
            // survives; commas are stripped before parsing.
            var strs = targetText.text.Split(':');
            if (long.TryParse(strs[strs.Length - 1].Replace(",", string.Empty), out curCount))
            {
                // Absolute difference between the shown and target values; the animation counts
                // this amount in either direction.
                long remaining = curCount - targetCount > 0 ? curCount - targetCount : targetCount - curCount;
                List<float> groupTimes = new List<float>();

                // Splits the difference into groups, group i counted in steps of 10^i at 100 steps
                // per second, with group time = groupValue / 100. Example 2500: first pass 2500 %
                // 1000 = 500, time 5, remaining becomes (2500 - 500) / 10 = 200; second pass 200,
                // time 2, remaining 0. groupTimes is {5, 2}, 7 seconds in all: the first 5 s count
                // 500 in ones, the next 2 s count 2000 in tens.
                while (remaining > 0)
                {
                    var groupValue = remaining % 1000;
                    // A remainder under 100 is folded into the group above when one exists (1050
                    // becomes one group of 1050, time 10.5, and ends the loop) and is otherwise
                    // dropped as 0, so a difference below 100 gives only zero-length groups and a
                    // total time of 0.
                    groupValue = groupValue < 100 ? (remaining >= 1000 ? 1000 + groupValue : 0) : groupValue;

                    oldTime += groupValue / 100f;
                    groupTimes.Add(groupValue / 100f);
                    remaining -= groupValue;
                    remaining /= 10;
                }

                // The list is empty only when the difference is zero: the target is written at
                // once and no tween is made.
                if (groupTimes.Count <= 0)
                {
                    SetTextFormat(targetCount, targetText, isAddComma, isAddLeftZero, strs);
                    return 0;
                }
                else
                {
                    print("all time is " + oldTime);
                    if (mCountJumpTweenLst == null)
                    {
                        mCountJumpTweenLst = new List<Tween>();
                    }

                    long nowCurCount = 0;

                    // x runs linearly from 0 to oldTime over oldTime seconds, so it equals elapsed
                    // seconds; the callback rebuilds the amount counted so far by filling group 0
                    // at x * 100, then each later group at x * 10^i * 100 until x runs past it.
                    // With groups {5, 2} at x = 6, 500 plus 1 * 10 * 100 gives 1500.
                    Tween jumpTween = DOTween.To(x =>
                        {
                            if (x <= groupTimes[0])
                            {
                                nowCurCount = (long)(x * 100);
                            }
                            else
                            {
                                x -= groupTimes[0];
                                nowCurCount = (long)(groupTimes[0] * 100);

                                for (int i = 1; x > 0 && i < groupTimes.Count; i++)
                                {
                                    var tempX = groupTimes[i] - x;
                                    if (tempX > 0)
                                    {
                                        nowCurCount += (long)(x * Mathf.Pow(10, i) * 100);
                                    }
                                    else
                                    {
                                        nowCurCount += (long)(groupTimes[i] * Mathf.Pow(10, i) * 100);
                                    }
                                    x -= groupTimes[i];
                                }
                            }

                            // Applies the counted amount from whichever side the shown value
                            // started on, clamped so it never passes the target.
                            if (curCount > targetCount)
                            {
                                nowCurCount = curCount - nowCurCount;
                                if (nowCurCount < targetCount)
                                {
                                    nowCurCount = targetCount;
                                }
                            }
                            else if (curCount < targetCount)
                            {
                                nowCurCount = curCount + nowCurCount;
                                if (nowCurCount > targetCount)
                                {
                                    nowCurCount = targetCount;
                                }
                            }
                            // strs is the split captured before the tween, so any label before the
                            // colon is rewritten on each update.
                            SetTextFormat(nowCurCount, targetText, isAddComma, isAddLeftZero, strs);
                            if (OnCountJumpEvent != null)
                            {
                                OnCountJumpEvent();
                            }
                        }, 0, oldTime, oldTime).SetDelay(delayTime).SetEase(Ease.Linear).OnComplete(()=>
                            {
                                // The final write uses the exact target, so float truncation
                                // during the frames can't leave the text short.
                                SetTextFormat(targetCount, targetText, isAddComma, isAddLeftZero, strs);
                                LMMonoSingleton<SoundManager>.GetInstance().StopVoiceLoop();
                            });
                    // Tracked so StopTweens can complete it.
                    mCountJumpTweenLst.Add(jumpTween);
                }
            }
            return oldTime;
        }

        private void LetNumberJump(long targetCount, Text targetText, bool isAddComma = false, bool isAddLeftZero = false, UIGame6Config.CountJumpDelegate OnCountJumpEvent = null, float delayTime = 0, float playTime = -1)
        {
            // -1 is the sentinel for the configured default length.
            if (playTime == -1)
            {
                playTime = UIGame6Config.TWEEN_PLAY_TIME;
            }

            long curCount = -1;
            var strs = targetText.text.Split(':');
            // No tween is created when the text has no number after its last colon, which is why
            // SetBonusText seeds an empty counter with "0".
            if (long.TryParse(strs[strs.Length - 1].Replace(",", string.Empty), out curCount))
            {
                if (mCountJumpTweenLst == null)
                {
                    mCountJumpTweenLst = new List<Tween>();
                }

                // Tweens a float from the shown value to the target and floors it for display; the
                // OnComplete write of targetCount makes the end exact even when large values lose
                // precision as floats.
                Tween jumpTween = DOTween.To(x =>
                    {
                        long newValue = (long)Mathf.Floor(x);
                        SetTextFormat(newValue, targetText, isAddComma, isAddLeftZero, strs);
                        if (OnCountJumpEvent != null)
                        {
                            OnCountJumpEvent();
                        }
                    }, curCount, targetCount, playTime).SetDelay(delayTime).OnComplete(() =>
                    {
                        SetTextFormat(targetCount, targetText, isAddComma, isAddLeftZero, strs);
                    });
                mCountJumpTweenLst.Add(jumpTween);
            }
        }

        public void SetOnlyWin(long value, int jpIndex)
        {
            // Only jpIndex 1 through 10 maps to a row: 10 gives RoyalFlush (0), 1 gives AcePair
            // (9); other values are ignored.
            if (10 - jpIndex >= 0 && 10 - jpIndex <= 9)
            {
                SetCardType((enJoppyType)(10 - jpIndex), value);
            }
        }

        #region 玩家筹码

        //设置玩家基础筹码
        public void SetChipsPrize(params int[] chips)
        {
            // Values are reversed before display, so chips[0] lands in the last count text; {1, 2,
            // 3} shows 3, 2, 1 from index 0. The false flag means the numbers are written without
            // commas.
            int[] reversed = new int[chips.Length];
            for (int i = 0; i < reversed.Length; i++)
            {
                reversed[reversed.Length - 1 - i] = chips[i];
            }

            SetChipsShow(reversed, mChipsCountTexts, false);
        }

        public void SetChipsCount(enGameState state, bool isHaveAni, int[] betLists)
        {
            // bonusCount is ten times the sum of all bets and lastBet is the final entry; bets {5,
            // 5, 10} give bonus 200 and lastBet 10 with three entries, so the jackpot table is
            // scaled by 10 * 3 = 30.
            int bonusCount = 0;
            int lastBet = 0;
            if (betLists != null)
            {
                for (int i = 0; i < betLists.Length; i++)
                {
                    bonusCount += betLists[i];
                    lastBet = betLists[i];
                }
            }
            bonusCount *= 10;

            // The betting and dealing states read betLists.Length, so they need a non-null list;
            // each shows the bets with commas, the bonus and the scaled jackpot table. Any other
            // state, including the enGameState_noStart that Init passes with null, falls to
            // default: the table is scaled by 1, the bet texts are cleared when the list is null,
            // and the bonus is blanked via -1.
            switch (state)
            {
                case enGameState.enGameState_sendCard_1:
                case enGameState.enGameState_waitBet_2:
                    SetChipsShow(betLists, mChipsValueTexts, true);
                    SetBonus(bonusCount, isHaveAni, 0);
                    SetJappyValue(betLists.Length, enJoppyType.FourOfKind, isHaveAni, lastBet);
                    break;
                case enGameState.enGameState_sendCard_2:
                case enGameState.enGameState_waitBet_3:
                    SetChipsShow(betLists, mChipsValueTexts, true);
                    SetBonus(bonusCount, isHaveAni, 0);
                    SetJappyValue(betLists.Length, enJoppyType.FullHouse, isHaveAni, lastBet);
                    break;
                case enGameState.enGameState_sendCard_3:
                case enGameState.enGameState_waitBet_4:
                    SetChipsShow(betLists, mChipsValueTexts, true);
                    SetBonus(bonusCount, isHaveAni, 0);
                    SetJappyValue(betLists.Length, enJoppyType.FullHouse, isHaveAni, lastBet);
                    break;
                case enGameState.enGameState_sendCard_4:
                case enGameState.enGameState_waitCompareCard:
                    SetChipsShow(betLists, mChipsValueTexts, true);
                    SetBonus(bonusCount, isHaveAni, 0);
                    SetJappyValue(betLists.Length, enJoppyType.FullHouse, isHaveAni, lastBet);
                    break;
                default:
                    SetJappyValue(-1, enJoppyType.FullHouse, isHaveAni, 1);
                    SetChipsShow(betLists, mChipsValueTexts, true);
                    SetBonus(-1, false, 0);
                    break;
            }
        }
        #endregion  

        #region bonus 

        private void SetBonusText(int curBonusCount, bool isHaveAni, float delayTime)
        {
            // Both -1 and 0 clear the counter instead of showing a number.
            if (curBonusCount == -1 || curBonusCount == 0)
            {
                mBonusCountText.text = string.Empty;
            }
            else
            {
                if (isHaveAni)
                {
                    // LetNumberJump can only start from a parseable number, so an empty counter is
                    // seeded with 0 first.
                    if (mBonusCountText.text.CompareTo(string.Empty) == 0)
                    {
                        mBonusCountText.text = "0";
                    }
                    LetNumberJump(curBonusCount, mBonusCountText, false, false, null, delayTime);
                }
                else
                {
                    SetTextFormat(curBonusCount, mBonusCountText);
                }
            }
        }

        #endregion

        #region jappypot///7poker 彩金池

        public void SetJappyValue(int times, enJoppyType jpType, bool isHaveAni, int blind)
        {
            // Each entry of the root's win list is multiplied by jpBlind; with times -1 the base
            // list is shown unscaled. The list needs at least 11 entries because the text setters
            // read indices 1 through 10.
            int[] jappyValues = new int[UIGame6Root.GetInstance().GetWinGetList().Length];
            int jpBlind = times == -1 ? 1 : blind * times;  //-1 用于无牌型时查看（应该显示四个A）

            for (int i = 0; i < jappyValues.Length; i++)
            {
                jappyValues[i] = UIGame6Root.GetInstance().GetWinGetList()[i] * jpBlind;
            }

            if (isHaveAni)
            {
                SetJappyTextWithAni(jappyValues);
            }
            else
            {
                SetJappyText(jappyValues);
            }
        }

        public void SetJappyValue(int index)
        {
            // Starts the JP point flash and marks one row red; index 10 is clamped to the last
            // row, 9.
            OnlyJPTextFlash();
            index = index == 10 ? 9 : index;
            mJappyValueTexts[index].color = Color.red;
        }

        public void SetValueRed(int index, long value)
        {
            // Same clamp of 10 to 9; the number is written with commas after the color is set, so
            // the row shows it in red.
            index = index == 10 ? 9 : index;
            mJappyValueTexts[index].color = Color.red;
            SetTextFormat(value, mJappyValueTexts[index], true);
        }

        /// <summary>
        /// chipsValue ：外圈到内圈的数值，按顺序依次赋值
        /// </summary>
        private void SetJappyText(int[] jappyValue)
        {
            // Entry 10 goes to row 0 (RoyalFlush) down to entry 1 in row 9; entry 0 is not shown.
            // Each is zero-padded to nine digits, so 1200 shows as 000001200.
            mJappyValueTexts[0].text = jappyValue[10].ToString().PadLeft(9, '0');
            mJappyValueTexts[1].text = jappyValue[9].ToString().PadLeft(9, '0');
            mJappyValueTexts[2].text = jappyValue[8].ToString().PadLeft(9, '0');
            mJappyValueTexts[3].text = jappyValue[7].ToString().PadLeft(9, '0');
            mJappyValueTexts[4].text = jappyValue[6].ToString().PadLeft(9, '0');
            mJappyValueTexts[5].text = jappyValue[5].ToString().PadLeft(9, '0');
            mJappyValueTexts[6].text = jappyValue[4].ToString().PadLeft(9, '0');
            mJappyValueTexts[7].text = jappyValue[3].ToString().PadLeft(9, '0');
            mJappyValueTexts[8].text = jappyValue[2].ToString().PadLeft(9, '0');
            mJappyValueTexts[9].text = jappyValue[1].ToString().PadLeft(9, '0');

            // Restores the striped look, even rows yellow and odd rows white on both label and
            // value, which also clears any red left by a win.
            for (int i = 0; i < mJappyValueTexts.Length; i++)
            {
                if (i % 2 == 0)
                {
                    mJackPotRoot.transform.GetChild(i).GetComponent<Text>().color = TextColor_Yellow;
                    mJappyValueTexts[i].color = TextColor_Yellow;
                }
                else
                {
                    mJappyValueTexts[i].color = Color.white;
                    mJackPotRoot.transform.GetChild(i).GetComponent<Text>().color = Color.white;
                }
            }
        }

        private void SetJappyTextWithAni(int[] jappyValue)
        {
            // Only the value texts are recolored here; labels keep their current color, unlike
            // SetJappyText.
            for (int i = 0; i < mJappyValueTexts.Length; i++)
            {
                if (i % 2 == 0)
                {
                    mJappyValueTexts[i].color = TextColor_Yellow;
                }
                else
                {
                    mJappyValueTexts[i].color = Color.white;
                }
            }

            // Each row counts from its shown number to the new one with comma formatting;
            // zero-padded text parses fine as the start value.
            LetNumberJump(jappyValue[10], mJappyValueTexts[0], true);
            LetNumberJump(jappyValue[9], mJappyValueTexts[1], true);
            LetNumberJump(jappyValue[8], mJappyValueTexts[2], true);
            LetNumberJump(jappyValue[7], mJappyValueTexts[3], true);
            LetNumberJump(jappyValue[6], mJappyValueTexts[4], true);
            LetNumberJump(jappyValue[5], mJappyValueTexts[5], true);
            LetNumberJump(jappyValue[4], mJappyValueTexts[6], true);
            LetNumberJump(jappyValue[3], mJappyValueTexts[7], true);
            LetNumberJump(jappyValue[2], mJappyValueTexts[8], true);
            LetNumberJump(jappyValue[1], mJappyValueTexts[9], true);
        }
        #endregion
        #region BonusShadowText bonus 奖金赢的钱数

        private IEnumerator ENShadowWin(long value)
        {
            // Shows the value, then only waits 1.5 seconds; nothing follows the wait.
            SetShadowBonusValue(value);
            yield return new WaitForSeconds(1.5f);
        }
        #endregion

        public void SetChipsInfo(SC_SUBS_GAME_STATUS subStatus)
        {
            // Restores the whole panel from a status snapshot: credit without animation, the FUL
            // label reset to A (1 % 13 = 1), base chips, bet rows and jackpot table for the
            // current state, an empty shadow bonus, and cash.
            SetTFCrditValue(subStatus.nowPlayer.totalJetton, false, true);
            SetFulShow(1);
            SetChipsPrize(subStatus.bBet);
            SetChipsCount(subStatus.gameStatus, false, subStatus.nowPlayer.betLists);
            SetShadowBonusValue(0);
            SetCash(subStatus.nowPlayer.allPacketJetton, false);
        }

        public void Init(bool isSetChipsCount = true)
        {
            // Resets counters, stops every coroutine and tween, hides all row masks and makes the
            // JP point text transparent; passing false skips clearing the chip texts, and colors
            // are reset either way.
            mCurBonusCount = 0;
            mDefaultBlind = 0;

            StopCor();
            StopTweens();
            HideAllChipsMask();
            mJappyPointText.color = new Color(mJappyPointText.color.r, mJappyPointText.color.g, mJappyPointText.color.b, 0f);

            if (isSetChipsCount)
            {
                SetChipsCount(enGameState.enGameState_noStart, false, null);
            }

            ResetColor();
        }

        public void PlayJappyBonus(enJoppyType startType, enJoppyType jappyType, long jappyCount, Action soundAction)
        {
            PlayJappyBonusAnimation(startType, jappyType, jappyCount, soundAction);
        }

        private IEnumerator JappyBonusAnimation(enJoppyType startType, enJoppyType jappyType, long jappyCount, Action soundAction)
        {
            // The step delay divides TWEEN_JAPPY_TIME_ALL by 10 times TWEEN_JAPPY_COUNT plus (10 -
            // startType) plus jappyType, so more laps give shorter steps.
            float delayTime = UIGame6Config.TWEEN_JAPPY_TIME_ALL / ((10f * UIGame6Config.TWEEN_JAPPY_COUNT) + (10 - (int)startType) + (int)jappyType);
            mJappyTween = mJappyTween ?? new Tween[5]; //0JPtext 1轮询当前框闪  2当前框前数字闪  3最终赢的框闪  4最终赢的框前数字闪

            Text startText = mJackPotRoot.transform.GetChild((int)startType).GetComponent<Text>();
            Text jpText = mJackPotRoot.transform.GetChild((int)jappyType).GetComponent<Text>();

            // The start row's label and value flash for the whole roulette; slots 3 and 4 are
            // cleared so a previous winner's tweens aren't reused.
            mJappyTween[1] = ControlTextFlashing(startText);
            mJappyTween[2] = ControlTextFlashing(startText.transform.GetChild(0).GetComponent<Text>());
            mJappyTween[3] = null;
            mJappyTween[4] = null;

            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_JIPPY_LOOP));

            // The outer loop runs TWEEN_JAPPY_COUNT full laps and then one final lap; every lap
            // starts at startType and moves down one row per step, wrapping from RoyalFlush to
            // AcePair.
            enJoppyType lastJp = startType;
            bool isHighLightNext = false;
            int count = 0;

            while (count <= UIGame6Config.TWEEN_JAPPY_COUNT)
            {
                isHighLightNext = count == UIGame6Config.TWEEN_JAPPY_COUNT;
                lastJp = startType;

                // Each step lights lastJp's mask at half alpha for delayTime, then darkens it. A
                // full lap ends on the row just above the start in enum order (startType + 1, or
                // RoyalFlush when starting at AcePair), so it covers all ten rows; from TwoPair
                // (8) it visits 8, 7, … 0, 9. The final lap stops on jappyType and leaves that
                // mask lit.
                while (true)
                {
                    mJackPotRoot.transform.GetChild((int)lastJp).Find("Mask").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);

                    yield return new WaitForSeconds(delayTime);
                    mJackPotRoot.transform.GetChild((int)lastJp).Find("Mask").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
                    if (isHighLightNext)
                    {
                        if (lastJp == jappyType)
                        {
                            mJackPotRoot.transform.GetChild((int)lastJp).Find("Mask").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            // When the winner differs from the start row, its label and value get
                            // their own flashes in slots 3 and 4; otherwise no second flash is
                            // added.
                            if (startText != jpText)
                            {
                                mJappyTween[3] = ControlTextFlashing(jpText);
                                mJappyTween[4] = ControlTextFlashing(jpText.transform.GetChild(0).GetComponent<Text>());
                            }
                            break;
                        }
                    }
                    else
                    {
                        if (lastJp == (startType == enJoppyType.AcePair ? 0 : startType + 1)) { break; }
                    }

                    lastJp = lastJp == enJoppyType.RoyalFlush ? enJoppyType.AcePair : lastJp - 1;
                }

                if (isHighLightNext)
                {
                    break;
                }
                count++;
            }

            // The start row's flashes are completed and removed, and label and value alpha forced
            // back to 1, so they end visible whatever phase the flash was in.
            if (mJappyTween[1] != null)
            {
                mJappyTween[1].Kill(true);
                mTextFlashingTweenLst.Remove(mJappyTween[1]);
                startText.color = new Color(startText.color.r, startText.color.g, startText.color.b, 1f);
            }

            if (mJappyTween[2] != null)
            {
                mJappyTween[2].Kill(true);
                mTextFlashingTweenLst.Remove(mJappyTween[2]);
                startText.transform.GetChild(0).GetComponent<Text>().color = new Color(
                    startText.transform.GetChild(0).GetComponent<Text>().color.r,
                    startText.transform.GetChild(0).GetComponent<Text>().color.g,
                    startText.transform.GetChild(0).GetComponent<Text>().color.b, 1f);
            }

            mJappyTween[1] = null;
            mJappyTween[2] = null;

            long childValue = 0;
            // The winning row's value text must parse; if it does, the start row's value text
            // turns red and counts to jappyCount, the win sound plays and soundAction runs. The
            // fly-number step on the root runs in either case.
            if (long.TryParse(mJackPotRoot.transform.GetChild((int)jappyType).GetChild(0).GetComponent<Text>().text.Replace(",", string.Empty), out childValue))
            {
                Text tempText = startText.transform.GetChild(0).GetComponent<Text>();
                tempText.color = Color.red;

                LetNumberJump(jappyCount, tempText, true);
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_JIPPY_WIN));

                if (soundAction != null)
                {
                    soundAction();
                }
            }

            UIGame6Root.GetInstance().DoFlyNum();
        }

        public void PlayJappyBonusAnimation(enJoppyType startType, enJoppyType jappyType, long jappyCount, Action soundAction)
        {
            // OnlyJPTextFlash runs last because StopJappyTween kills slot 0 and zeroes the JP text
            // alpha; earlier any previous roulette and its tweens are stopped.
            StopJappyTween();
            mJappyAniCor = StartCoroutine(JappyBonusAnimation(startType, jappyType, jappyCount, soundAction));
            OnlyJPTextFlash();
        }

        #region End CountJump

        /// <summary>
        /// 游戏赢钱动作播放完成更新继续时调用
        /// </summary>
        public float EndOnlyWin(long value, int jpIndex)
        {
            // Writes the win into the row in red, then SetJappyWin counts that row from value down
            // to 0 (it now holds value, so value - value = 0) while the credit counts up by value.
            // Both cover the same difference, so OnlyWinTextJump gives them the same grouping and
            // length, which is returned. jpIndex must be 1 through 10, since SetJappyWin indexes
            // the row without the range check.
            if (10 - jpIndex >= 0 && 10 - jpIndex <= 9)
            {
                SetCardType((enJoppyType)(10 - jpIndex), value);
            }

            float oldTime = SetJappyWin(value, 10 - jpIndex);

            SetTFCrditValue(value, true, true, true, 0, oldTime, true);
            return oldTime;
        }

        public void SetFullWin(long value)
        {
            // Shows the full win in the bonus counter with commas and starts endless flashes on
            // the FUL label and the counter.
            SetTextFormat(value, mBonusCountText, true);
            ControlTextFlashing(mTFFULText);
            ControlTextFlashing(mBonusCountText);
        }

        /// <summary>
        /// 游戏赢钱动作播放完成更新继续时调用
        /// </summary>
        public float EndFullWIn(long value)
        {
            // The counter is set to value and parsed back, so curValue is value - value = 0: the
            // counter counts from value to 0 while the credit rises by value over the same time.
            SetTextFormat(value, mBonusCountText, true);
            float oldTime = 0;
            ControlTextFlashing(mBonusCountText);
            long curValue = long.Parse(mBonusCountText.text.Replace(",", string.Empty));
            curValue = curValue - value < 0 ? 0 : curValue - value;
            oldTime = OnlyWinTextJump(curValue, mBonusCountText, true);

            SetTFCrditValue(value, true, true, true, 0, oldTime, true);
            return oldTime;
        }

        public void SetFulWinAni(long baseValue)
        {
            // Counts the bonus counter down by baseValue, floored at 0, after a one-second delay;
            // 5,000 with baseValue 1,200 counts to 3,800. The counter must hold a number or
            // long.Parse throws.
            long curValue = long.Parse(mBonusCountText.text.Replace(",", string.Empty));
            curValue = curValue - baseValue < 0 ? 0 : curValue - baseValue;
            OnlyWinTextJump(curValue, mBonusCountText, true, false, null, 1);
        }

        /// <summary>
        /// 游戏赢钱动作播放完成更新继续时调用
        /// </summary>
        public float EndJappyWin(enJoppyType startJpType, enJoppyType jpType, long value)
        {
            // Copies the winning row's value text into the start row, then overwrites it with
            // value in red; the winning row's mask is lit and its label flashed. The start label's
            // first child is parsed, and the start value counts toward childValue - value, or 0
            // when that isn't positive, while the credit rises by value.
            float oldTime = 0;
            Text startText = mJackPotRoot.transform.GetChild((int)startJpType).GetComponent<Text>();
            Text jpText = mJackPotRoot.transform.GetChild((int)jpType).GetComponent<Text>();

            mJappyValueTexts[(int)startJpType].text = mJappyValueTexts[(int)jpType].text;
            mJappyValueTexts[(int)startJpType].color = Color.red;

            mJackPotRoot.transform.GetChild((int)jpType).Find("Mask").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);

            ControlTextFlashing(jpText);

            SetTextFormat(value, mJappyValueTexts[(int)startJpType], true);

            long childValue = 0;
            if (long.TryParse(mJackPotRoot.transform.GetChild((int)startJpType).GetChild(0).GetComponent<Text>().text.Replace(",", string.Empty), out childValue))
            {
                Text tempText = startText.transform.GetChild(0).GetComponent<Text>();
                Color tempColor = tempText.color;
                tempText.color = Color.red;

                oldTime = OnlyWinTextJump(childValue > value ? childValue - value : 0, mJappyValueTexts[(int)startJpType], true);
                SetTFCrditValue(value, true, true, true, 0, oldTime, true);
                tempText.color = tempColor;
            }

            return oldTime;
        }

        /// <summary>
        /// 游戏赢钱动作播放投币机完成更新时调用
        /// </summary>
        public float SetJappyWin(long value, int index)
        {
            // Counts row index down by value, floored at 0, paints it red and resets the credit
            // label; the returned length lets callers sync other counts. The row must hold a
            // parseable number.
            long curValue = long.Parse(mJappyValueTexts[index].text.Replace(",", string.Empty));
            curValue = curValue - value < 0 ? 0 : curValue - value;

            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_TEXT_CRDIT);

            mJappyValueTexts[index].color = Color.red;

            return OnlyWinTextJump(curValue, mJappyValueTexts[index], true);
        }

        /// <summary>
        ///游戏赢钱动作播放卷轴并且完成更新时调用.
        ///卷轴赢钱动作
        /// </summary>
        public float EndShadowWin(long value)
        {
            // The shadow text shows value and flashes, then counts down to 0 while the credit
            // counts up by value; both differences equal value, so they share one length, which is
            // returned.
            float old = 0;
            SetShadowBonusValue(value);
            old = OnlyWinTextJump(0, mBonusShadowText);
            SetTFCrditValue(value, true, true, true, 0, old, true);
            return old;
        }

        /// <summary>
        /// 卷轴赢钱
        /// </summary>
        public void SetShadowWin(long value)
        {
            // Shows the shadow bonus with a flash but doesn't count it down.
            print("shadow bonus win");
            SetShadowBonusValue(value);
        }

        /// <summary>
        ///游戏赢钱动作播放卷轴并且完成更新时调用
        /// </summary>
        public float EndMurinWin(long value, int jpIndex, long base1)
        {
            // Counts chip-count row 10 - jpIndex down by value and the credit up by the same
            // amount. GetComponentsInParent lists the value text's own Text first, so entry 0 is
            // that row's jackpot value and entry 1 the nearest parent Text, which turns red when
            // the value equals base1 / 2 (integer division, so base1 7 gives 3). The chip-count
            // row then flashes.
            float oldTime = 0;

            print("murni win" + value);
            oldTime = SetChipsPrizeWin(value, 10 - jpIndex);
            SetTFCrditValue(value, true, true, true, 0, oldTime, true);

            long curValue = long.Parse(mJappyValueTexts[10 - jpIndex].GetComponentsInParent<Text>()[0].text.Replace(",", string.Empty));

            if (curValue == base1 / 2)
            {
                mJappyValueTexts[10 - jpIndex].GetComponentsInParent<Text>()[1].color = Color.red;
            }
            ControlTextFlashing(mChipsCountTexts[10 - jpIndex]);
            return oldTime;
        }

        public void SetMurinWin(long value, int jpIndex, long base1)
        {
            // Same half-of-base1 check and flash as EndMurinWin, without counting anything.
            print("murni win" + value);

            long curValue = long.Parse(mJappyValueTexts[10 - jpIndex].GetComponentsInParent<Text>()[0].text.Replace(",", string.Empty));

            if (curValue == base1 / 2)
            {
                mJappyValueTexts[10 - jpIndex].GetComponentsInParent<Text>()[1].color = Color.red;
            }
            ControlTextFlashing(mChipsCountTexts[10 - jpIndex]);
        }

        /// <summary>
        /// 游戏赢钱动作播放投币机完成更新时调用
        /// </summary>
        public float SetChipsPrizeWin(long value, int index)
        {
            // Counts chip-count row index down by value, floored at 0; the text must hold a
            // number, commas allowed.
            long curValue = long.Parse(mChipsCountTexts[index].text.Replace(",", string.Empty));
            curValue = curValue - value < 0 ? 0 : curValue - value;

            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_TEXT_CRDIT);
            return OnlyWinTextJump(curValue, mChipsCountTexts[index], true);
        }
        #endregion

        #region text flashing

        private void SetTextFormat(long value, Text targetText, bool isAddComma = false, bool isAddLeftZero = false, string[] strs = null)
        {
            // Zero padding wins over commas when both flags are set; 42 becomes 000000042. When
            // strs from an earlier split is given, the label before the colon is kept.
            string newText = string.Empty;
            if (isAddLeftZero)
            {
                newText = value.ToString().PadLeft(9, '0');
            }
            else if (isAddComma)
            {
                newText = WriteAllCoinData.coinFomat(value);
            }
            else
            {
                newText = value.ToString();
            }

            if (strs != null && strs.Length > 0)
            {
                SetTargetTextLetfValue(strs, targetText, newText);
            }
            else
            {
                targetText.text = newText;
            }
        }

        private void SetTargetTextLetfValue(string[] strs, Text targetText, string value)
        {
            // A single part means the text had no colon, so the number replaces it all; otherwise
            // the parts before the last are joined and ": " plus the number appended, so strs
            // {"CASH", " 10"} with 25 gives "CASH: 25".
            if (strs.Length != 1)
            {
                targetText.text = string.Empty;
                for (int i = 0; i < strs.Length - 1; i++)
                {
                    targetText.text += strs[i];
                }
                targetText.text = targetText.text + ": " + value;
            }
            else
            {
                targetText.text = value;
            }
        }

        private Tween ControlTextFlashing(Text targetText, bool isLoop = true, float playTime = -1)
        {
            // playTime -1 picks the configured text flash length. The color is captured before
            // alpha drops to 0, then alpha yoyos to 1 and back, forever when isLoop is true or as
            // a single fade-in otherwise.
            mTextFlashingTweenLst = mTextFlashingTweenLst ?? new List<Tween>();
            playTime = playTime == -1 ? UIGame6Config.TWEEN_FLASHING_TIME_TEXT : playTime;
            var tempColor = targetText.GetComponent<Text>().color;
            targetText.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0);

            Tween flashTween = null;
            flashTween = DOTween.ToAlpha(() => targetText.GetComponent<Text>().color, x =>
            {
                targetText.GetComponent<Text>().color = x;
            }, 1, playTime).SetLoops(isLoop ? -1 : 1, LoopType.Yoyo).OnComplete(() =>
            {
                // Runs after a finite flash or when the tween is killed with completion; it
                // restores full alpha and drops the tween from the list, with a null check because
                // StopTweens may already have discarded the list.
                targetText.GetComponent<Text>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 1);
                if (mTextFlashingTweenLst != null && mTextFlashingTweenLst.Contains(flashTween))
                {
                    mTextFlashingTweenLst.Remove(flashTween); flashTween = null;
                }
            });

            // Returned so callers can store it in a slot and kill it later.
            mTextFlashingTweenLst.Add(flashTween);
            return flashTween;
        }

        private void ControlImageFlashing(GameObject target, bool isHide = false)
        {
            mImgFlashingTweenLst = mImgFlashingTweenLst ?? new List<Tween>();
            // The target needs a Mask child with an Image. Two yoyo loops end back at alpha 0 and
            // three end at alpha 1; OnKill then forces the alpha to match isHide.
            var targetImg = target.transform.Find("Mask").GetComponent<Image>();
            targetImg.enabled = true;
            var tempColor = targetImg.color;
            targetImg.color = new Color(tempColor.r, tempColor.g, tempColor.b, 0);

            Tween tempTween = null;
            tempTween = DOTween.ToAlpha(() => targetImg.color, x => targetImg.color = x,
                1, UIGame6Config.TWEEN_FLASHING_TIME_IMG).SetLoops(isHide ? 2 : 3, LoopType.Yoyo).OnKill(() =>
                {
                    targetImg.color = new Color(targetImg.color.r, targetImg.color.g, targetImg.color.b, isHide ? 0 : 1);
                    mImgFlashingTweenLst.Remove(tempTween); tempTween = null;
                });
        }

        private void StopTweens()
        {
            // Count tweens are killed with completion, so each text lands on its final target;
            // flash tweens are killed without completing, so their OnComplete doesn't fire and the
            // list isn't changed while it's walked. Both lists are then dropped and rebuilt on
            // next use.
            if (mCountJumpTweenLst != null)
            {
                for (int i = 0; i < mCountJumpTweenLst.Count; i++)
                {
                    mCountJumpTweenLst[i].Kill(true);
                }
                mCountJumpTweenLst.Clear();
                mCountJumpTweenLst = null;
            }

            if (mTextFlashingTweenLst != null)
            {
                for (int i = 0; i < mTextFlashingTweenLst.Count; i++)
                {
                    mTextFlashingTweenLst[i].Kill();
                }
                mTextFlashingTweenLst.Clear();
                mTextFlashingTweenLst = null;
            }

            StopJappyTween();
        }

        private void StopJappyTween()
        {
            // Coroutines are stopped here but their fields keep the old handles; StopCor is what
            // clears them. Filled slots are completed, which runs the flash OnComplete and
            // restores full alpha, then emptied.
            if (mJappyAniCor != null)
            {
                StopCoroutine(mJappyAniCor);
            }

            if (mJpTextAniCor != null)
            {
                StopCoroutine(mJpTextAniCor);
            }


            if (mJappyTween != null)
            {
                for (int i = 0; i < mJappyTween.Length; i++)
                {
                    if (mJappyTween[i] != null)
                    {
                        mJappyTween[i].Kill(true);
                        mJappyTween[i] = null;
                    }
                }
            }

            HideAllChipsMask();

            mJappyPointText.color = new Color(mJappyPointText.color.r, mJappyPointText.color.g, mJappyPointText.color.b, 0f);
        }

        private void HideAllChipsMask()
        {
            // Every child of mJackPotRoot must have a Mask child with an Image; each is made
            // transparent.
            for (int i = 0; i < mJackPotRoot.transform.childCount; i++)
            {
                mJackPotRoot.transform.GetChild(i).Find("Mask").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
        }

        private void OnlyJPTextFlash()
        {
            // Slot 0 of mJappyTween holds the JP point flash, using its own flash length.
            mJappyTween = mJappyTween ?? new Tween[5];
            mJappyTween[0] = ControlTextFlashing(mJappyPointText, true, UIGame6Config.TWEEN_JPTEXT_TIME);
        }

        private void ResetColor()
        {
            // Count texts go green and bet value texts gold; the loop runs over the count array
            // and indexes the value array with the same indices.
            for (int i = 0; i < mChipsCountTexts.Length; i++)
            {
                mChipsCountTexts[i].color = new Color(0f, 238f / 255, 0f, 1f);
                mChipsValueTexts[i].color = new Color(233f / 255, 179f / 255, 5f / 255, 1f);
            }

            mTFFULText.color = Color.white;
            mBonusCountText.color = Color.red;
        }
        #endregion
        void OnDestroy()
        {
            // StopTweens runs before DestroyGameObject because StopJappyTween reaches mJackPotRoot
            // through HideAllChipsMask.
            StopTweens();
            DestroyText();
            DestroyGameObject();
            StopCor();
        }

        private void StopCor()
        {
            // Each handle is nulled after stopping, so a later call skips it.
            if (mJappyAniCor != null)
            {
                StopCoroutine(mJappyAniCor);
                mJappyAniCor = null;
            }
            if (mJpTextAniCor != null)
            {
                StopCoroutine(mJpTextAniCor);
                mJpTextAniCor = null;
            }
            if (FullAniCor != null)
            {
                StopCoroutine(FullAniCor);
                FullAniCor = null;
            }
        }

        private void DestroyGameObject()
        {
            mJackPotRoot = null;
        }

        private void DestroyText()
        {
            mBonusShadowText = null;
            mCashText = null;
            mBonusCountText = null;
        }

        //---------------------------------------

        public void SetTFCrditValue(long value, bool isHaveAni, bool isShow, bool isWinCount = false, float delayTime = 0, float playTime = -1, bool isUseOnlyWinAni = false)
        {
            // GetComponentsInChildren lists the label's own Text first, so entry 1 is the child
            // Text holding the number. With isWinCount the shown number is added to value: shown
            // 1,200 plus 300 targets 1,500. isUseOnlyWinAni picks the grouped count whose length
            // follows the difference; otherwise a fixed-length count using playTime. isShow false
            // clears the number.
            if (isWinCount)
            {
                value += long.Parse(mTFCrditText.GetComponentsInChildren<Text>()[1].text.Replace(",", string.Empty));
            }
            mTFCrditText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_TEXT_CRDIT);

            if (isShow)
            {
                if (isHaveAni)
                {
                    if (isUseOnlyWinAni)
                    {
                        OnlyWinTextJump(value, mTFCrditText.GetComponentsInChildren<Text>()[1], true, false, null, delayTime, playTime);
                    }
                    else
                    {
                        LetNumberJump(value, mTFCrditText.GetComponentsInChildren<Text>()[1], true, false, null, delayTime, playTime);
                    }
                }
                else
                {
                    SetTextFormat(value, mTFCrditText.GetComponentsInChildren<Text>()[1], true);
                }
            }
            else
            {
                mTFCrditText.GetComponentsInChildren<Text>()[1].text = string.Empty;
            }
        }

        //fulCount
        public void SetTFFulValue(string fulCount)
        {
            // An empty string shows "error" instead of the label.
            if (!string.IsNullOrEmpty(fulCount))
            {
                mTFFULText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_TEXT_FUL) + " " + fulCount;
            }
            else
            {
                mTFFULText.text = "error";
            }
        }

        /// <summary>
        /// 展示手上牌型，例：  fulshow = 10 J  ；fulshow = 22 J (10应为J)
        /// </summary>
        public void SetFulShow(int totalCount)
        {
            // Maps totalCount % 13 to a rank: 1 is A, 11 J, 12 Q, 0 K, others stay numeric; 24
            // gives 11, shown as J, and 13 gives 0, shown as K.
            string fulShow = (totalCount % 13).ToString();

            switch (fulShow)
            {
                case "1":
                    fulShow = "A";
                    break;
                case "11":
                    fulShow = "J";
                    break;
                case "12":
                    fulShow = "Q";
                    break;
                case "0":
                    fulShow = "K";
                    break;
                default:
                    break;
            }
            SetTFFulValue(fulShow);
        }

        public void SetTFBetValue(string blind)
        {
            // The label comes from the localized key; its first child Text gets the blind followed
            // by X, or "error" when empty.
            mTFBetText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KET_GAME6_TEXT_BET);
            mTFBetText.GetComponentsInChildren<Text>()[1].text = string.IsNullOrEmpty(blind) ? "error" : (blind + "X");
        }

        public void SetBonus(int value, bool isAni, float delayTime)
        {
            SetBonusText(value, isAni, delayTime);
        }

        #region shadowBonus

        private void PriSetShadowBonusValue(long value)
        {
           // Zero clears the text and stops its flash. Any other value is written as plain digits,
           // and the old flash is killed before a new one starts, so only one flash drives this
           // text.
           if (value == 0)
           {
               if (mFullWinTween != null)
               {
                   mFullWinTween.Kill();
               }
               mBonusShadowText.text = string.Empty;
           }
           else
           {
               mBonusShadowText.text = value + string.Empty;
               if (mFullWinTween != null)
               {
                   mFullWinTween.Kill();
               }
               mFullWinTween = ControlTextFlashing(mBonusShadowText);
           }
        }
        #endregion

        #region cash
        public void SetCash(long value, bool isHaveAni)
        {
            SetPlayerCash(value, isHaveAni);
        }

        public void ShowCash()
        {
            mCashText.gameObject.SetActive(true);
        }

        public void HideCash()
        {
            mCashText.gameObject.SetActive(false);
        }

        private void SetPlayerCash(long value, bool isHaveAni = false)
        {
            // Negative cash shows as 0. The animated path keeps the existing "CASH:" prefix via
            // the colon split and needs a number already after it; the plain path writes the
            // prefix itself.
            value = value > 0 ? value : 0;
            if (isHaveAni)
            {
                LetNumberJump(value, mCashText, true);
            }
            else
            {
                mCashText.text = "CASH: " + WriteAllCoinData.coinFomat(value);
            }
        }
        #endregion
        #region 玩家筹码
        private void SetChipsShow(int[] chips, Text[] texts, bool isHaveAni)
        {
            // Null clears every text; otherwise text i shows chips[i], texts past the end of the
            // list are blanked and extra chips are ignored. The flag is passed on as
            // SetTextFormat's comma option.
            if (chips == null)
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i].text = string.Empty;
                }
            }
            else
            {
                for (int i = 0; i < texts.Length; i++)
                {
                    if (i < chips.Length)
                    {
                        SetTextFormat(chips[i], texts[i], isHaveAni);
                    }
                    else
                    {
                        texts[i].text = string.Empty;
                    }
                }
            }
        }

        public void SetShadowBonusValue(long value)
        {
            PriSetShadowBonusValue(value);
        }

        #endregion


        public void SetJappyValue(params int[] jappyValue)
        {
            // Writes the values straight to the table without scaling or animation; it needs at
            // least 11 entries, and entry 0 isn't shown.
            SetJappyText(jappyValue);
        }
    }


}
