/*
 * Fills a seated member's profile page and closes it: ShowMember writes the name, the chips
 * formatted by WriteAllCoinData and the head sprite parsed from the icon, while the close button,
 * wired in Awake and unwired in OnDestroy, plays the close sound and pops the page by its path.
 */
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game14
{
    /// <summary>
    /// A seated player's profile: head, name and the chips at the table.
    /// </summary>
    public class UIGame14ProfilePage : MonoBehaviour
    {
        [SerializeField] Image mHeadImage;
        [SerializeField] Text mNameText;
        [SerializeField] Text mChipsText;
        [SerializeField] Button mCloseButton;

        void Awake()
        {
            mCloseButton.onClick.AddListener(OnClickClose);
        }

        void OnDestroy()
        {
            mCloseButton.onClick.RemoveListener(OnClickClose);
        }

        /// <summary>
        /// The member must not be null, since its name, jetton and icon are read directly.
        /// </summary>
        public void ShowMember(RoomMember member)
        {
            mNameText.text = member.name;
            mChipsText.text = WriteAllCoinData.coinFomat(member.jetton);
            // An empty or non-numeric icon shows head 0.
            int headId;
            int.TryParse(member.icon, out headId);
            mHeadImage.sprite = UIPageManager.getHeadSprite(headId);
        }

        void OnClickClose()
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
            // The page is removed by its path, UIPageManager.Game14ProfilePagePath.
            UIPageManager.PopPage(UIPageManager.Game14ProfilePagePath);
        }
    }
}
