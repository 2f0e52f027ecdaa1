using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    /// <summary>
    /// Where chips come from on a seat's opening pile.
    /// </summary>
    public enum EnStartUpChipState
    {
        FOLD,
    }

    /// <summary>
    /// A seat's opening pile: chips put down beside the seat while its panels are hidden, and chips
    /// carried away when the player leaves.
    /// </summary>
    public class UIGame5PlayerChip : MonoBehaviour
    {
        /// <summary>
        /// Where the chips go.
        /// </summary>
        public enum StartUpState
        {
            Bet,
        }

        [SerializeField] Text mChipText;
        /// <summary>
        /// The pile's place beside the seat on the 5- and the 7-seat table.
        /// </summary>
        [SerializeField] Vector3 mFivePosition;
        [SerializeField] Vector3 mSevenPosition;

        long mChip;

        public void InitLocalPosition(int _roomCount)
        {
            transform.localPosition = _roomCount == 5 ? mFivePosition : mSevenPosition;
        }

        public void AddChip(EnStartUpChipState _state, long _chip, bool _isFly)
        {
            mChip += _chip;
            mChipText.text = WriteAllCoinData.coinFomat(mChip);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The pile goes to the middle of the table.
        /// </summary>
        public void MoveChipsMiddle(bool _isFly, long _chip, StartUpState _state, bool _limit)
        {
            Init(false);
        }

        public void Init(bool _isShow)
        {
            mChip = 0;
            mChipText.text = string.Empty;
            gameObject.SetActive(_isShow);
        }

        public void ResetStartUpChips()
        {
            Init(false);
        }
    }
}
