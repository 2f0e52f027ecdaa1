using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DominoProto;

namespace PointGame
{
    /// <summary>
    /// One layout of a seat (playing or watching): the player's name, the cards, the chips bet this
    /// round and the last move, the acting countdown, the hand's type, fold, compare and win marks.
    /// </summary>
    public class UIPointPlayerPoker : MonoBehaviour
    {
        const float MOVE_TIME = 0.3f;

        [SerializeField] Text mNameText;
        [SerializeField] Text mBetText;
        [SerializeField] Text mStateText;
        [SerializeField] Text mTimerText;
        [SerializeField] Text mMsgText;
        [SerializeField] Text mCardTypeText;
        [SerializeField] Text mWinText;
        [SerializeField] GameObject mFoldObj;
        [SerializeField] GameObject mCompareObj;
        [SerializeField] UIPointSendCardAnimation mSendCardAnimation;

        long mBetChip;

        /// <summary>
        /// Sets the text and shows it only when there is something to read.
        /// </summary>
        static void Show(Text text, string value)
        {
            text.text = value;
            text.gameObject.SetActive(!string.IsNullOrEmpty(value));
        }

        void ShowBetChip(long chip)
        {
            mBetChip = chip;
            Show(mBetText, chip > 0 ? WriteAllCoinData.coinFomat(chip) : string.Empty);
        }

        /// <summary>
        /// One layout serves every screen orientation, so there is nothing to lay out again.
        /// </summary>
        public void ForceSwitchView()
        {
        }

        /// <summary>
        /// The layout for the table; a seat out of the hand shows no chips.
        /// </summary>
        public void InitPlayerState(int roomCount, bool isPlaying)
        {
            if (!isPlaying)
            {
                ShowBetChip(0);
            }
        }

        public void UpdateMebmerInfo(ClientProto.RoomMember member)
        {
            Show(mNameText, member.name);
        }

        /// <summary>
        /// Where the player's head is: the name.
        /// </summary>
        public Transform GetHeadStartup()
        {
            return mNameText.transform;
        }

        public UIPointSendCardAnimation GetSendCardAnimation()
        {
            return mSendCardAnimation;
        }

        /// <summary>
        /// The cards thrown in or back on the table.
        /// </summary>
        public void SetPlayerFold(bool fold)
        {
            mSendCardAnimation.gameObject.SetActive(!fold);
        }

        public void SetGiveUp(bool giveUp)
        {
            mFoldObj.SetActive(giveUp);
            SetPlayerFold(giveUp);
        }

        public void SetBettingChip(long chip, bool isShow)
        {
            ShowBetChip(isShow ? chip : 0);
        }

        public void SetGambleEnable(long chip, bool isPlaying, bool noAnimation)
        {
            SetBettingChip(chip, isPlaying);
        }

        public long GetBettingChip()
        {
            return mBetChip;
        }

        /// <summary>
        /// The move and the player's total for the round.
        /// </summary>
        public void SetPlayerAction(EnBetType betAction, long total, bool noAnimation)
        {
            Show(mStateText, LMMonoSingleton<LocManager>.GetInstance().GetText(betAction));
            ShowBetChip(total);
        }

        /// <summary>
        /// The round's chips go to the pot.
        /// </summary>
        public void TurnoverChip()
        {
            ShowBetChip(0);
        }

        /// <summary>
        /// The seconds left to act; 0 hides the countdown.
        /// </summary>
        public void StarUpTime(int time, int leftTime)
        {
            Show(mTimerText, leftTime > 0 ? leftTime.ToString() : string.Empty);
        }

        public void SetPlayerTimer(bool isMine, int seconds)
        {
            StarUpTime(seconds, seconds);
        }

        public void ShowProgress(string text, float time)
        {
            Show(mMsgText, text);
            CancelInvoke("HideProgress");
            if (time > 0)
            {
                Invoke("HideProgress", time);
            }
        }

        void HideProgress()
        {
            Show(mMsgText, string.Empty);
        }

        public void SetCompareRoot()
        {
            mCompareObj.SetActive(true);
        }

        /// <summary>
        /// The hand shown at the end, face up, with its type.
        /// </summary>
        public void ForceCmpPlayer(CmpPlayer pCmpPlayer, int[] nPokerVals)
        {
            int count = nPokerVals != null ? nPokerVals.Length : 0;
            mSendCardAnimation.SendCards(nPokerVals, count);
            Show(mCardTypeText, pCmpPlayer.cardType > 0 ? LMMonoSingleton<LocManager>.GetInstance().GetText((LocGame5Key)pCmpPlayer.cardType) : string.Empty);
        }

        /// <summary>
        /// What the seat takes from the pot.
        /// </summary>
        public void CmpRes(PotCmpRes notice)
        {
            mWinText.text = "+" + WriteAllCoinData.coinFomat(notice.win);
        }

        public void DisplayWinner()
        {
            mWinText.gameObject.SetActive(true);
        }

        /// <summary>
        /// A chair of a hand's record: the name and the cards, by their backs when hidden.
        /// </summary>
        public void SetPlayerPoker(hisMemberInfo pPlayer, bool isHidePoker, bool emoji)
        {
            Show(mNameText, pPlayer.name);
            int count = pPlayer.cards != null ? pPlayer.cards.Length : 0;
            mSendCardAnimation.SendCards(pPlayer.cards, isHidePoker ? 0 : count);
        }

        public void HidePokerImage()
        {
            mSendCardAnimation.LoseCard();
        }

        /// <summary>
        /// The own cards all face up.
        /// </summary>
        public void GiveAll()
        {
            mSendCardAnimation.ChangeCardBacksCover();
        }

        /// <summary>
        /// The player's name moves to the target; stopping brings it back.
        /// </summary>
        public Tween StartPlayerMove(bool move, Transform target, bool noAnimation)
        {
            if (!move)
            {
                mNameText.transform.localPosition = Vector3.zero;
                return null;
            }
            if (noAnimation)
            {
                mNameText.transform.position = target.position;
                return null;
            }
            return mNameText.transform.DOMove(target.position, MOVE_TIME);
        }

        /// <summary>
        /// Clears the round: cards, chips, move, countdown, words, type and marks.
        /// </summary>
        public void ResetPokerView()
        {
            mSendCardAnimation.LoseCard();
            ShowBetChip(0);
            Show(mStateText, string.Empty);
            Show(mTimerText, string.Empty);
            Show(mMsgText, string.Empty);
            Show(mCardTypeText, string.Empty);
            mWinText.text = string.Empty;
            mWinText.gameObject.SetActive(false);
            mFoldObj.SetActive(false);
            mCompareObj.SetActive(false);
            mNameText.transform.localPosition = Vector3.zero;
        }
    }
}
