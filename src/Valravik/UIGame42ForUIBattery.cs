/*
 * Shows the device battery level as the fill of a horizontal and a vertical image. Update polls on
 * every frame, but SystemInfo.batteryLevel is read only when the refresh time has passed, after
 * which the next read is scheduled 60 seconds later. Enabling the object resets the timer, so a
 * fresh reading follows shortly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valravik
{
    /// <summary>
    /// 电量UI类
    /// </summary>
    public class UIGame42ForUIBattery : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgPowerH;
        [SerializeField]
        private Image m_ImgPowerV;

        /// <summary>
        /// 下一次刷新电池电量时间
        /// </summary>
        private float _nextRefreshTime = -1;

        /// <summary>
        /// 切换前后台后刷新电池电量
        /// </summary>
        private void OnBatterInfo()
        {
            // Setting the time to now lets the strict check in RefreshBatteryLevel pass once
            // Time.time advances.
            _nextRefreshTime = Time.time;
        }

        /// <summary>
        /// 唤醒游戏对象
        /// </summary>
        private void OnEnable()
        {
            _nextRefreshTime = Time.time;
        }


        /// <summary>
        /// 每帧更新数据
        /// </summary>
        private void Update()
        {
            RefreshBatteryLevel();
        }

        /// <summary>
        /// 刷新电池电量
        /// </summary>
        private void RefreshBatteryLevel()
        {
            if (_nextRefreshTime < Time.time)
            {
                // The level runs from 0 to 1 and maps straight to fillAmount, so 0.45 fills 45% of
                // the image.
                var batteryLevel = SystemInfo.batteryLevel;
                if (m_ImgPowerH != null)
                {
                    m_ImgPowerH.fillAmount = batteryLevel;
                }

                if (m_ImgPowerV != null)
                {
                    m_ImgPowerV.fillAmount = batteryLevel;
                }

                // Readings are taken at most once a minute.
                _nextRefreshTime = Time.time + 60;
            }
        }
    }
}
