using UnityEngine;

namespace Game5
{
    /// <summary>
    /// The cards being dealt to a seat: shown while the deal runs.
    /// </summary>
    public class UIGame5SendCardAnimation : MonoBehaviour
    {
        public void StartSendCards()
        {
            gameObject.SetActive(true);
        }

        public void StopSendCards()
        {
            gameObject.SetActive(false);
        }
    }
}
