using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
    /// <summary>
    /// Rules page of the game-6 table, closed by its button.
    /// </summary>
    public class UIGame6RulerPage : MonoBehaviour
    {
        [SerializeField]
        Button mCloseButton;

        void Awake()
        {
            mCloseButton.onClick.AddListener(() => UIPageManager.PopPage(gameObject.name));
        }
    }
}
