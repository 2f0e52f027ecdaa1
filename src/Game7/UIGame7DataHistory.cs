/*
 * Fills the history page's two scrolling lists, one for horizontal and one for vertical layout,
 * with a row per HistoryData record and turns a row click into a detail request. SetData decides
 * by the record's isAdd flag whether the lists are emptied first, then WriteData builds the same
 * row in both lists. Each row's name holds the room id, which HandleWinLoseClick reads back with
 * the row's period and type texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    public class UIGame7DataHistory : UIGame7DataBase
    {
        /// <summary>
        /// Row parents; each must sit two levels below a ScrollRect, which WriteData finds through
        /// parent.parent.
        /// </summary>
        [SerializeField]
        private GameObject mContentH = null;
        [SerializeField]
        private GameObject mContentV = null;
        [SerializeField]
        private GameObject mItemPrefabH = null;
        [SerializeField]
        private GameObject mItemPrefabV = null;

        private readonly string STR_FORMAT_WIN = "{WIN}";
        private readonly string STR_FORMAT_NUM = "{NUM}";

        /// <summary>
        /// Runs each time Show activates the page, so both lists start back at their origin.
        /// </summary>
        private void OnEnable()
        {
            mContentH.transform.localPosition = Vector2.zero;
            mContentV.transform.localPosition = Vector2.zero;
        }

        private void Start()
        {
        }

        /// <summary>
        /// Period comes from text_periode, type from text_type and room id from the name WriteData
        /// set; if either number fails to parse, no request is sent.
        /// </summary>
        private void HandleWinLoseClick(GameObject _clickItem)
        {
            try
            {
                int periode = 0;
                if (int.TryParse(_clickItem.transform.Find("text_periode").GetComponent<Text>().text, out periode))
                {
                    string typeStr = _clickItem.transform.Find("text_type").GetComponent<Text>().text;
                    int roomId = 0;
                    if (int.TryParse(_clickItem.transform.name, out roomId))
                    {
                        UIGame7Root.Instance.SendHistoryDetail(periode, typeStr, roomId);
                    }
                }
            }
            catch (System.Exception _e)
            {
                Debug.LogError("win lose click error " + _e.Message);
            }
        }
      
        public new void ClearData()
        {
            ClearAllChild();
        }
        public void ClearHistory()
        {
            ClearAllChild();
        }
        /// <summary>
        /// With isAdd false one record leaves exactly one row per list; with isAdd true the row is
        /// appended after existing ones.
        /// </summary>
        public void SetData(object _data)
        {
            HistoryData total = (HistoryData)_data;
            if (!total.isAdd)
            {
                ClearAllChild();
            }
            WriteData(mContentH, mItemPrefabH, total);
            WriteData(mContentV, mItemPrefabV, total);
        }
        /// <summary>
        /// Same steps as SetData.
        /// </summary>
        public void SetHistoryData(object _data)
        {
            HistoryData total = (HistoryData)_data;
            if (!total.isAdd)
            {
                ClearAllChild();
            }
            WriteData(mContentH, mItemPrefabH, total);
            WriteData(mContentV, mItemPrefabV, total);
        }
        private void OnDestroy()
        {
            mContentH = null;
            mContentV = null;
            mItemPrefabH = null;
            mItemPrefabV = null;
        }
        /// <summary>
        /// A record with a null or empty periode adds no row. Texts are taken by hierarchy order,
        /// inactive ones included, so the prefab must order them game, period, type, amount,
        /// balance.
        /// </summary>
        private void WriteData(GameObject content, GameObject itemprefab, HistoryData total)
        {
            if (!string.IsNullOrEmpty(total.periode))
            {
                try
                {
                    GameObject item = Instantiate(itemprefab, content.transform);
                    item.SetActive(true);
                    item.GetComponentsInChildren<Text>(true)[0].text = total.game;
                    item.GetComponentsInChildren<Text>(true)[1].text = total.periode;
                    item.GetComponentsInChildren<Text>(true)[2].text = total.type;
                    item.GetComponentsInChildren<Text>(true)[3].text = WriteAllCoinData.coinFomat(total.amount);
                    item.GetComponentsInChildren<Text>(true)[4].text = WriteAllCoinData.coinFomat(total.balance);
                    UIGame7Config.AutoFixTextSize(item.GetComponentsInChildren<Text>(true)[3], 18);
                    UIGame7Config.AutoFixTextSize(item.GetComponentsInChildren<Text>(true)[4], 18);
                    item.name = total.roomId.ToString();
                    // In Unity 1 is the top of the normalized range, so each new row scrolls the
                    // list to its start.
                    content.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

                    // The lambda captures this row, so each button reports its own texts and name.
                    item.GetComponent<Button>().onClick.AddListener(delegate ()
                    {
                        HandleWinLoseClick(item.gameObject);
                    });
                    UIGame7Root.Instance.AddXiahuaxian(item.GetComponentsInChildren<Text>(true)[2]);
                }
                catch (System.Exception _e)
                {
                    Debug.LogError("history write data error" + _e.Message);
                }
            }
        }
        /// <summary>
        /// Destroy is deferred to the end of the frame, so childCount stays fixed during each loop
        /// and index i reaches every child.
        /// </summary>
        private void ClearAllChild()
        {
            for (int i = 0;i < mContentH.transform.childCount; i++)
            {
                Destroy(mContentH.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < mContentV.transform.childCount; i++)
            {
                Destroy(mContentV.transform.GetChild(i).gameObject);
            }
        }

      
    }
}
