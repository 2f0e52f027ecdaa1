using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// One view of the seven card places (card faces or figures): the cards on the table, the logo
    /// before the first bet, the frame of the last three cards, the key cards of a win and the win
    /// marks.
    /// </summary>
    public class UIGame6Poker : MonoBehaviour
    {
        [SerializeField]
        Image[] mCardImages;
        [SerializeField]
        GameObject mLogo;
        [SerializeField]
        GameObject mLastThreeFrame;
        [SerializeField]
        GameObject mFulWinImg;
        [SerializeField]
        GameObject mWinImg;

        int[] mCards = new int[0];

        public void Init(int[] cards, bool isShowLogo)
        {
            StopCardAnimator();
            ShowLogo(isShowLogo);
            ShowLastThreeCard(false);
            SetHandCard(cards);
        }

        public void ShowLogo(bool isShow)
        {
            mLogo.SetActive(isShow);
        }

        /// <summary>
        /// The cards the server sent, dealt one by one or shown at once.
        /// </summary>
        public void GetPokerFromServer(int[] cards, bool isAni)
        {
            if (isAni)
            {
                StartCoroutine(ShowCardAni2(cards, UIGame6Config.TWEEN_SHOWCARD_TIME * mCardImages.Length, null));
            }
            else
            {
                SetHandCard(cards);
            }
        }

        /// <summary>
        /// Shows the first cards.Length places with their faces and hides the others.
        /// </summary>
        public void SetHandCard(int[] cards)
        {
            mCards = cards ?? new int[0];
            for (int i = 0; i < mCardImages.Length; i++)
            {
                mCardImages[i].gameObject.SetActive(i < mCards.Length);
                mCardImages[i].sprite = i < mCards.Length ? UIGame6Root.GetCardTypeImg(mCards[i]) : null;
            }
        }

        public void ShowPokerAni(int[] cards)
        {
            SetHandCard(cards);
        }

        /// <summary>
        /// Deals the cards that are not on the table yet, one place every waitTime / 7 seconds, then
        /// calls onDone. Cards already shown in the same order stay as they are.
        /// </summary>
        public IEnumerator ShowCardAni2(int[] cards, float waitTime, Action onDone)
        {
            int shown = 0;
            while (shown < mCards.Length && shown < cards.Length && mCards[shown] == cards[shown])
            {
                shown++;
            }
            ShowLogo(false);
            SetHandCard(Take(cards, shown));
            for (int i = shown; i < cards.Length; i++)
            {
                yield return new WaitForSeconds(waitTime / mCardImages.Length);
                SetHandCard(Take(cards, i + 1));
            }
            if (onDone != null)
            {
                onDone();
            }
        }

        static int[] Take(int[] cards, int count)
        {
            int[] result = new int[count];
            Array.Copy(cards, result, count);
            return result;
        }

        /// <summary>
        /// Dims every card that is not one of the key cards of the win.
        /// </summary>
        public IEnumerator SelectWinCard(int[] cards)
        {
            yield return null;
            if (cards == null || cards.Length == 0)
            {
                yield break;
            }
            for (int i = 0; i < mCards.Length && i < mCardImages.Length; i++)
            {
                mCardImages[i].color = Array.IndexOf(cards, mCards[i]) >= 0 ? Color.white : Color.gray;
            }
        }

        public void ShowLastThreeCard(bool isShow)
        {
            mLastThreeFrame.SetActive(isShow);
        }

        public void ShowFulWin()
        {
            mFulWinImg.SetActive(true);
        }

        public void ShowWinImg()
        {
            mWinImg.SetActive(true);
        }

        /// <summary>
        /// Clears what a result left on the cards: the dimming and the win marks.
        /// </summary>
        public void StopCardAnimator()
        {
            for (int i = 0; i < mCardImages.Length; i++)
            {
                mCardImages[i].color = Color.white;
            }
            mFulWinImg.SetActive(false);
            mWinImg.SetActive(false);
        }
    }
}
