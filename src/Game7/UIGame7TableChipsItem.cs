using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The cells of one table, in its horizontal and its vertical layout. A number cell is named
    /// after its printed number, a side cell after its area (see UIGame7Config); each shows the
    /// player's own stake ("Own"), everyone's confirmed total ("All") and a chip.
    /// </summary>
    public class UIGame7TableChipsItem : MonoBehaviour
    {
        [SerializeField] private RectTransform mHorizontalRect;
        [SerializeField] private RectTransform mVerticalRect;
        [SerializeField] private GameObject mCellPrefab;

        /// <summary>
        /// A number cell gives its button number, the cell key plus one; a side cell its key.
        /// </summary>
        public Action<int> onNumberClickEvent;
        public Action<int> onExternClickEvent;

        private readonly Dictionary<int, Transform[]> mCells = new Dictionary<int, Transform[]>();
        /// <summary>
        /// Per key: everyone's confirmed total, own unconfirmed, own confirmed.
        /// </summary>
        private readonly Dictionary<int, long[]> mCounts = new Dictionary<int, long[]>();
        private readonly List<GameObject> mHighLights = new List<GameObject>();
        private UIGame7TableChips mTableChips;

        public void Init(enTableType tableType)
        {
            mTableChips = GetComponentInParent<UIGame7TableChips>();
            if (mCells.Count > 0)
            {
                return;
            }
            for (int key = 0; key < UIGame7Config.GetMaxIndex(tableType); key++)
            {
                AddCell(key, (tableType == enTableType.T50 ? key : key + 1).ToString());
            }
            foreach (int key in UIGame7Config.GetExternKeys(tableType))
            {
                AddCell(key, UIGame7Config.GetExternName(key));
            }
        }

        private void AddCell(int key, string cellName)
        {
            mCells[key] = new Transform[] { MakeCell(mHorizontalRect, key, cellName), MakeCell(mVerticalRect, key, cellName) };
            mCounts[key] = new long[3];
        }

        private Transform MakeCell(RectTransform layout, int key, string cellName)
        {
            GameObject cell = Instantiate(mCellPrefab, layout);
            cell.name = cellName;
            cell.SetActive(true);
            cell.transform.Find("Chip").gameObject.SetActive(false);
            cell.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (key < 60)
                {
                    onNumberClickEvent(key + 1);
                }
                else
                {
                    onExternClickEvent(key);
                }
            });
            return cell.transform;
        }

        public RectTransform GetHorizontalRect()
        {
            return mHorizontalRect;
        }

        public RectTransform GetVerticalRect()
        {
            return mVerticalRect;
        }

        public void SetBetStatus(bool canBet)
        {
            foreach (Transform[] cells in mCells.Values)
            {
                foreach (Transform cell in cells)
                {
                    cell.GetComponent<Button>().interactable = canBet;
                }
            }
        }

        /// <summary>
        /// -1 leaves that amount as it is; a key the table has no cell for is ignored.
        /// </summary>
        public void SetOneBetCount(int key, long allTotal, long ownUnconfirmed, long ownConfirmed, bool isError)
        {
            long[] counts;
            if (!mCounts.TryGetValue(key, out counts))
            {
                return;
            }
            counts[0] = allTotal == -1 ? counts[0] : allTotal;
            counts[1] = ownUnconfirmed == -1 ? counts[1] : ownUnconfirmed;
            counts[2] = ownConfirmed == -1 ? counts[2] : ownConfirmed;
            long own = counts[1] + counts[2];
            foreach (Transform cell in mCells[key])
            {
                Image chip = cell.Find("Chip").GetComponent<Image>();
                chip.sprite = mTableChips.GetChipsImg(counts[1], counts[2], chip, isError);
                chip.gameObject.SetActive(own > 0 || isError);
                cell.Find("Own").GetComponent<Text>().text = own > 0 ? UIGame7Config.GetKg(own) : string.Empty;
                cell.Find("All").GetComponent<Text>().text = counts[0] > 0 ? UIGame7Config.GetKg(counts[0]) : string.Empty;
                cell.GetComponent<Image>().sprite = own > 0 ? mTableChips.GetBlueSprite() : null;
            }
        }

        public void ClearAllBet()
        {
            foreach (int key in mCells.Keys)
            {
                SetOneBetCount(key, 0, 0, 0, false);
            }
        }

        /// <summary>
        /// Puts a copy of the highlight on the key's cells.
        /// </summary>
        public void SetHighLightImage(GameObject highLight, int key, bool show)
        {
            Transform[] cells;
            if (!mCells.TryGetValue(key, out cells))
            {
                return;
            }
            foreach (Transform cell in cells)
            {
                GameObject copy = Instantiate(highLight, cell);
                copy.SetActive(show);
                mHighLights.Add(copy);
            }
        }

        public void RemoveAllHighLight()
        {
            foreach (GameObject highLight in mHighLights)
            {
                Destroy(highLight);
            }
            mHighLights.Clear();
        }

        /// <summary>
        /// Takes the blue background, the mark of the player's own stake, off every cell.
        /// </summary>
        public void RemoveAllBlueImg()
        {
            foreach (Transform[] cells in mCells.Values)
            {
                foreach (Transform cell in cells)
                {
                    cell.GetComponent<Image>().sprite = null;
                }
            }
        }

        /// <summary>
        /// On the tilted horizontal table the chips are turned back to face the player.
        /// </summary>
        public void Set3DSpecialTransform(bool is3D)
        {
            Quaternion rotation = is3D ? Quaternion.Euler(-UIGame7Config.Table3DRotationH.x, 0f, 0f) : Quaternion.identity;
            foreach (Transform[] cells in mCells.Values)
            {
                cells[0].Find("Chip").localRotation = rotation;
            }
        }
    }
}
