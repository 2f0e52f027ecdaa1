using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// The pips a player is known to lack, from the ends the player passed on: one image each.
    /// </summary>
    internal class UIGame42PlayerLack : MonoBehaviour
    {
        [SerializeField]
        private Image[] m_LackImgAry;

        /// <summary>
        /// Shows the pips given (null shows none); images past their number are hidden.
        /// </summary>
        internal void SetLackDice(int[] lackIndex)
        {
            for (int i = 0; i < m_LackImgAry.Length; i++)
            {
                bool show = lackIndex != null && i < lackIndex.Length;
                m_LackImgAry[i].gameObject.SetActive(show);
                if (show)
                {
                    m_LackImgAry[i].sprite = UIGame42ResHelper.Instance.GetPointLackSpriteByPos(lackIndex[i]);
                }
            }
        }
    }
}
