using UnityEngine;
using UnityEngine.UI;

namespace Game17
{
    /// <summary>
    /// The dragon wheel: shows one of the dragons' pictures and remembers which.
    /// </summary>
    public class ViewForDragons : MonoBehaviour
    {
        [SerializeField] private Image m_DragonImage;
        [SerializeField] private Sprite[] m_DragonSprites;

        private int _nowSelectIndex;

        public void MyStart()
        {
            SetDragonImage(0);
        }

        /// <summary>
        /// An index without a picture is remembered and changes no picture.
        /// </summary>
        public void SetDragonImage(int index)
        {
            _nowSelectIndex = index;
            if (index >= 0 && index < m_DragonSprites.Length)
            {
                m_DragonImage.sprite = m_DragonSprites[index];
            }
        }

        public int GetNowSelectIndex()
        {
            return _nowSelectIndex;
        }
    }
}
