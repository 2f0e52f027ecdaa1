using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The round's result: the ball and, for a player who bet, the win or loss.
    /// </summary>
    public class UIGame7Resulet : MonoBehaviour
    {
        [SerializeField] private Text mBallText;
        [SerializeField] private Text mWinLoseText;
        [SerializeField] private GameObject mWinGo;
        [SerializeField] private GameObject mLoseGo;
        [SerializeField] private GameObject mWinEffectGo;

        public void SetResult(bool isWin, int ball, long winLose, bool hasBet)
        {
            mBallText.text = ball.ToString();
            mWinLoseText.text = hasBet ? (winLose > 0 ? "+" : string.Empty) + WriteAllCoinData.coinFomat(winLose) : string.Empty;
            mWinGo.SetActive(hasBet && isWin);
            mLoseGo.SetActive(hasBet && !isWin);
        }

        /// <summary>
        /// Shows the panel; showWinEffect adds the effect of a winning bet.
        /// </summary>
        public void Show(bool showWinEffect)
        {
            gameObject.SetActive(true);
            mWinEffectGo.SetActive(showWinEffect);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
