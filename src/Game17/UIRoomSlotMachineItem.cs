using ClientProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game17
{
    /// <summary>
    /// A slot game's entry in the slot list, named by its game id: open to a tap while the server
    /// runs the game.
    /// </summary>
    internal class UIRoomSlotMachineItem : MonoBehaviour
    {
        [SerializeField] private Button m_Button;

        private void Awake()
        {
            m_Button.onClick.AddListener(OnClick);
        }

        internal string GetGameId()
        {
            return name;
        }

        internal void SetSlotMachineItemInfo(SoltUnitInfo info)
        {
            m_Button.interactable = true;
        }

        internal void SetSlotMachineItemInactive()
        {
            m_Button.interactable = false;
        }

        private void OnClick()
        {
            UIRoomSlotMachine.GetInstance().OnSlotGameItemInfoClicked(GetGameId());
        }
    }
}
