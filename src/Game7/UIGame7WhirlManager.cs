using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    /// <summary>
    /// Keeps the table's layout, vertical or horizontal, and shows the wheel of the table.
    /// </summary>
    public class UIGame7WhirlManager : MonoBehaviour
    {
        [SerializeField] private UIWhirlScp mWhirlScp;
        [SerializeField] private Image mWheelImage;
        [SerializeField] private Sprite mWheel24;
        [SerializeField] private Sprite mWheel36;
        [SerializeField] private Sprite mWheel50;

        private enSceneStatus mCurStatus = enSceneStatus.VerticalScreen;

        public enSceneStatus GetCurScenceStatus()
        {
            return mCurStatus;
        }

        public void InitWhirl(enTableType tableType, enSceneStatus status)
        {
            mWheelImage.sprite = tableType == enTableType.T24 ? mWheel24 : tableType == enTableType.T36 ? mWheel36 : mWheel50;
            mCurStatus = status;
            ApplyStatus();
        }

        /// <summary>
        /// Turns the table to the given layout; false when it is already in it.
        /// </summary>
        public bool ChangeWhirl(enSceneStatus status)
        {
            if (status == mCurStatus)
            {
                return false;
            }
            mCurStatus = status;
            ApplyStatus();
            return true;
        }

        private void ApplyStatus()
        {
            mWhirlScp.SetOrientation(mCurStatus == enSceneStatus.HorizontalScreen ? UIWhirlScp.Orientation.Horizontal : UIWhirlScp.Orientation.Vertical);
        }
    }
}
