using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DominoProto;

namespace Game5
{
    /// <summary>
    /// One layout of a seat (playing or watching): the player's name, cards and their type, the
    /// chips bet this round, the last move, the acting countdown, the banker mark, fold and win.
    /// </summary>
    public class UIGame5PlayerPoker : MonoBehaviour
    {
        const float SEAT_MOVE_TIME = 0.3f;
        const float SHORT_WORDS_TIME = 3f;

        [SerializeField] Text mNameText;
        [SerializeField] Text mCardsText;
        [SerializeField] Text mCardTypeText;
        [SerializeField] Text mBetText;
        [SerializeField] Text mStateText;
        [SerializeField] Text mPendingText;
        [SerializeField] Text mMsgText;
        [SerializeField] Text mWinText;
        [SerializeField] GameObject mBankerObj;
        [SerializeField] GameObject mBankerHeadObj;
        [SerializeField] GameObject mFoldObj;
        [SerializeField] GameObject mDismissButton;
        [SerializeField] GameObject mVerifyImage;
        [SerializeField] UIGame5SendCardAnimation mSendCardAnimation;

        int[] mCards = new int[0];
        long mBetChip;

        /// <summary>
        /// Sets the text and shows it only when there is something to read.
        /// </summary>
        static void Show(Text _text, string _value)
        {
            _text.text = _value;
            _text.gameObject.SetActive(!string.IsNullOrEmpty(_value));
        }

        void ShowCards(int[] _cards, bool _isSort)
        {
            mCards = _cards ?? new int[0];
            if (_isSort)
            {
                Array.Sort(mCards);
            }
            Show(mCardsText, string.Join(" ", mCards));
        }

        void ShowCardTypeText(int _cardType)
        {
            Show(mCardTypeText, _cardType > 0 ? LMMonoSingleton<LocManager>.GetInstance().GetText((LocGame5Key)_cardType) : string.Empty);
        }

        void ShowBetChip(long _chip)
        {
            mBetChip = _chip;
            Show(mBetText, _chip > 0 ? WriteAllCoinData.coinFomat(_chip) : string.Empty);
        }

        public UIGame5SendCardAnimation GetSendCardAnimation()
        {
            return mSendCardAnimation;
        }

        /// <summary>
        /// Lays the layout out for the table; a seat out of the hand shows no chips.
        /// </summary>
        public void SetUp(int _roomCount, bool _isPlaying)
        {
            if (!_isPlaying)
            {
                HideChips();
            }
        }

        public void SetMasterImage(ClientProto.RoomMember _master)
        {
            Show(mNameText, _master.name);
        }

        /// <summary>
        /// A chair of a hand's record: the name, and the cards when the viewer has a seat or it is
        /// the viewer's own chair.
        /// </summary>
        public void SetHeadPicture(hisMemberInfo _info, bool _isSelf, bool _hasSit)
        {
            Show(mNameText, _info.name);
            ShowCards(_isSelf || _hasSit ? _info.cards : null, false);
        }

        public void HeadPictureWait()
        {
            Show(mNameText, string.Empty);
            ShowCards(null, false);
        }

        /// <summary>
        /// The move and the player's total for the round.
        /// </summary>
        public void CardDown(EnBetType _type, long _total, bool _limit)
        {
            Show(mStateText, LMMonoSingleton<LocManager>.GetInstance().GetText(_type));
            ShowBetChip(_total);
        }

        public void ShowFixedCards(int[] _cards, bool _isSort, float _delay, bool _isProcess)
        {
            ShowCards(_cards, _isSort);
        }

        public void ShowBankerHead()
        {
            mBankerHeadObj.SetActive(true);
        }

        public void ShowTurnChip(long _chip, bool _isPlaying, bool _limit)
        {
            ShowBetChip(_isPlaying ? _chip : 0);
        }

        public void Reset()
        {
            HeadPictureWait();
            ShowCardTypeText(0);
            Show(mStateText, string.Empty);
            Show(mMsgText, string.Empty);
            HideChips();
            HidePending();
            ReSetNodes();
            mBankerObj.SetActive(false);
            mBankerHeadObj.SetActive(false);
            mFoldObj.SetActive(false);
            mSendCardAnimation.StopSendCards();
        }

