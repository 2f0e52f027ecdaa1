using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
    /// <summary>
    /// The cards dealt to a seat, each shown by its number once turned face up, else by its back.
    /// </summary>
    public class UIPointSendCardAnimation : MonoBehaviour
    {
        public const string CARD_BACK = "#";

        [SerializeField] Text mCardsText;

        int[] mCards = new int[0];
        int mFaceUpCount;

        /// <summary>
        /// Deals the cards, the first faceUpCount of them face up.
        /// </summary>
        public void SendCards(int[] cards, int faceUpCount)
        {
            mCards = cards ?? new int[0];
            mFaceUpCount = faceUpCount;
            gameObject.SetActive(true);
            Show();
        }

        /// <summary>
        /// Takes the dealt cards back.
        /// </summary>
        public void LoseCard()
        {
            mCards = new int[0];
            mFaceUpCount = 0;
            Show();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns every card face up.
        /// </summary>
        public void ChangeCardBacksCover()
        {
            mFaceUpCount = mCards.Length;
            Show();
        }

        void Show()
        {
            string[] faces = new string[mCards.Length];
            for (int i = 0; i < mCards.Length; i++)
            {
                faces[i] = i < mFaceUpCount ? mCards[i].ToString() : CARD_BACK;
            }
            mCardsText.text = string.Join(" ", faces);
        }
    }
}
