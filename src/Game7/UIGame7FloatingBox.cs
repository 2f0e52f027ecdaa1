using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// The odds and limits of a cell, shown beside it while it is pressed.
    /// </summary>
    public class UIGame7FloatingBox : MonoBehaviour
    {
        private const float Offset = 80f;

        [SerializeField] private Text mLimitText;
        [SerializeField] private Text mOddsText;

        /// <summary>
        /// isTop puts the box above the point, otherwise below; odds below 0 are not shown.
        /// </summary>
        public void Show(Vector3 position, long min, long max, float odds, bool isTop)
        {
            transform.position = position + Vector3.up * (isTop ? Offset : -Offset);
            mLimitText.text = UIGame7Config.GetKg(min) + " - " + UIGame7Config.GetKg(max);
            mOddsText.text = odds < 0 ? string.Empty : "1:" + odds;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
