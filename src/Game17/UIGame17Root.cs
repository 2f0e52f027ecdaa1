using UnityEngine;
using UnityEngine.UI;

namespace Game17
{
    /// <summary>
    /// The slot game's table: the rolling tip of the latest big win.
    /// </summary>
    public class UIGame17Root : MonoBehaviour
    {
        [SerializeField]
        private Text m_RollTipText;

        private static UIGame17Root _instance;

        public static UIGame17Root Instance()
        {
            return _instance;
        }

        void Awake()
        {
            _instance = this;
        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public void SetGameRollTip(string tip)
        {
            m_RollTipText.text = tip;
        }
    }
}