        public void RefreshCardType(float _posX, int _cardType, bool _isShow, bool _isGame)
        {
            mCardTypeText.transform.localPosition = new Vector3(_posX, 0, 0);
            ShowCardTypeText(_isShow ? _cardType : 0);
        }

        public void RefreshCardsID(int[] _cards, bool _isSort)
        {
            ShowCards(_cards, _isSort);
        }

        public void CmppreSortCardType()
        {
            ShowCards(mCards, true);
        }

        public Transform GetTargetChip()
        {
            return mBetText.transform;
        }

        /// <summary>
        /// A copy of the player (the name) moves to the target seat; without a copy it comes back.
        /// </summary>
        public Tween ChangeSeat(bool _isCopyPlayer, Transform _targetTransform, bool _limit)
        {
            if (!_isCopyPlayer)
            {
                mNameText.transform.localPosition = Vector3.zero;
                return null;
            }
            return mNameText.transform.DOMove(_targetTransform.position, SEAT_MOVE_TIME);
        }

        public long GetBetChipNum()
        {
            return mBetChip;
        }

        public void ShowWin()
        {
            mWinText.gameObject.SetActive(true);
        }

        public void HideChips()
        {
            mBetText.gameObject.SetActive(false);
        }

        /// <summary>
        /// The acting player's seconds; the own seat also gets the fold button.
        /// </summary>
        public void ShowPending(bool _isSelf, int _leftTime)
        {
            Show(mPendingText, _leftTime.ToString());
            mDismissButton.SetActive(_isSelf);
        }

        public void HidePending()
        {
            Show(mPendingText, string.Empty);
            mDismissButton.SetActive(false);
        }

        /// <summary>
        /// The move asked of the acting player and the least it takes.
        /// </summary>
        public void SetBetState(int _betState, int _minChip)
        {
            Show(mStateText, LMMonoSingleton<LocManager>.GetInstance().GetText((EnBetType)_betState) + " " + WriteAllCoinData.coinFomat(_minChip));
        }

        public void ShowBankerMove(bool _isShow)
        {
            mBankerObj.SetActive(_isShow);
        }

        public void ShowFold()
        {
            mFoldObj.SetActive(true);
            ShowCards(null, false);
            Show(mStateText, string.Empty);
            mSendCardAnimation.StopSendCards();
        }

        /// <summary>
        /// The round's chips go to the pot.
        /// </summary>
        public void ShowChipMoveMiddle(UIGame5PlayerChip.StartUpState _state, bool _limit)
        {
            ShowBetChip(0);
        }

        public void ShowChipLengthToPot(long _pos, long _ignorePos, long _splitChip)
        {
            ShowBetChip(_splitChip);
        }

        public void ShowCmppreCard(CmpPlayer _player, int[] _cards)
        {
            mSendCardAnimation.StopSendCards();
            ShowCards(_cards, false);
            ShowCardTypeText(_player.cardType);
        }

        /// <summary>
        /// The chips this seat takes from the pot.
        /// </summary>
        public void ShowChipMoveMiddle4Two(PotCmpRes _potCmp)
        {
            mWinText.text = "+" + WriteAllCoinData.coinFomat(_potCmp.win);
        }

        public void CloseDismissButton()
        {
            mDismissButton.SetActive(false);
        }

        public void CloseBetMoney(long _chip, bool _isShow)
        {
            ShowBetChip(_isShow ? _chip : 0);
        }

        /// <summary>
        /// Brings moved parts back and hides the hand's end marks.
        /// </summary>
        public void ReSetNodes()
        {
            mNameText.transform.localPosition = Vector3.zero;
            mWinText.text = string.Empty;
            mWinText.gameObject.SetActive(false);
            mVerifyImage.SetActive(false);
        }

        public void ShowMsg(string _text, float _time)
        {
            Show(mMsgText, _text);
            CancelInvoke("HideMsg");
            if (_time > 0)
            {
                Invoke("HideMsg", _time);
            }
        }

        void HideMsg()
        {
            Show(mMsgText, string.Empty);
        }

        public void SetVerifyImage(bool _isShow)
        {
            mVerifyImage.SetActive(_isShow);
        }

        public void ShowShortWords(int _sendMsgId)
        {
            ShowMsg(LMMonoSingleton<LocManager>.GetInstance().GetText((Game5ShortWord)_sendMsgId), SHORT_WORDS_TIME);
        }
    }
}
