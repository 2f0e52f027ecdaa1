using UnityEngine;

namespace PointGame
{
    /// <summary>
    /// A seat's opening chip pile.
    /// </summary>
    public class UIPointPlayerChip : MonoBehaviour
    {
        /// <summary>
        /// Where the pile's chips go.
        /// </summary>
        public enum TargetEnum
        {
        }
    }
}
