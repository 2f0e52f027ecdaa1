/*
 * Fills the statistic page from a StatisticData or, when none is passed, from the table's current
 * ball road. SetData clears the page through Init, then writes the even/odd and big/small counts
 * as "a : b". It then adds one ball item per history entry, coloured by the table.
 */
using RouletteProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// Statistic page: the last balls in their colours and the even/odd and big/small counts.
    /// </summary>
    public class UIGame7DataStatistic : UIGame7DataBase
    {
        [SerializeField] private Transform mBallContent;
        [SerializeField] private GameObject mBallPrefab;
        [SerializeField] private Text mEvenOddText;
        [SerializeField] private Text mBigSmallText;

        public void Init()
        {
            // Destroy is deferred to the end of the frame, so destroying the children while
            // looping over them skips none.
            foreach (Transform ball in mBallContent)
            {
                Destroy(ball.gameObject);
            }
            mEvenOddText.text = string.Empty;
            mBigSmallText.text = string.Empty;
        }

        /// <summary>
        /// Shows the given StatisticData, or with null the table's current ball road.
        /// </summary>
        public void SetData(object data)
        {
            StatisticData statistic = data as StatisticData;
            historyBallLists road = UIGame7Root.Instance.BigballList;
            // With no StatisticData passed, the road's even, big and ball lists are wrapped into
            // one. If the road is also null, the page is left empty.
            if (statistic == null && road != null)
            {
                statistic = new StatisticData() { evenLst = road.evenLists, bigLst = road.bigLists, historys = road.balls };
            }
            Init();
            if (statistic == null)
            {
                return;
            }
            mEvenOddText.text = FormatPair(statistic.evenLst);
            mBigSmallText.text = FormatPair(statistic.bigLst);
            if (statistic.historys == null)
            {
                return;
            }
            foreach (int ball in statistic.historys)
            {
                GameObject item = Instantiate(mBallPrefab, mBallContent);
                item.SetActive(true);
                item.GetComponentInChildren<Text>(true).text = ball.ToString();
                item.GetComponent<Image>().color = UIGame7Root.Instance.GetNumberColor(ball);
            }
        }

        private static string FormatPair(int[] pair)
        {
            // Only a two-element array is shown, e.g. {12, 8} gives "12 : 8". Null or any other
            // length gives an empty text.
            return pair != null && pair.Length == 2 ? pair[0] + " : " + pair[1] : string.Empty;
        }
    }
}
