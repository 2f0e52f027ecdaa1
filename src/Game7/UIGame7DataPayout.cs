/*
 * Builds a list of rows, one per bet type, that show either payout ratios or bet limits from a
 * PayoutData. The same rows go into both a landscape and a portrait container. SetData and
 * ApplyData clear the old rows, then call WriteData once per orientation. WriteData picks the bet
 * types whose data qualifies, and CreateItem copies the row prefab and fills its texts. CurType
 * decides how each pair of values is formatted, so it must be set before data is applied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>管理賠率和限額的UI</summary>
    public class UIGame7DataPayout : UIGame7DataBase
    {
        /// <summary>
        /// Placeholders in the localized payout template: this one is replaced by the first value
        /// of the pair.
        /// </summary>
        private readonly string STR_TYPE_LEFT = "{0}";
        /// <summary>
        /// Replaced by the second value of the pair.
        /// </summary>
        private readonly string STR_TYPE_RIGHT = "{1}";

        /// <summary>
        /// Selects the value format in CreateItem; a value outside the enum leaves the value text
        /// empty.
        /// </summary>
        public PayoutOrLimit CurType;

        [SerializeField] private GameObject mContentH; //(橫版)內容物件
        [SerializeField] private GameObject mContentV; //(直版)內容物件

        [SerializeField] private GameObject mItemPrefabH; //(橫版)內建物件預置
        [SerializeField] private GameObject mItemPrefabV; //(直版)內建物件預置

        public enum PayoutOrLimit
        {
            Payout,
            Limit
        }

        void Start()
        {
        }

        /// <summary>
        /// The prefab needs at least two Text components among its children, inactive ones
        /// included. The first gets the bet-type label and the second the formatted pair. For
        /// example, with Payout and param {1, 35}, the template's {0} becomes "1" and {1} becomes
        /// "35".
        /// </summary>
        private void CreateItem(float[] param, GameObject contentObj, GameObject itemObj, string type)
        {
            GameObject item = Instantiate(itemObj, contentObj.transform);
            // Activates the copy so the row shows even if the prefab is stored inactive.
            item.SetActive(true);
            Text[] texts = item.GetComponentsInChildren<Text>(true);
            texts[0].text = type;
            string text = string.Empty;
            switch (CurType)
            {
                case PayoutOrLimit.Payout:
                    text = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_VALUE);
                    text = text.Replace(STR_TYPE_LEFT, param[0] + string.Empty);
                    text = text.Replace(STR_TYPE_RIGHT, param[1] + string.Empty);
                    break;
                case PayoutOrLimit.Limit:
                    // The casts drop fractions before GetKg, so 250.9 is passed as 250.
                    text = UIGame7Config.GetKg((int) param[0]) + " - " + UIGame7Config.GetKg((int) param[1]);
                    break;
                default:
                    break;
            }

            texts[1].text = text;
        }

        void OnDestroy()
        {
            // Releases the references to the containers and prefabs when this object is destroyed.
            mContentH = null;
            mContentV = null;
            mItemPrefabH = null;
            mItemPrefabV = null;
        }

        private void ClearAllChild()
        {
            // Destroy is deferred until the end of the frame, so childCount does not shrink during
            // the loop and every child is visited.
            for (int i = 0; i < mContentH.transform.childCount; i++)
            {
                Destroy(mContentH.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < mContentV.transform.childCount; i++)
            {
                Destroy(mContentV.transform.GetChild(i).gameObject);
            }
        }

        private void OnEnable()
        {
        }

        public void SetData(object param)
        {
            PayoutData pd = (PayoutData) param;
            // Old rows are removed first so repeated calls do not stack duplicates.
            ClearAllChild();
            WriteData(pd, mContentH, mItemPrefabH);
            WriteData(pd, mContentV, mItemPrefabV);
        }

        private void WriteData(PayoutData pd, GameObject obj, GameObject itemObj)
        {
            // A bet type gets a row only when its array is non-null, holds exactly two values and
            // has a non-zero second value; a zero first value is still shown.
            if (pd.straight != null && pd.straight.Length == 2 && pd.straight[1] != 0)
            {
                CreateItem(pd.straight, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE));
            }

            if (pd.redblack != null && pd.redblack.Length == 2 && pd.redblack[1] != 0)
            {
                CreateItem(pd.redblack, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_REDBLACK));
            }

            if (pd.smallbig != null && pd.smallbig.Length == 2 && pd.smallbig[1] != 0)
            {
                CreateItem(pd.smallbig, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_SMALLBIG));
            }

            if (pd.evenodd != null && pd.evenodd.Length == 2 && pd.evenodd[1] != 0)
            {
                CreateItem(pd.evenodd, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_EVENODD));
            }

            if (pd.dozen != null && pd.dozen.Length == 2 && pd.dozen[1] != 0)
            {
                CreateItem(pd.dozen, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_DOZEN));
            }

            if (pd.head != null && pd.head.Length == 2 && pd.head[1] != 0)
            {
                CreateItem(pd.head, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_HEAD));
            }

            if (pd.evenoddbig != null && pd.evenoddbig.Length == 2 && pd.evenoddbig[1] != 0)
            {
                CreateItem(pd.evenoddbig, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_BIGEVENODD));
            }

            if (pd.evenoddsmall != null && pd.evenoddsmall.Length == 2 && pd.evenoddsmall[1] != 0)
            {
                CreateItem(pd.evenoddsmall, obj, itemObj,
                    LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PAYOUT_TYPE_SMALLEVENODD));
            }
        }

        public void ApplyData(object param)
        {
            // Does the same work as SetData: clears the rows, then rebuilds both orientations.
            PayoutData pd = (PayoutData) param;
            ClearAllChild();
            WriteData(pd, mContentH, mItemPrefabH);
            WriteData(pd, mContentV, mItemPrefabV);
        }
    }
}
