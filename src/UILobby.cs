using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby page: opens the game the player picks in the carousel, and the lobby's pages from
/// its buttons.
/// </summary>
public class UILobby : MonoBehaviour
{
    [SerializeField]
    private Button mStoreButton;
    [SerializeField]
    private Button mHistoryButton;
    [SerializeField]
    private Button mJackpotButton;
    [SerializeField]
    private Button mBonusButton;
    [SerializeField]
    private Button mBankRecordButton;
    [SerializeField]
    private Button mQuickSeatButton;

    private static UILobby instance;

    /// <summary>
    /// The live lobby, or null while none is open.
    /// </summary>
    public static UILobby GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        mStoreButton.onClick.AddListener(OnClickStore);
        mHistoryButton.onClick.AddListener(OnClickHistory);
        mJackpotButton.onClick.AddListener(OnClickJackpot);
        mBonusButton.onClick.AddListener(OnClickBonus);
        mBankRecordButton.onClick.AddListener(OnClickBankRecord);
        mQuickSeatButton.onClick.AddListener(OnClickQuickSeat);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Opens the room list of the game with this id; for a game without one, asks the server for a
    /// room of it, whose reply opens the table.
    /// </summary>
    public void JumpByText(string gameName)
    {
        switch (gameName)
        {
            case "42":
                UIPageManager.LoadPage(UIPageManager.Game42RoomPageName, "Game42").GetComponent<Valravik.UIRoomGaplePage>().ShowPage(gameName, 0);
                break;
            case "17":
                LMMonoSingleton<GameManager>.GetInstance().SetCurFuncType(PelriRel.PBCommonProtoESLive.HelperFunc_Type.enFunc_SlotMachine);
                UIPageManager.OpenPage(UIPageManager.game15RoomPagePath).GetComponent<Game17.UIRoomSlotMachine>().OnEnterWithEtryAnimOver();
                break;
            default:
                LMMonoSingleton<LobbyManager>.GetInstance().SendRoomEnter(gameName, string.Empty, 0);
                break;
        }
    }

    void OnClickStore()
    {
        UIPageManager.OpenPage(UIPageManager.BankPagePath);
    }

    void OnClickHistory()
    {
        UIPageManager.OpenPage(UIPageManager.HistoryPagePath).GetComponent<UIHistoryPage>().OpenHistory();
    }

    void OnClickJackpot()
    {
        UIPageManager.OpenPage(UIPageManager.JackpotPagePath).GetComponent<UIJackpotPage>().ShowJackpotPage();
    }

    void OnClickBonus()
    {
        UIPageManager.OpenPage(UIPageManager.BonusPagePath).GetComponent<UIBonusPage>().OpenBonusPage();
    }

    void OnClickBankRecord()
    {
        UIPageManager.OpenPage(UIPageManager.BankRecordPagePath).GetComponent<UIBankRecordPage>().SetWindowType(UIBankRecordPageWlClick.RecordSource.Lobby);
    }

    void OnClickQuickSeat()
    {
        UIPageManager.OpenPage(UIPageManager.QuickSeatPagePath).GetComponent<UIQuickSeatPage>().OpenQuickSeatPage("4");
    }
}
