/*
 * Keeps one static list of opened UI page objects and uses it as a stack, with the newest page
 * last. It also holds the Resources paths, name tables and helpers that the rest of the client
 * uses to open and close pages. OpenPage cuts a path down to its last part and either reactivates
 * a page of that name already in the list or loads the prefab and passes it to ShowPage. ShowPage
 * instantiates the prefab under the object named "DyUIRoot" and sets its canvases to sort above
 * the current top page. PopPage and ClosePage remove one page by name or path, and the game-page
 * helpers turn a game id, a PageType and an index into a prefab name through the pageNames table
 * before calling them. Many path properties switch on LoginManager flags, and the head-sprite
 * helpers share one lazily loaded sprite atlas.
 */
using ClientProto;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public partial class UIPageManager
{
    /// <summary>
    /// Instantiates a prefab as the new top page: places it under "DyUIRoot", sorts its canvases
    /// above the current top page and pushes it on pageStack. Returns null when the prefab is null.
    /// When no "DyUIRoot" exists, the clone is still returned but is neither parented nor pushed.
    /// The body matches ShowPage step for step.
    /// </summary>
    public static GameObject LoadAndAttachToParent(GameObject preGameObject)
    {
        GameObject gameObject = null;
        if (preGameObject != null)
        {
            gameObject = UnityEngine.Object.Instantiate<GameObject>(preGameObject);
            if (gameObject != null)
            {
                // Both objects are looked up by scene name on every call. The camera found here is
                // assigned to every canvas of the new page.
                GameObject uiCamera = GameObject.Find("Camera");
                GameObject uiRoot = GameObject.Find("DyUIRoot");
                if (uiRoot != null)
                {
                    // Instantiate names the clone after the prefab with a "(Clone)" suffix.
                    // Restoring the plain name lets PopPage, OpenPage and the IsPageInPageStack
                    // checks find the page by its prefab name.
                    gameObject.name = preGameObject.name;
                    // SetParent keeps the world position by default, so the local position and
                    // scale are reset right after to center the page on the root at unit scale.
                    gameObject.transform.SetParent(uiRoot.transform);
                    gameObject.transform.localPosition = Vector3.zero;
                    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Sorting base is 100 when the stack is empty or its top entry is null.
                    // Otherwise it is taken from the first Canvas found under the top page.
                    int baseOrder = 100;
                    if (UIPageManager.pageStack.Count > 0 && UIPageManager.pageStack[UIPageManager.pageStack.Count - 1] != null)
                    {
                        Canvas topCanvas = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1].GetComponentInChildren<Canvas>();
                        if (topCanvas != null)
                        {
                            // Abs turns a negative top order positive before the offset is added.
                            // For example, -5 gives base 5 and new canvases at 7 and 8.
                            baseOrder = Mathf.Abs(topCanvas.sortingOrder);
                        }
                    }
                    // The first two canvases in the returned order get base + 2 and any later ones
                    // base + 3. Example: a top canvas at 102 gives this page 104, 104, 105, and an
                    // empty stack gives 102, 102, 103. Each new page therefore sits two above the
                    // one below it.
                    Canvas[] canvases = gameObject.GetComponentsInChildren<Canvas>();
                    if (canvases != null)
                    {
                        for (int i = 0; i < canvases.Length; i++)
                        {
                            if (canvases[i] != null)
                            {
                                if (i < 2)
                                {
                                    canvases[i].sortingOrder = baseOrder + 2;
                                }
                                else
                                {
                                    canvases[i].sortingOrder = baseOrder + 2 + 1;
                                }
                                canvases[i].worldCamera = uiCamera.GetComponent<Camera>();
                            }
                        }
                    }
                    // The page is pushed only after sorting, so the next page opened reads this
                    // page's canvas order as its base.
                    UIPageManager.pageStack.Add(gameObject);
                    gameObject.SetActive(true);
                }
                else
                {
                    UnityEngine.Debug.LogError("UIRoot not found !!!!");
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Page prefab not found !!!!");
        }
        return gameObject;
    }

    /// <summary>
    /// Path properties like this one choose between a vertical-mode prefab and the default prefab
    /// from LoginManager.IsVerticalMode on every read, so a mode change takes effect on the next
    /// read. Returns the same paths as MailPagePath.
    /// </summary>
    public static string MailPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/MailPageVertical";
            }
            return "Prefabs/UI/MailPage";
        }
    }

    /// <summary>
    /// Returns the same pair of paths as RoomPagePath.
    /// </summary>
    public static string RoomPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/RoomPageVertical";
            }
            return "Prefabs/RoomPage/RoomPage";
        }
    }

    /// <summary>
    /// Same result as Game4ChatPageForVerticalPath; both names lead to one pair of paths.
    /// </summary>
    public static string Game4ChatPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4ChatPageForVertical";
            }
            return "Prefabs/UI/Game4ChatPage";
        }
    }

    /// <summary>
    /// Fixed Resources paths, loaded as they are by OpenPage. The name used for stack matching is
    /// the part after the last '/', here "RegisterPage".
    /// </summary>
    public static string RegisterPagePath = "Prefabs/UI/RegisterPage";

    public static string Game4ConfirmPagePath = "Prefabs/UI/Game4ConfirmPage";

    /// <summary>
    /// Not the same as RoomPagePath's default, which lies under Prefabs/RoomPage rather than
    /// Prefabs/UI.
    /// </summary>
    public static string oldRoomPagePath = "Prefabs/UI/RoomPage";

    public static string InputNamePagePath = "Prefabs/UI/InputNamePage";

    public static string NetTipsPagePath = "Prefabs/UI/NetTipsPage";

    public static string WaitTipsPagePath = "Prefabs/UI/waitTipsPage";

    public static string TutorialPagePath = "Prefabs/UI/TutorialPage";

    public static string BonusPagePath = "Prefabs/UI/BonusPage";

    public static string AnnouncementPagePath = "Prefabs/UI/AnnouncementPage";

    public static string HistoryPagePath = "Prefabs/UI/HistoryPage";

    public static string JackpotPagePath = "Prefabs/UI/JackpotPage";

    public static string Game4JackpotPagePath = "Prefabs/UI/Game4JackpotPage";

    public static string Game4ResultPagePath = "Prefabs/UI/Game4ResultPage";

    public static string Game4TopTipsPagePath = "Prefabs/UI/Game4TopTipsPage";

    public static string WinJackpotPagePath = "Prefabs/UI/WinJackpotPage";

    public static string QuickSeatPagePath = "Prefabs/UI/QuickSeatPage";

    public static string urlAdsPagePath = "Prefabs/UI/urlAdsPage";

    public static string NotificationTopTipsPagePath = "Prefabs/UI/NotificationTopTipsPage";

    /// <summary>
    /// Fixed vertical paths that don't depend on the mode flag, unlike BankRecordPagePath.
    /// </summary>
    public static string BankPagePathForVertical = "Prefabs/Special/BankPageVertical";

    public static string BankRecordPagePathForVertical = "Prefabs/Special/BankRecordPageVertical";

    /// <summary>
    /// Shared page stack: index 0 is the oldest page and the last entry is the top. ShowPage
    /// pushes, while PopPage and ClosePage remove from any position. Entries are matched by
    /// GameObject name, so two pages with one name are told apart only by position.
    /// </summary>
    private static List<GameObject> pageStack = new List<GameObject>();

    private static Dictionary<int, Sprite> headDic = new Dictionary<int, Sprite>();

    public static string Gam5ConfirmPagePath = "Prefabs/Game5/Game5ConfirmPage";

    public static string Game5JackpotPage = "Prefabs/Game5/Game5JackpotPage";

    public static string Game5ProfilePagePath = "Prefabs/Game5/Game5ProfilePage";

    public static string Game5TopTipsPagePath = "Prefabs/Game5/Game5TopTipsPage";

    public static string Game5RulesPage2Path = "Prefabs/Game5/Game5RulesPage2";

    public static string Game5HistoryPagePath = "Prefabs/Game5/Game5HistoryPage";

    public static string Game5WinJackpotPagePath = "Prefabs/Game5/Game5WinJackpotPage";

    /// <summary>
    /// From here many values carry no folder. Given to LoadPage, a bare name like this becomes
    /// "Prefabs/" + game + "/" + name. Given to OpenPage as it is, it is loaded from the Resources
    /// root.
    /// </summary>
    public static string NumberGameRoomPagePath = "NumberGameRoomPage";

    /// <summary>
    /// Head-sprite atlas, loaded on first use and shared by the four head sprite helpers. It is
    /// public, so other code can set or replace it.
    /// </summary>
    public static SpriteAtlas headAtlas = null;

    public static string BandarDaDuRoomPagePath = "BandarDaDuRoomPage";

    public static string BandarSeatPagePath = "BandarSeat";

    public static string BandarBuyPagePath = "BandarBuy";

    public static string BandarRulePagePath = "BandarRules";

    public static string BandarHistoryPath = "BandarHistor";

    public static string BandarStakesPath = "BandarStakes";

    public static string BandarTipPagePath = "BandarTip";

    public static string BandarTipsPagePath = "BandarTipsPage";

    public static string BandarQRoomPagePath = "BandarQRoomPage";

    public static string BandarQSeatPagePath = "BandarQSeat";

    public static string BandarQBuyPagePath = "BandarQBuy";

    public static string BandarQRulePagePath = "BandarQRules";

    public static string BandarQHistoryPath = "BandarQHistor";

    public static string BandarQStakesPath = "BandarQStakes";

    public static string BandarQTipPagePath = "BandarQTip";

    public static string BandarADuQRoomPagePath = "BandarADuQRoomPage";

    public static string BandarADuQSeatPagePath = "BandarADuQSeat";

    public static string BandarADuQBuyPagePath = "BandarADuQBuy";

    public static string BandarADuQRulePagePath = "BandarADuQRules";

    public static string BandarADuQHistoryPath = "BandarADuQHistor";

    public static string BandarADuQStakesPath = "BandarADuQStakes";

    public static string BandarADuQTipPagePath = "BandarADuQTip";

    public static string BandarSaKongRoomPagePath = "BandarSaKongRoomPage";

    public static string BandarSaKongSeatPagePath = "SaKongSeat";

    public static string BandarSaKongBuyPagePath = "SaKongBuy";

    public static string BandarSaKongRulePagePath = "SaKongRules";

    public static string BandarSaKongHistoryPath = "SaKongHistor";

    public static string BandarSaKongStakesPath = "SaKongStakes";

    public static string BandarSaKongTipPagePath = "SaKongTip";

    public static string Game14RoomPagePath = "Big2RoomPage";

    public static string Game14SeatPagePath = "Big2Seat";

    public static string Game14OptionsPagePath = "Game14Options";

    public static string Game14ProfilePagePath = "Game14ProfilePage";

    public static string Game14RulePagePath = "Game14Rule";

    public static string Game14ChatPagePath = "Game14ChatPage";

    public static string Game14HistoryPagePath = "Game14HistoryPage";

    public static string Game14BuyPagePath = "Game14Buy";

    public static string Game14ResultPagePath = "Game14Result";

    /// <summary>
    /// Declared readonly, unlike most path fields, which are public static and can be reassigned at
    /// run time.
    /// </summary>
    internal static readonly string game15RoomPagePath = "Prefabs/Special/UIRoomSlotMachineInLobby";

    internal static readonly string game16RoomPagePath = "UIRoomFiveDragonForVertical";

    internal static readonly string game17RulePagePath = "UIGame17RulePage";

    internal static readonly string game17ChoicePagePath = "UIGame17ChoiceDragonPage";

    internal static readonly string game17GamblePagePath = "UIGame17GamblePage";

    internal static readonly string game17RecordPagePath = "UIGame17RecordPage";

    internal static readonly string game18RoomPagePath = "UIRoomCashCoveForVertical";

    internal static readonly string game18RulePagePath = "UIGame18RulePage";

    internal static readonly string game18RecordPagePath = "UIGame18RecordPage";

    internal static readonly string game19RoomPagePath = "UIRoomSuperDragonForVertical";

    internal static readonly string game19RulePagePath = "UIGame19RulePage";

    internal static readonly string game19RecordPagePath = "UIGame19RecordPage";

    internal static readonly string game20RoomPagePath = "UIRoomSuperDragonDeluxeForVertical";

    internal static readonly string game20RulePagePath = "UIGame20RulePage";

    internal static readonly string game20RecordPagePath = "UIGame20RecordPage";

    internal static readonly string game21RoomPagePath = "UIRoomBirdsPartyForVertical";

    internal static readonly string game21RulePagePath = "UIGame21RulePage";

    internal static readonly string game21RecordPagePath = "UIGame21RecordPage";

    internal static readonly string game25GamblePath = "Game25Page";

    internal static readonly string game25RulePath = "UIGame25Rule";

    internal static readonly string game25RecordPath = "UIGame25RecordPage";

    public static string fiveJokerPagePath = "FiveJokerRoomPage";

    public static string fiveJokerGamblePagePath = "FiveJokerGamble";

    public static string fiveJokerRoomHistroyPagePath = "FivejokerRoomHistroyPage";

    public static string game30RecordPageName = "UIGame30RecordPage";

    public static string game30RulePageName = "UIGame30Rule";

    public static string LotteryPage = "LotteryPage";

    public static string LotteryBetListPagePath = "LotteryBetList";

    public static string LotterySendBetPagePath = "LotterySendBet";

    public static string LotteryGameGuidePagePath = "LotteryGameGuide";

    public static string LotteryNumbarPagePath = "LotteryNumbar";

    public static string LotteryNumbarDataPagePath = "LotteryNumbarData";

    public static string LotteryNumbarDetailsPath = "LotteryNumbarDetails";

    public static string LotteryTransctionPage = "LotteryTransction";

    public static string SettingGame40Page = "SettingGame40Page";

    public static string Game42RoomPageName = "UIRoomGapleForVertical";

    public static string QuickSeatPage = "UIGame42QuickSeat";

    public static string BackPage = "UIGame42BackPage";

    public static string TakeCoinPage = "UIGame42TakeCoinPage";

    public static string ResultPage = "UIGame42ResultPage";

    public static string ProfilePage = "UIGame42ProfilePage";

    public static string ChatPage = "UIGame42ChatPage";

    /// <summary>
    /// Same value as Game14HistoryPagePath, so both open the same prefab.
    /// </summary>
    public static string HistoryPage = "Game14HistoryPage";

    public static string RulePage = "UIGame42RulePage";

    /// <summary>
    /// Lookup table for GetPageName and FindPageName. Each entry pairs a game type id with a name
    /// array indexed by PageType plus an index. For id 1017, RootPage (0) gives "Game17Root",
    /// RulePage (2) gives "UIGame17NewRulePage", and ExtraPage (4) with index 2 gives slot 6,
    /// "UIGame17NewBigWinPage".
    /// </summary>
    private static UIPageManager.PageName[] pageNames = new UIPageManager.PageName[]
    {
        new UIPageManager.PageName()
        {
            typeId = 1017,
            name = new string[]
            {
                "Game17Root",
                "UIRoomFiveDragonNewForVertical",
                "UIGame17NewRulePage",
                "UIGame17NewRecordPage",
                "UIGame17NewChoiceDragonPage",
                "UIGame17NewGamblePage",
                "UIGame17NewBigWinPage"
            }
        }
    };

    /// <summary>
    /// Returns the last entry as it is, even a null one, and null when the stack is empty. Same as
    /// GetCurrentPage.
    /// </summary>
    public static GameObject GetTopPage()
    {
        GameObject result = null;
        if (UIPageManager.pageStack.Count > 0)
        {
            result = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1];
        }
        return result;
    }

    /// <summary>
    /// Same pair of paths as SettingPageForVerticalPath.
    /// </summary>
    public static string SettingPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/SettingPageVertical";
            }
            return "Prefabs/UI/SettingPage";
        }
    }

    public static string SettingPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/SettingPageVertical";
            }
            return "Prefabs/UI/SettingPage";
        }
    }

    public static string TakeCoinPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/TakeCoinPageForVertical";
            }
            return "Prefabs/UI/TakeCoinPage";
        }
    }

    public static string ProfilePageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/ProfilePageVertical";
            }
            return "Prefabs/UI/ProfilePage";
        }
    }

    /// <summary>
    /// Enum-id wrapper over GetPageName that returns the empty string when no entry or slot
    /// matches.
    /// </summary>
    internal static string FindPageName(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        return UIPageManager.GetPageName((int)gameId, pageType, index);
    }

    /// <summary>
    /// Resolves the game's page name and opens it through LoadPage, so the prefab is read from
    /// "Prefabs/" + the enum's ToString text + "/" + name. An unknown game id or slot gives an
    /// empty name, and null is returned without loading anything. A page already in the stack is
    /// reactivated rather than loaded again. Same as CreateGamePage.
    /// </summary>
    internal static GameObject LoadGamePage(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string pageName = UIPageManager.GetPageName((int)gameId, pageType, index);
        if (string.IsNullOrEmpty(pageName))
        {
            return null;
        }
        return UIPageManager.LoadPage(pageName, gameId.ToString());
    }

    /// <summary>
    /// Same steps as LoadAndAttachToParent. OpenPage calls this one after loading a prefab from
    /// Resources.
    /// </summary>
    public static GameObject ShowPage(GameObject preGameObject)
    {
        GameObject gameObject = null;
        if (preGameObject != null)
        {
            gameObject = UnityEngine.Object.Instantiate<GameObject>(preGameObject);
            if (gameObject != null)
            {
                GameObject uiCamera = GameObject.Find("Camera");
                GameObject uiRoot = GameObject.Find("DyUIRoot");
                if (uiRoot != null)
                {
                    gameObject.name = preGameObject.name;
                    gameObject.transform.SetParent(uiRoot.transform);
                    gameObject.transform.localPosition = Vector3.zero;
                    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    int baseOrder = 100;
                    if (UIPageManager.pageStack.Count > 0 && UIPageManager.pageStack[UIPageManager.pageStack.Count - 1] != null)
                    {
                        Canvas topCanvas = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1].GetComponentInChildren<Canvas>();
                        if (topCanvas != null)
                        {
                            baseOrder = Mathf.Abs(topCanvas.sortingOrder);
                        }
                    }
                    Canvas[] canvases = gameObject.GetComponentsInChildren<Canvas>();
                    if (canvases != null)
                    {
                        for (int i = 0; i < canvases.Length; i++)
                        {
                            if (canvases[i] != null)
                            {
                                if (i < 2)
                                {
                                    canvases[i].sortingOrder = baseOrder + 2;
                                }
                                else
                                {
                                    canvases[i].sortingOrder = baseOrder + 2 + 1;
                                }
                                canvases[i].worldCamera = uiCamera.GetComponent<Camera>();
                            }
                        }
                    }
                    UIPageManager.pageStack.Add(gameObject);
                    gameObject.SetActive(true);
                }
                else
                {
                    UnityEngine.Debug.LogError("UIRoot not found !!!!");
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Page prefab not found !!!!");
        }
        return gameObject;
    }

    /// <summary>
    /// New-API logins get a store page. Skin 3 is checked before skin 2, so when both apply,
    /// StorePage3 wins. Other logins get the vertical bank page only when IsBankRequireRule is set,
    /// not by vertical mode.
    /// </summary>
    public static string BankPagePath
    {
        get
        {
            if (LMMonoSingleton<LoginManager>.GetInstance().isNewApi())
            {
                if (LMMonoSingleton<LoginManager>.GetInstance().showSkin3)
                {
                    return "Prefabs/Special/StorePage3";
                }
                if (LMMonoSingleton<LoginManager>.GetInstance().showSkin2())
                {
                    return "Prefabs/Special/StorePage2";
                }
                return "Prefabs/Special/StorePage";
            }
            else
            {
                if (LoginManager.IsBankRequireRule)
                {
                    return "Prefabs/Special/BankPageVertical";
                }
                return "Prefabs/UI/BankPage";
            }
        }
    }

    /// <summary>
    /// Same pair of paths as BankRecordPageForVerticalPath.
    /// </summary>
    public static string BankRecordPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/BankRecordPageVertical";
            }
            return "Prefabs/UI/BankRecordPage";
        }
    }

    public static string Game5BackPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5BackPageForVertical";
            }
            return "Prefabs/Game5/Game5BackPage";
        }
    }

    /// <summary>
    /// Empty string when the stack is empty or its top entry is null. Otherwise returns the top
    /// page's name, which ShowPage set to the prefab name.
    /// </summary>
    public static string GetCurrentPageName()
    {
        string result = string.Empty;
        if (UIPageManager.pageStack.Count > 0 && UIPageManager.pageStack[UIPageManager.pageStack.Count - 1] != null)
        {
            result = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1].name;
        }
        return result;
    }

    /// <summary>
    /// Scans every entry without stopping at the first hit, so if two entries shared a type id the
    /// later one would decide. The slot is (int)pageType + index, and a slot below 0 or past the
    /// array end yields the empty string. For example, id 1017 with RecordPage (3) and index 5
    /// gives slot 8, beyond the seven names, so "" is returned.
    /// </summary>
    internal static string GetPageName(int gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string result = string.Empty;
        for (int i = 0; i < UIPageManager.pageNames.Length; i++)
        {
            if (UIPageManager.pageNames[i].typeId == gameId)
            {
                int slot = (int)pageType + index;
                if (0 <= slot && slot < UIPageManager.pageNames[i].name.Length)
                {
                    result = UIPageManager.pageNames[i].name[slot];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// IsSkin11 is checked before vertical mode, so that skin uses the PointGame room page path
    /// whatever the orientation.
    /// </summary>
    public static string DuominoRoomPagePath
    {
        get
        {
            if (LoginManager.IsSkin11)
            {
                return PointGame.UGUIHelper.S_ROOMPAGE_POINTGAME;
            }
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/DuominoRoomPageVertical";
            }
            return "Prefabs/RoomPage/DuominoRoomPage";
        }
    }

    /// <summary>
    /// The atlas is loaded from Resources on the first call and reused afterwards. If the load
    /// gives no SpriteAtlas, the "as" cast leaves the field null and the next call tries again. The
    /// sprite name is "actor_head_" followed by the id, so id 7 asks for "actor_head_7".
    /// </summary>
    public static Sprite loadHeadSprite(int id)
    {
        if (UIPageManager.headAtlas == null)
        {
            UnityEngine.Object @object = Resources.Load("SpriteAtlas/headAtlas");
            UIPageManager.headAtlas = (@object as SpriteAtlas);
        }
        return UIPageManager.headAtlas.GetSprite("actor_head_" + id);
    }

    public static string RoomPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/RoomPageVertical";
            }
            return "Prefabs/RoomPage/RoomPage";
        }
    }

    /// <summary>
    /// Enum-id overload that casts the id and forwards to the int version.
    /// </summary>
    internal static string GetPageName(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        return UIPageManager.GetPageName((int)gameId, pageType, index);
    }

    public static string Game4ProfilePagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4ProfilePageForVertical";
            }
            return "Prefabs/UI/Game4ProfilePage";
        }
    }

    public static string Game5RulesPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5RulesPageForVertical";
            }
            return "Prefabs/Game5/Game5RulesPage";
        }
    }

    /// <summary>
    /// Exact, case-sensitive match on the page name, unlike PopPage, which also accepts a path.
    /// Pass a bare name such as "BankPage", not a Resources path.
    /// </summary>
    public static bool IsPageInPageStackByName(string name)
    {
        for (int i = 0; i < UIPageManager.pageStack.Count; i++)
        {
            if (UIPageManager.pageStack[i].name.Equals(name))
            {
                return true;
            }
        }
        return false;
    }

    public static string Game4ChatPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4ChatPageForVertical";
            }
            return "Prefabs/UI/Game4ChatPage";
        }
    }

    /// <summary>
    /// Removes the first matching page counting from the bottom of the stack, not necessarily the
    /// top one, and at most one page per call. A full match or a path whose last part is the name
    /// both count, so a resource path such as "Prefabs/UI/NetTipsPage" closes a page named
    /// "NetTipsPage" but not one named "TipsPage". preName must not be null, because EndsWith is
    /// called on it.
    /// </summary>
    public static void PopPage(string preName)
    {
        // Logged at error level on every call, so each pop shows up in error logs.
        UnityEngine.Debug.LogError("Pop:" + preName);
        int pageIndex = -1;
        // Null entries are skipped and stay in the list; only a named match is removed.
        for (int i = 0; i < UIPageManager.pageStack.Count; i++)
        {
            if (UIPageManager.pageStack[i] != null)
            {
                if (UIPageManager.pageStack[i].name.Equals(preName) || preName.EndsWith("/" + UIPageManager.pageStack[i].name))
                {
                    pageIndex = i;
                    break;
                }
            }
        }
        // Destroy takes effect at the end of the frame while RemoveAt is immediate. The page
        // leaves the stack at once, but its object still exists for the rest of this frame.
        if (pageIndex >= 0)
        {
            UnityEngine.Object.Destroy(UIPageManager.pageStack[pageIndex]);
            UIPageManager.pageStack.RemoveAt(pageIndex);
        }
    }

    /// <summary>
    /// Builds a game message with the command as its int value, the game id, the sub-command and
    /// privateData in its body. It serializes the message to JSON with JsonUtility and hands the
    /// string to g_netMessage.SendMessage. Same as sendGameMessage.
    /// </summary>
    public static void sendGameMessageRequest(GameCommand command, string gameId, int subCommand, string privateData)
    {
        CS_CMD_GAME_MESSAGE cs_CMD_GAME_MESSAGE = new CS_CMD_GAME_MESSAGE();
        cs_CMD_GAME_MESSAGE.cmd = (int)command;
        cs_CMD_GAME_MESSAGE.gameid = gameId;
        cs_CMD_GAME_MESSAGE.subcmd = subCommand;
        cs_CMD_GAME_MESSAGE.body = new CS_CMD_GAME_MESSAGE_body();
        cs_CMD_GAME_MESSAGE.body.privatedata = privateData;
        string strData = JsonUtility.ToJson(cs_CMD_GAME_MESSAGE);
        g_netMessage.SendMessage(strData);
    }

    /// <summary>
    /// Empty constructor. Every member in this class is static, so pages are managed without an
    /// instance.
    /// </summary>
    public UIPageManager()
    {
    }

    public static string ProfilePagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/ProfilePageVertical";
            }
            return "Prefabs/UI/ProfilePage";
        }
    }

    /// <summary>
    /// Same exact-name check as IsPageInPageStackByName; a full path never matches here.
    /// </summary>
    public static bool IsPageInPageStack(string preName)
    {
        for (int i = 0; i < UIPageManager.pageStack.Count; i++)
        {
            if (UIPageManager.pageStack[i].name.Equals(preName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as GetTopPage.
    /// </summary>
    public static GameObject GetCurrentPage()
    {
        GameObject result = null;
        if (UIPageManager.pageStack.Count > 0)
        {
            result = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1];
        }
        return result;
    }

    public static string Game4BackPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4BackPageForVertical";
            }
            return "Prefabs/UI/Game4BackPage";
        }
    }

    public static string TipsPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/TipsPageVertical";
            }
            return "Prefabs/UI/TipsPage";
        }
    }

    public static string Game5ChatPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5ChatPageForVertical";
            }
            return "Prefabs/Game5/Game5ChatPage";
        }
    }

    /// <summary>
    /// Chooses by IsBankRequireRule only, not by vertical mode or skin. Same as
    /// BankPagePathForNewApi.
    /// </summary>
    public static string BankPageForVerticalPathForNewApi
    {
        get
        {
            if (LoginManager.IsBankRequireRule)
            {
                return "Prefabs/Special/BankPage_gartaroVertical";
            }
            return "Prefabs/UI/BankPage_gartaro";
        }
    }

    /// <summary>
    /// Builds the name from the pageNames table and opens it via LoadPage. An empty name returns
    /// null, and the folder is the GameId enum's ToString text.
    /// </summary>
    internal static GameObject CreateGamePage(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string pageName = UIPageManager.GetPageName((int)gameId, pageType, index);
        if (string.IsNullOrEmpty(pageName))
        {
            return null;
        }
        return UIPageManager.LoadPage(pageName, gameId.ToString());
    }

    public static string Game5BackPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5BackPageForVertical";
            }
            return "Prefabs/Game5/Game5BackPage";
        }
    }

    /// <summary>
    /// Closes the page found by the same name lookup. An unknown id or slot gives an empty name,
    /// which matches no page whose name is non-empty, so nothing is removed. Same as CloseGamePage.
    /// </summary>
    internal static void PopGamePage(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string preName = UIPageManager.GetPageName((int)gameId, pageType, index);
        UIPageManager.PopPage(preName);
    }

    public static void sendGameMessage(GameCommand command, string gameId, int subCommand, string privateData)
    {
        CS_CMD_GAME_MESSAGE cs_CMD_GAME_MESSAGE = new CS_CMD_GAME_MESSAGE();
        cs_CMD_GAME_MESSAGE.cmd = (int)command;
        cs_CMD_GAME_MESSAGE.gameid = gameId;
        cs_CMD_GAME_MESSAGE.subcmd = subCommand;
        cs_CMD_GAME_MESSAGE.body = new CS_CMD_GAME_MESSAGE_body();
        cs_CMD_GAME_MESSAGE.body.privatedata = privateData;
        string strData = JsonUtility.ToJson(cs_CMD_GAME_MESSAGE);
        g_netMessage.SendMessage(strData);
    }

    /// <summary>
    /// Same atlas caching and sprite lookup as loadHeadSprite.
    /// </summary>
    public static Sprite getHeadSprite(int id)
    {
        if (UIPageManager.headAtlas == null)
        {
            UnityEngine.Object @object = Resources.Load("SpriteAtlas/headAtlas");
            UIPageManager.headAtlas = (@object as SpriteAtlas);
        }
        return UIPageManager.headAtlas.GetSprite("actor_head_" + id);
    }

    public static string SendMailPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/SendMailPageVertical";
            }
            return "Prefabs/UI/SendMailPage";
        }
    }

    public static string TakeCoinPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/TakeCoinPageForVertical";
            }
            return "Prefabs/UI/TakeCoinPage";
        }
    }

    /// <summary>
    /// Same as GetCurrentPageName.
    /// </summary>
    public static string GetTopPageName()
    {
        string result = string.Empty;
        if (UIPageManager.pageStack.Count > 0 && UIPageManager.pageStack[UIPageManager.pageStack.Count - 1] != null)
        {
            result = UIPageManager.pageStack[UIPageManager.pageStack.Count - 1].name;
        }
        return result;
    }

    /// <summary>
    /// Same lookup as GetPageName's int overload, written out again rather than forwarded. Both
    /// return the last matching entry's name for the slot, or the empty string.
    /// </summary>
    internal static string FindPageName(int gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string result = string.Empty;
        for (int i = 0; i < UIPageManager.pageNames.Length; i++)
        {
            if (UIPageManager.pageNames[i].typeId == gameId)
            {
                int slot = (int)pageType + index;
                if (0 <= slot && slot < UIPageManager.pageNames[i].name.Length)
                {
                    result = UIPageManager.pageNames[i].name[slot];
                }
            }
        }
        return result;
    }

    public static string Game5ChatPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5ChatPageForVertical";
            }
            return "Prefabs/Game5/Game5ChatPage";
        }
    }

    /// <summary>
    /// Same as DuominoRoomPagePath, including the skin check that comes before vertical mode.
    /// </summary>
    public static string DuominoRoomPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsSkin11)
            {
                return PointGame.UGUIHelper.S_ROOMPAGE_POINTGAME;
            }
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/DuominoRoomPageVertical";
            }
            return "Prefabs/RoomPage/DuominoRoomPage";
        }
    }

    public static string CheckCardPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/CheckCardPageForVertical";
            }
            return "Prefabs/UI/CheckCardPage";
        }
    }

    public static string BankRecordPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/BankRecordPageVertical";
            }
            return "Prefabs/UI/BankRecordPage";
        }
    }

    public static string Game5RulesPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game5/Vertical/Game5RulesPageForVertical";
            }
            return "Prefabs/Game5/Game5RulesPage";
        }
    }

    public static string CheckCardPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/CheckCardPageForVertical";
            }
            return "Prefabs/UI/CheckCardPage";
        }
    }

    public static string MessageBoxPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/MessageBoxPageVertical";
            }
            return "Prefabs/UI/MessageBoxPage";
        }
    }

    public static string Game4BackPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4BackPageForVertical";
            }
            return "Prefabs/UI/Game4BackPage";
        }
    }

    /// <summary>
    /// Both values are bare names, so they resolve under a game folder through LoadPage rather than
    /// as full Resources paths.
    /// </summary>
    public static string SevenPokerRootPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "SevenPokerRootVertical";
            }
            return "SevenPokerRoomPage";
        }
    }

    public static string SendMailPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/SendMailPageVertical";
            }
            return "Prefabs/UI/SendMailPage";
        }
    }

    /// <summary>
    /// Casts the int id to GameInfo.GameId and goes through CreateGamePage, so the folder name
    /// comes from that enum's ToString text.
    /// </summary>
    internal static GameObject LoadGamePage(int gameId, UIPageManager.PageType pageType, int index = 0)
    {
        return UIPageManager.CreateGamePage((GameInfo.GameId)gameId, pageType, index);
    }

    public static string Game4ProfilePageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Game4/Vertical/Game4ProfilePageForVertical";
            }
            return "Prefabs/UI/Game4ProfilePage";
        }
    }

    /// <summary>
    /// Same as PopGamePage.
    /// </summary>
    internal static void CloseGamePage(GameInfo.GameId gameId, UIPageManager.PageType pageType, int index = 0)
    {
        string preName = UIPageManager.GetPageName((int)gameId, pageType, index);
        UIPageManager.PopPage(preName);
    }

    /// <summary>
    /// Same matching and removal as PopPage: first match from the bottom, full name or path, one
    /// page per call, and deferred Destroy with immediate removal from the list.
    /// </summary>
    public static void ClosePage(string preName)
    {
        // Same error-level "Pop:" log as PopPage, so closes and pops look alike in the log.
        UnityEngine.Debug.LogError("Pop:" + preName);
        int pageIndex = -1;
        for (int i = 0; i < UIPageManager.pageStack.Count; i++)
        {
            if (UIPageManager.pageStack[i] != null)
            {
                if (UIPageManager.pageStack[i].name.Equals(preName) || preName.EndsWith("/" + UIPageManager.pageStack[i].name))
                {
                    pageIndex = i;
                    break;
                }
            }
        }
        if (pageIndex >= 0)
        {
            UnityEngine.Object.Destroy(UIPageManager.pageStack[pageIndex]);
            UIPageManager.pageStack.RemoveAt(pageIndex);
        }
    }

    public static string TipsPageForVerticalPath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/TipsPageVertical";
            }
            return "Prefabs/UI/TipsPage";
        }
    }

    /// <summary>
    /// Loads the atlas as the other head helpers do, then asks for "actor_head_0" up to
    /// "actor_head_" + (spriteCount - 1) and keeps the sprites found. Ids at or above spriteCount
    /// are never asked for: with spriteCount 3 and heads 0, 1 and 5, the result holds two sprites.
    /// The second loop copies the list into an array of exact size.
    /// </summary>
    public static Sprite[] loadAllHeadSprites()
    {
        if (UIPageManager.headAtlas == null)
        {
            UIPageManager.headAtlas = (Resources.Load("SpriteAtlas/headAtlas") as SpriteAtlas);
        }
        List<Sprite> list = new List<Sprite>();
        Sprite sprite = null;
        for (int i = 0; i < UIPageManager.headAtlas.spriteCount; i++)
        {
            sprite = UIPageManager.headAtlas.GetSprite("actor_head_" + i);
            if (sprite != null)
            {
                list.Add(sprite);
            }
        }
        Sprite[] array = new Sprite[list.Count];
        for (int j = 0; j < list.Count; j++)
        {
            array[j] = list[j];
        }
        return array;
    }

    /// <summary>
    /// Same as SevenPokerRootPageForVerticalPath.
    /// </summary>
    public static string SevenPokerRootPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "SevenPokerRootVertical";
            }
            return "SevenPokerRoomPage";
        }
    }

    public static string MailPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/MailPageVertical";
            }
            return "Prefabs/UI/MailPage";
        }
    }

    /// <summary>
    /// Int-id overload that casts the id and forwards to the enum overload.
    /// </summary>
    internal static GameObject CreateGamePage(int gameId, UIPageManager.PageType pageType, int index = 0)
    {
        return UIPageManager.CreateGamePage((GameInfo.GameId)gameId, pageType, index);
    }

    /// <summary>
    /// Same choice as BankPagePath.
    /// </summary>
    public static string BankPageForVerticalPath
    {
        get
        {
            if (LMMonoSingleton<LoginManager>.GetInstance().isNewApi())
            {
                if (LMMonoSingleton<LoginManager>.GetInstance().showSkin3)
                {
                    return "Prefabs/Special/StorePage3";
                }
                if (LMMonoSingleton<LoginManager>.GetInstance().showSkin2())
                {
                    return "Prefabs/Special/StorePage2";
                }
                return "Prefabs/Special/StorePage";
            }
            else
            {
                if (LoginManager.IsBankRequireRule)
                {
                    return "Prefabs/Special/BankPageVertical";
                }
                return "Prefabs/UI/BankPage";
            }
        }
    }

    /// <summary>
    /// Same as loadAllHeadSprites.
    /// </summary>
    public static Sprite[] getAllHeadSprites()
    {
        if (UIPageManager.headAtlas == null)
        {
            UIPageManager.headAtlas = (Resources.Load("SpriteAtlas/headAtlas") as SpriteAtlas);
        }
        List<Sprite> list = new List<Sprite>();
        Sprite sprite = null;
        for (int i = 0; i < UIPageManager.headAtlas.spriteCount; i++)
        {
            sprite = UIPageManager.headAtlas.GetSprite("actor_head_" + i);
            if (sprite != null)
            {
                list.Add(sprite);
            }
        }
        Sprite[] array = new Sprite[list.Count];
        for (int j = 0; j < list.Count; j++)
        {
            array[j] = list[j];
        }
        return array;
    }

    public static string MessageBoxPagePath
    {
        get
        {
            if (LoginManager.IsVerticalMode)
            {
                return "Prefabs/Special/MessageBoxPageVertical";
            }
            return "Prefabs/UI/MessageBoxPage";
        }
    }

    /// <summary>
    /// Same as BankPageForVerticalPathForNewApi.
    /// </summary>
    public static string BankPagePathForNewApi
    {
        get
        {
            if (LoginManager.IsBankRequireRule)
            {
                return "Prefabs/Special/BankPage_gartaroVertical";
            }
            return "Prefabs/UI/BankPage_gartaro";
        }
    }

    /// <summary>
    /// Paths for the login, lobby and domain pages, opened through OpenPage like the other full
    /// paths.
    /// </summary>
    public static string LoginPagePath = "Prefabs/UI/LoginPage";

    public static string LobbyPagePath = "Prefabs/UI/LobbyPage";

    public static string DomainNamePagePath = "Prefabs/UI/DomainNamePage";

    /// <summary>
    /// Shows the page at a Resources path. A page already in the stack is shown again and told
    /// so through "OnReappearance" instead of being loaded a second time.
    /// </summary>
    public static GameObject OpenPage(string path)
    {
        // The page name is the text after the last '/'. For example, "Prefabs/UI/BankPage" gives
        // "BankPage". A path without '/' gives index -1 + 1 = 0, so the whole string is the name.
        string pageName = path.Substring(path.LastIndexOf('/') + 1);
        for (int i = 0; i < UIPageManager.pageStack.Count; i++)
        {
            // The first match from the bottom wins. The found page is not moved to the top of the
            // list, so its position and canvas orders stay as they were.
            if (UIPageManager.pageStack[i] != null && UIPageManager.pageStack[i].name.Equals(pageName))
            {
                GameObject page = UIPageManager.pageStack[i];
                page.SetActive(true);
                // DontRequireReceiver lets a page without an OnReappearance method be reactivated
                // without an error.
                page.SendMessage("OnReappearance", SendMessageOptions.DontRequireReceiver);
                return page;
            }
        }
        // Resources.Load gives null for a missing path, and ShowPage then logs the error and
        // returns null.
        return UIPageManager.ShowPage(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// True when a page named after the path's last part is in the stack, using the same name rule
    /// as OpenPage.
    /// </summary>
    public static bool IsPageOpen(string path)
    {
        return UIPageManager.IsPageInPageStackByName(path.Substring(path.LastIndexOf('/') + 1));
    }

    /// <summary>
    /// A game's page lives under that game's folder.
    /// </summary>
    public static GameObject LoadPage(string pageName, string gameName)
    {
        // Example: gameName "Game5" and pageName "Game5ProfilePage" open
        // "Prefabs/Game5/Game5ProfilePage". In the stack the page is then matched as
        // "Game5ProfilePage".
        return UIPageManager.OpenPage("Prefabs/" + gameName + "/" + pageName);
    }

    /// <summary>
    /// One row of the pageNames table.
    /// </summary>
    private class PageName
    {
        /// <summary>
        /// Compared with the int game id passed to GetPageName and FindPageName.
        /// </summary>
        internal int typeId;

        /// <summary>
        /// Prefab names indexed by (int)PageType + index.
        /// </summary>
        internal string[] name;
    }

    /// <summary>
    /// Values 0 to 4 are starting slots in a PageName's name array. ExtraPage plus an index reaches
    /// the slots after RecordPage.
    /// </summary>
    internal enum PageType
    {
        RootPage,
        RoomPage,
        RulePage,
        RecordPage,
        ExtraPage
    }
}
