using Game7;
using RouletteProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game12
{
    /// <summary>
    /// One history row opened in full: its round and type, the ball, and a line per stake.
    /// </summary>
    public class UIGame12DataHistroyItem : MonoBehaviour
    {
        [SerializeField] private Text mPeriodeText;
        [SerializeField] private Text mTypeText;
        [SerializeField] private Text mBallText;
        [SerializeField] private Transform mBetContent;
        [SerializeField] private GameObject mBetPrefab;
        [SerializeField] private Button mCloseButton;

        private void Awake()
        {
            mCloseButton.onClick.AddListener(ClearData);
        }

        public void ClearData()
        {
            mPeriodeText.text = string.Empty;
            mTypeText.text = string.Empty;
            mBallText.text = string.Empty;
            ClearBets();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Opens the row with what the history list knows, until its stakes arrive.
        /// </summary>
        public void SetBetInfo(int periode, string betInfo)
        {
            mPeriodeText.text = periode.ToString();
            mTypeText.text = betInfo;
            mBallText.text = string.Empty;
            ClearBets();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The round's stakes, each as bet type, number and amount.
        /// </summary>
        public void SetData(oneBet[] betLists, int ball, string gameId)
        {
            mBallText.text = ball.ToString();
            ClearBets();
            foreach (oneBet bet in betLists)
            {
                GameObject line = Instantiate(mBetPrefab, mBetContent);
                line.SetActive(true);
                Text[] texts = line.GetComponentsInChildren<Text>(true);
                texts[0].text = LMMonoSingleton<LocManager>.GetInstance().GetText((enOneOdds)bet.betType);
                texts[1].text = bet.betStart.ToString();
                texts[2].text = UIGame7Config.GetKg(bet.betCount);
            }
        }

        private void ClearBets()
        {
            foreach (Transform line in mBetContent)
            {
                Destroy(line.gameObject);
            }
        }
    }
}
