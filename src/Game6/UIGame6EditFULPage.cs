using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// Page of the FUL setting: steps the card 1..13 (A..K) and sends the chosen one to the
    /// server; the table closes the page when the server answers.
    /// </summary>
    public class UIGame6EditFULPage : MonoBehaviour
    {
        [SerializeField]
        Text mValueText;
        [SerializeField]
        Button mDownButton;
        [SerializeField]
        Button mUpButton;
        [SerializeField]
        Button mOkButton;
        [SerializeField]
        Button mCloseButton;

        int mValue = 1;

        void Awake()
        {
            mDownButton.onClick.AddListener(() => ShowValue(mValue <= 1 ? 13 : mValue - 1));
            mUpButton.onClick.AddListener(() => ShowValue(mValue >= 13 ? 1 : mValue + 1));
            mOkButton.onClick.AddListener(() => UIGame6Root.GetInstance().SetFullVal(mValue));
            mCloseButton.onClick.AddListener(() => UIPageManager.PopPage(gameObject.name));
        }

        public void OpenEidtFULPage(int cur)
        {
            ShowValue(cur);
        }

        void ShowValue(int value)
        {
            mValue = value;
            mValueText.text = value.ToString();
        }
    }
}
