/*
 * Shows a game's lobby room list in two layouts at once, horizontal and vertical, each with a
 * small pool of item views that are reused as the user scrolls. ShowPage binds the controls,
 * registers for room-list and message events and queries the server, and Update queries again
 * every MAX_QUERY_ROOMLIST_TIME seconds. Each room-list response replaces the full list and the
 * displayed list. The search field filters the displayed list and the sort buttons reorder it.
 * BuildRoomList then sizes both scroll contents, and the two scroll handlers give rooms to pooled
 * items, two per column or row. OnDisable removes the event registrations and button bindings that
 * ShowPage made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GAPLEProto;
using ClientProto;
using Game17;

namespace Valravik
{
	internal class UIRoomGaplePage : MonoBehaviour
	{
		#region - Unity inspecotr setting -

        [Header("Horizontal")]
		[Space(10)]
        [SerializeField]
        private Text m_PlayerChipsText = null;
        [SerializeField]
        private Button m_BankButton = null;
        [SerializeField]
        private Button m_TranButton = null;
        [SerializeField]
        private Button m_HomeButton = null;
        [SerializeField]
        private Button m_SortTableButton = null;
        [SerializeField]
        private Button m_SortNameButton = null;
        [SerializeField]
        private Button m_SortStackesButton = null;
        [SerializeField]
        private Button m_RefreshButton = null;
        [SerializeField]
        private Button m_QuickSeatButton = null;
        [SerializeField]
        private Button[] m_RoomTypeButtonAry = null;
        [SerializeField]
        private InputField m_TableIdSearchInputField = null;
        [SerializeField]
        private ScrollRect m_ScrollRect = null;

        [SerializeField] 
		protected UIRoomGaplePageItem[] m_DataItems = null;

        [Header("Vertical")]
        [Space(10)]
        [SerializeField]
        private Text m_PlayerChipsTextV = null;
        [SerializeField]
        private Button m_BankButtonV = null;
        [SerializeField]
        private Button m_TranButtonV = null;
        [SerializeField]
        private Button m_HomeButtonV = null;
        [SerializeField]
        private Button m_SortTableButtonV = null;
        [SerializeField]
        private Button m_SortNameButtonV = null;
        [SerializeField]
        private Button m_SortStackesButtonV = null;
        [SerializeField]
        private Button m_RefreshButtonV = null;
        [SerializeField]
        private Button m_QuickSeatButtonV = null;
        [SerializeField]
        private Button[] m_RoomTypeButtonAryV = null;
        [SerializeField]
        private InputField m_TableIdSearchInputFieldV = null;
        [SerializeField]
        private ScrollRect m_ScrollRectV = null;

        [SerializeField] 
		protected UIRoomGaplePageItem[] m_DataItemsV = null;
        
        [SerializeField]
        private UIWhirlScp m_UIWhirlScp = null;

        [SerializeField]
        protected Vector2 _scrollStartTopPstH = new Vector2(0f, 0f);
        [SerializeField]
        protected Vector2 _scrollStartBotPstH = new Vector2(0f, 0f);
        [SerializeField]
        protected Vector2 _scrollStartTopPstV = new Vector2(0f, 0f);
        [SerializeField]
        protected Vector2 _scrollStartBotPstV = new Vector2(0f, 0f);

        [SerializeField]
        protected Color m_TabBtnTextOnColor = Color.white;

        [SerializeField]
        protected Color m_TabBtnTextOffColor = new Color(0x1A / 255f, 0x61 / 255f, 0x17 / 255f);

        #endregion

        /// <summary>
        /// Rooms per column in the horizontal layout and per row in the vertical one; the column
        /// count, the data offsets and the top/bottom placement all divide or take the remainder by
        /// this value.
        /// </summary>
        private const int _iConjunctionStack = 2;
        /// <summary>
        /// Fixed height of the horizontal scroll content; its width grows with the column count.
        /// </summary>
        private const float _iShowHeight = 460f;
        /// <summary>
        /// Fixed width of the vertical scroll content; its height grows with the row count.
        /// </summary>
        private const float _iShowWidth = 633f;
        /// <summary>
        /// Seconds between the room list's refreshes while the page is shown.
        /// </summary>
        private const float MAX_QUERY_ROOMLIST_TIME = 10f;

        private int _iCurIndex = -1;
        private int _iCurIndexV = -1;
        /// <summary>
        /// Number of columns (or rows) needed for the displayed rooms, rounded up, as computed in
        /// BuildRoomList.
        /// </summary>
        private int _iTotalIndex = -1;
        /// <summary>
        /// Sort order that was requested. SortRoomList applies it only when it differs from
        /// _curSortStatus, so resetting _curSortStatus to None forces a new sort.
        /// </summary>
        private SortStatus _willSortStatus = SortStatus.TableUp;
        /// <summary>
        /// Rooms actually laid out: the full list, or a prefix-filtered subset of it, in the
        /// current sort order.
        /// </summary>
        protected List<oneRoom> _roomInfoShowLst = null;
        /// <summary>
        /// Every room from the last server response, kept unfiltered so the search filter can be
        /// cleared without a new query.
        /// </summary>
        protected List<oneRoom> _roomInfobothLst = null;
        /// <summary>
        /// Pool of horizontal item views. The scroll handler rotates this list so that its order
        /// follows the visible columns.
        /// </summary>
        protected List<UIRoomGaplePageItem> _roomInfoItemLst = null;
        protected List<UIRoomGaplePageItem> _roomInfoItemLstV = null;

        /// <summary>
        /// Room type sent to the server. Tab button i stands for room type i + 2, so the default 2
        /// matches the first tab.
        /// </summary>
        protected int _iRoomTypeIndex = 2;
        private float _enterTime = -1f;
        private float _nextQueryRoomList = -1f;
        private string _gameIdStr = string.Empty;
        private SortStatus _curSortStatus = SortStatus.None;
        private Button[] _roomTypeButtons = null;
        private Button[] _roomTypeButtonsV = null;

        /// <summary>
        /// Each column has an ascending and a descending order. None makes the comparer return 0
        /// for every pair.
        /// </summary>
        internal enum SortStatus
        {
            None = 0,
            TableUp,
            TableDown,
            PlayerUp,
            PlayerDown,
            StackesUp,
            StackesDown,
        }

		#region - Main function -

        protected virtual void OpenBankPage()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            GapleAPIUtil.OpenBankPage(false);
        }

        /// <summary>
        /// A room is entered through the take-in page, within the room's take-in range.
        /// </summary>
        protected virtual void OnEnterRoom(int iRoomID)
        {
            // Looks the room up in the full list and not the filtered one, so a room can be found
            // whatever the search text is.
            oneRoom room = _roomInfobothLst.Find(delegate(oneRoom item) { return item.roomId == iRoomID; });
            // The take-in page is given the account's coin and the room's minGold and maxGold as
            // its bounds.
            UIGame42TakeCoinPage.Show(LoginManager.GetInstance().GetAccountBaseInfo().coin, room.minGold, room.maxGold, _gameIdStr, iRoomID.ToString(), UIGame42TakeCoinPage.OPENTYPE_ENTER_ROOM);
        }

        private void SortRoomListByStatus(SortStatus sortStatus)
        {
            // Sorts the displayed list in place. Each Down case swaps the operands of the Up case;
            // for example, ids 3, 1, 2 give 1, 2, 3 under TableUp and 3, 2, 1 under TableDown.
            _roomInfoShowLst.Sort(delegate(oneRoom a, oneRoom b)
            {
                int val = 0;

                switch (sortStatus)
                {
                    case SortStatus.None:
                        break;
                    case SortStatus.TableUp:
                        val = a.roomId.CompareTo(b.roomId);
                        break;
                    case SortStatus.TableDown:
                        val = b.roomId.CompareTo(a.roomId);
                        break;
                    case SortStatus.PlayerUp:
                        val = a.playerCount.CompareTo(b.playerCount);
                        break;
                    case SortStatus.PlayerDown:
                        val = b.playerCount.CompareTo(a.playerCount);
                        break;
                    case SortStatus.StackesUp:
                        val = a.blind.CompareTo(b.blind);
                        break;
                    case SortStatus.StackesDown:
                        val = b.blind.CompareTo(a.blind);
                        break;
                    default:
                        break;
                }

                return val;
            });
        }

        private void SortRoomList()
        {
            // Skips the sort when the requested order has already been applied. Any change to the
            // list content sets _curSortStatus to None so that this check passes again.
            if (_curSortStatus != _willSortStatus)
            {
                _curSortStatus = _willSortStatus;
                SortRoomListByStatus(_curSortStatus);
            }
        }

        /// <summary>
        /// Replaces both room lists with the given array, or empties them when it is null, and
        /// rebuilds the layout. The first call also creates the item pools and hooks each item's
        /// enter click to OnEnterRoom, so it has to run before BuildRoomList reads
        /// _roomInfoItemLst[0].
        /// </summary>
        private void InitRoomInfo(oneRoom[] roomAry)
        {
            if (_roomInfoShowLst == null)
            {
                _roomInfoShowLst = new List<oneRoom>();
            }
            if (_roomInfobothLst == null)
            {
                _roomInfobothLst = new List<oneRoom>();
            }
            if (_roomInfoItemLst == null)
            {
                _roomInfoItemLst = new List<UIRoomGaplePageItem>();
                // m_DataItems is used without a null check, so the horizontal items must be
                // assigned in the inspector.
                for (int i = 0; i < m_DataItems.Length; i++)
                {
                    _roomInfoItemLst.Add(m_DataItems[i]);
                    m_DataItems[i].onRoomEnterClick = OnEnterRoom;
                }
            }
            if (_roomInfoItemLstV == null)
            {
                _roomInfoItemLstV = new List<UIRoomGaplePageItem>();
                if (m_DataItemsV != null)
                {
                    for (int i = 0; i < m_DataItemsV.Length; i++)
                    {
                        _roomInfoItemLstV.Add(m_DataItemsV[i]);
                        m_DataItemsV[i].onRoomEnterClick = OnEnterRoom;
                    }
                }
            }

            _roomInfoShowLst.Clear();
            _roomInfobothLst.Clear();
            // Both lists get the same rooms. The displayed list can then be narrowed or reordered
            // while the full list keeps every room.
            if (roomAry != null)
            {
                _roomInfobothLst.AddRange(roomAry);
                _roomInfoShowLst.AddRange(roomAry);
            }

            // The new content is unsorted, so the requested order is marked as not yet applied.
            _curSortStatus = SortStatus.None;
            BuildRoomList();
        }

        /// <summary>
        /// Filters the displayed rooms by whether their decimal id starts with the text. For
        /// example, "12" matches rooms 12, 120 and 1234 but not 312.
        /// </summary>
        protected virtual void OnSearchRoomIdChanged(string strID)
        {
            if (string.IsNullOrEmpty(strID))
            {
                // When the text is empty and the counts already match, nothing was filtered out,
                // so there is no rebuild.
                if (_roomInfoShowLst.Count == _roomInfobothLst.Count) { return; }

                _roomInfoShowLst.Clear();
                _roomInfobothLst.ForEach(delegate(oneRoom obj)
                {
                    _roomInfoShowLst.Add(obj);
                });

            }
            else
            {
                // FindAll returns a new list in the order of the full list, which is why the sort
                // is marked as unapplied below.
                _roomInfoShowLst =
                    _roomInfobothLst.FindAll(delegate(oneRoom item)
                    {
                        return item.roomId.ToString().StartsWith(strID);
                    });
            }

            _curSortStatus = SortStatus.None;
            BuildRoomList();
        }

        /// <summary>
        /// Opens the page for a game and a tab index. BindButton adds listeners each time it runs,
        /// and only OnDisable removes them, so each call should follow an enable of the page.
        /// </summary>
        public void ShowPage(string strGameId, int iRoomType)
		{
			_gameIdStr = strGameId;
			_enterTime = Time.time;
			
			BindButton();
			
			// Creates the item pools and empties both lists before anything else can call
			// BuildRoomList.
			InitRoomInfo(null);
			_curSortStatus = SortStatus.None;
			_willSortStatus = SortStatus.None;
			
			// The tab index is shifted by 2 to get the server room type. For example, tab 1 sends
			// type 3.
			_iRoomTypeIndex = iRoomType + 2;
			
			ResetRoomList();
			
			// Also sets the requested order to TableUp and clears the view again, which replaces
			// the None set just above.
			ResetSortButtonImage();
			
			// Handlers are registered before the first query is sent, so a fast response is not
			// missed.
			GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_SUBS_QUERY_ROOMLIST, OnRespSubQueryRoomList);
            GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_LOBBY_WORD_GAME, OnRespPublicMessage);
			
			RefreshRoomList();
            
            // Starts the periodic refresh. Update treats -1 as not started.
            _nextQueryRoomList = Time.time + MAX_QUERY_ROOMLIST_TIME;
			
            m_PlayerChipsText.text = WriteAllCoinData.coinFomat(LoginManager.GetInstance().GetAccountBaseInfo().coin);
            if (m_PlayerChipsTextV != null)
            {
                m_PlayerChipsTextV.text = WriteAllCoinData.coinFomat(LoginManager.GetInstance().GetAccountBaseInfo().coin);
            }
            
            // Asks the lobby for the game's message. OnRespPublicMessage, registered above,
            // handles EVENT_LOBBY_WORD_GAME.
            SendGetWillShowMessage();
		}

        /// <summary>
        /// Removes what BindButton added. The transfer and tab buttons use RemoveAllListeners
        /// because their listeners are anonymous delegates and can't be removed by reference.
        /// </summary>
        protected virtual void UnBindButton()
        {
            if (m_BankButton != null)
            {
                m_BankButton.onClick.RemoveListener(OpenBankPage);
            }
            if (m_BankButtonV != null)
            {
                m_BankButtonV.onClick.RemoveListener(OpenBankPage);
            }
            if (m_HomeButton != null)
            {
                m_HomeButton.onClick.RemoveListener(OnHomeButton);
            }
            if (m_HomeButtonV != null)
            {
                m_HomeButtonV.onClick.RemoveListener(OnHomeButton);
            }
            if (m_TranButton != null)
            {
                m_TranButton.onClick.RemoveAllListeners();
            }
            if (m_TranButtonV != null)
            {
                m_TranButtonV.onClick.RemoveAllListeners();
            }
            if (m_ScrollRect != null)
            {
                m_ScrollRect.onValueChanged.RemoveListener(OnScrollRectValueChange);
            }
            if (m_ScrollRectV != null)
            {
                m_ScrollRectV.onValueChanged.RemoveListener(OnScrollRectValueChangeV);
            }
            if (m_SortTableButton != null)
            {
                m_SortTableButton.onClick.RemoveListener(OnSortTableButton);
            }
            if (m_SortTableButtonV != null)
            {
                m_SortTableButtonV.onClick.RemoveListener(OnSortTableButton);
            }
            if (m_SortNameButton != null)
            {
                m_SortNameButton.onClick.RemoveListener(OnSortNameButton);
            }
            if (m_SortNameButtonV != null)
            {
                m_SortNameButtonV.onClick.RemoveListener(OnSortNameButton);
            }
            if (m_SortStackesButton != null)
            {
                m_SortStackesButton.onClick.RemoveListener(OnSortStackesButton);
            }
            if (m_SortStackesButtonV != null)
            {
                m_SortStackesButtonV.onClick.RemoveListener(OnSortStackesButton);
            }
            if (m_RefreshButton != null)
            {
                m_RefreshButton.onClick.RemoveListener(OnRefreshButton);
            }
            if (m_RefreshButtonV != null)
            {
                m_RefreshButtonV.onClick.RemoveListener(OnRefreshButton);
            }
            if (m_QuickSeatButton != null)
            {
                m_QuickSeatButton.onClick.RemoveListener(OnQuickSeatButton);
            }
            if (m_QuickSeatButtonV != null)
            {
                m_QuickSeatButtonV.onClick.RemoveListener(OnQuickSeatButton);
            }
            if (m_TableIdSearchInputField != null)
            {
                m_TableIdSearchInputField.onValueChanged.RemoveListener(OnSearchRoomIdChanged);
            }
            if (m_TableIdSearchInputFieldV != null)
            {
                m_TableIdSearchInputFieldV.onValueChanged.RemoveListener(OnSearchRoomIdChanged);
            }
            if (_roomTypeButtons != null)
            {
                for (int i = _roomTypeButtons.Length - 1; i >= 0; --i)
                {
                    _roomTypeButtons[i].onClick.RemoveAllListeners();
                }
            }
            if (_roomTypeButtonsV != null)
            {
                for (int i = _roomTypeButtonsV.Length - 1; i >= 0; --i)
                {
                    _roomTypeButtonsV[i].onClick.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// Hooks both layouts' controls to the same handlers, so either layout drives one shared
        /// state. Unassigned optional controls are skipped, but both room-type button arrays must
        /// be assigned.
        /// </summary>
        protected virtual void BindButton()
        {
            if (m_BankButton != null)
            {
                m_BankButton.onClick.AddListener(OpenBankPage);
            }
            if (m_BankButtonV != null)
            {
                m_BankButtonV.onClick.AddListener(OpenBankPage);
            }
            if (m_HomeButton != null)
            {
                m_HomeButton.onClick.AddListener(OnHomeButton);
            }
            if (m_HomeButtonV != null)
            {
                m_HomeButtonV.onClick.AddListener(OnHomeButton);
            }
            if (m_TranButton != null)
            {
                m_TranButton.onClick.AddListener(OnTranButton);
            }
            if (m_TranButtonV != null)
            {
                m_TranButtonV.onClick.AddListener(OnTranButton);
            }
            if (m_ScrollRect != null)
            {
                m_ScrollRect.onValueChanged.AddListener(OnScrollRectValueChange);
            }
            if (m_ScrollRectV != null)
            {
                m_ScrollRectV.onValueChanged.AddListener(OnScrollRectValueChangeV);
            }
            if (m_SortTableButton != null)
            {
                m_SortTableButton.onClick.AddListener(OnSortTableButton);
            }
            if (m_SortTableButtonV != null)
            {
                m_SortTableButtonV.onClick.AddListener(OnSortTableButton);
            }
            if (m_SortNameButton != null)
            {
                m_SortNameButton.onClick.AddListener(OnSortNameButton);
            }
            if (m_SortNameButtonV != null)
            {
                m_SortNameButtonV.onClick.AddListener(OnSortNameButton);
            }
            if (m_SortStackesButton != null)
            {
                m_SortStackesButton.onClick.AddListener(OnSortStackesButton);
            }
            if (m_SortStackesButtonV != null)
            {
                m_SortStackesButtonV.onClick.AddListener(OnSortStackesButton);
            }
            if (m_RefreshButton != null)
            {
                m_RefreshButton.onClick.AddListener(OnRefreshButton);
            }
            if (m_RefreshButtonV != null)
            {
                m_RefreshButtonV.onClick.AddListener(OnRefreshButton);
            }
            if (m_QuickSeatButton != null)
            {
                m_QuickSeatButton.onClick.AddListener(OnQuickSeatButton);
            }
            if (m_QuickSeatButtonV != null)
            {
                m_QuickSeatButtonV.onClick.AddListener(OnQuickSeatButton);
            }
            if (m_TableIdSearchInputField != null)
            {
                m_TableIdSearchInputField.onValueChanged.AddListener(OnSearchRoomIdChanged);
            }
            if (m_TableIdSearchInputFieldV != null)
            {
                m_TableIdSearchInputFieldV.onValueChanged.AddListener(OnSearchRoomIdChanged);
            }
            // Keeps the arrays that were bound so that UnBindButton clears the same buttons.
            _roomTypeButtons = m_RoomTypeButtonAry;
            _roomTypeButtonsV = m_RoomTypeButtonAryV;
            for (int i = 0; i < m_RoomTypeButtonAry.Length; ++i)
            {
                // The loop variable is copied into a local so that each delegate captures its own
                // index. Without the copy, every tab would see the final value of i.
                int _roomTypeIndex = i;
                m_RoomTypeButtonAry[i].onClick.AddListener(delegate()
                {
                    OnPageConvert(_roomTypeIndex);
                });
            }
            for (int i = 0; i < m_RoomTypeButtonAryV.Length; ++i)
            {
                int _roomTypeIndex = i;
                m_RoomTypeButtonAryV[i].onClick.AddListener(delegate()
                {
                    OnPageConvert(_roomTypeIndex);
                });
            }
        }

        protected void OnRespPublicMessage(int id, object data)
        {
            // The event data is cast straight to the message body type, and an empty word shows
            // nothing.
            var message = ((SC_CMD_LOBBY_WORD_GAME_body)data).word;

            if (string.IsNullOrEmpty(message)) { return; }
            
            GameManager.ShowMessage(message, GameManager.EnDialogType.enType_Box);
        }

        /// <summary>
        /// Resizes both scroll contents for the displayed rooms, marks every pooled item as holding
        /// no room, applies any pending sort and lays out the items at the current scroll
        /// positions. For example, 5 rooms give 5 / 2 + 5 % 2 = 3 columns, so the horizontal
        /// content is three item widths wide.
        /// </summary>
        protected void BuildRoomList()
        {
            int roomDataLength = _roomInfoShowLst.Count;
            
            _iTotalIndex = roomDataLength / _iConjunctionStack + roomDataLength % _iConjunctionStack;
            
            // The width comes from the first pooled item, so the pool must not be empty.
            m_ScrollRect.content.GetComponent<RectTransform>().sizeDelta =
                new Vector2(_roomInfoItemLst[0].itemWidth * _iTotalIndex, _iShowHeight);

            if (m_ScrollRectV != null)
            {
                m_ScrollRectV.content.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(_iShowWidth, _roomInfoItemLstV[0].itemHeight * _iTotalIndex);
            }
            
            _iCurIndex = -1;
            _iCurIndexV = -1;
            // An itemIndex of -1 makes the scroll handlers treat the pool as stale, so they
            // reassign data even when the computed column has not changed.
            for (int i = 0; i < _roomInfoItemLst.Count; ++i)
            {
                _roomInfoItemLst[i].itemIndex = -1;
            }
            for (int i = 0; i < _roomInfoItemLstV.Count; ++i)
            {
                _roomInfoItemLstV[i].itemIndex = -1;
            }
            
            // Sorting happens after the pool reset and before the layout, so the items show the
            // new order.
            SortRoomList();
            // Called directly so that the layout updates without waiting for the user to scroll.
            OnScrollRectValueChange(m_ScrollRect.normalizedPosition);
            OnScrollRectValueChangeV(m_ScrollRectV.normalizedPosition);
        }

        /// <summary>
        /// Subscribes once for the component's lifetime; OnDestroy unsubscribes.
        /// </summary>
        private void Start()
        {
            if (m_UIWhirlScp != null)
            {
                m_UIWhirlScp.onWhirlEventHandle += OnWhirlEventHandle;
            }
        }

        private void Update()
        {
            // Fires once the deadline has passed and moves it 10 seconds ahead, so queries repeat
            // at that interval for as long as the component updates.
            if (_nextQueryRoomList < Time.time && _nextQueryRoomList != -1f)
            {
                _nextQueryRoomList = Time.time + MAX_QUERY_ROOMLIST_TIME;
                RefreshRoomList();
            }
        }

        private void OnDisable()
        {
            // The notifier is only touched when GetInstanceWithoutCreate returns an instance.
            if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
            {
                GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_SUBS_QUERY_ROOMLIST, OnRespSubQueryRoomList);
                GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_LOBBY_WORD_GAME, OnRespPublicMessage);
            }

            UnBindButton();
        }

        /// <summary>
        /// Undoes the Start and InitRoomInfo subscriptions, which live for the whole object and not
        /// just while it is enabled.
        /// </summary>
        private void OnDestroy()
        {
            if (m_UIWhirlScp != null)
            {
                m_UIWhirlScp.onWhirlEventHandle -= OnWhirlEventHandle;
            }
            if (m_DataItems != null)
            {
                for (int i = 0; i < m_DataItems.Length; i++)
                {
                    m_DataItems[i].onRoomEnterClick -= OnEnterRoom;
                }
            }
            if (m_DataItemsV != null)
            {
                for (int i = 0; i < m_DataItemsV.Length; i++)
                {
                    m_DataItemsV[i].onRoomEnterClick -= OnEnterRoom;
                }
            }
        }

        #endregion

        #region - Event handle -

        /// <summary>
        /// Copies one layout's scroll position to the other when the orientation switches. Unity's
        /// vertical position runs from 1 at the top, and its horizontal position from 0 at the
        /// left, so 1 - value maps the start of one list to the start of the other. For example, a
        /// vertical 0.75 becomes a horizontal 0.25.
        /// </summary>
        protected virtual void OnWhirlEventHandle(UIWhirlScp.Orientation type)
        {
            // Both scroll views are needed, because each case reads one and writes the other.
            if (m_ScrollRect == null || m_ScrollRectV == null) { return; }

            switch(type) {
            case UIWhirlScp.Orientation.Horizontal:
                m_ScrollRect.horizontalNormalizedPosition = 1f - m_ScrollRectV.verticalNormalizedPosition;
                // Lays out the target layout's items right away for the copied position.
                OnScrollRectValueChange(m_ScrollRect.normalizedPosition);
                break;
            case UIWhirlScp.Orientation.Vertical:
                m_ScrollRectV.verticalNormalizedPosition = 1f - m_ScrollRect.horizontalNormalizedPosition;
                OnScrollRectValueChangeV(m_ScrollRectV.normalizedPosition);
                break;
            }
            
        }

        protected virtual void OnHomeButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            // Leaves the lobby by popping this page from the page stack by its name.
            UIPageManager.PopPage(UIPageManager.Game42RoomPageName);
        }

        /// <summary>
        /// Opens the slot machine room's transfer list.
        /// </summary>
        protected virtual void OnTranButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            UIPageManager.OpenPage(UIPageManager.game15RoomPagePath);
            // The transfer page is only requested if UIRoomSlotMachine.GetInstance returns an
            // instance after the page opens.
            if (UIRoomSlotMachine.GetInstance() != null)
            {
                UIRoomSlotMachine.GetInstance().OnClickEnterTransPage();
            }
        }

        /// <summary>
        /// Sorts by playerCount. The arrow's x rotation doubles as the direction flag: a 180-degree
        /// turn about x gives a quaternion with x equal to 1. An unflipped arrow is flipped and
        /// selects descending, and a flipped one is reset and selects ascending, so the first press
        /// sorts descending.
        /// </summary>
        protected virtual void OnSortNameButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

            Transform child = m_SortNameButton.transform.GetChild(1);
            if (child.localRotation.x != 1)
            {
                child.localRotation = Quaternion.Euler(180f, 0f, 0f);
                _willSortStatus = SortStatus.PlayerDown;
            }
            else
            {
                child.localRotation = Quaternion.Euler(0f, 0f, 0f);
                _willSortStatus = SortStatus.PlayerUp;
            }

            if (m_SortNameButtonV != null)
            {
                // The vertical layout's arrow copies the horizontal one so both layouts show the
                // same direction.
                m_SortNameButtonV.transform.GetChild(1).localRotation = child.localRotation;
            }

            // BuildRoomList applies the new order through SortRoomList and redraws.
            BuildRoomList();
        }

        /// <summary>
        /// Same toggle as the player sort, applied to the blind value.
        /// </summary>
        protected virtual void OnSortStackesButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

            Transform child = m_SortStackesButton.transform.GetChild(1);
            if (child.localRotation.x != 1)
            {
                child.localRotation = Quaternion.Euler(180f, 0f, 0f);
                _willSortStatus = SortStatus.StackesDown;
            }
            else
            {
                child.localRotation = Quaternion.Euler(0f, 0f, 0f);
                _willSortStatus = SortStatus.StackesUp;
            }

            if (m_SortStackesButtonV != null)
            {
                m_SortStackesButtonV.transform.GetChild(1).localRotation = child.localRotation;
            }

            BuildRoomList();
        }

        /// <summary>
        /// Same toggle as the player sort, applied to roomId.
        /// </summary>
        protected virtual void OnSortTableButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

            Transform child = m_SortTableButton.transform.GetChild(1);
            if (child.localRotation.x != 1)
            {
                child.localRotation = Quaternion.Euler(180f, 0f, 0f);
                _willSortStatus = SortStatus.TableDown;
            }
            else
            {
                child.localRotation = Quaternion.Euler(0f, 0f, 0f);
                _willSortStatus = SortStatus.TableUp;
            }

            if (m_SortTableButtonV != null)
            {
                m_SortTableButtonV.transform.GetChild(1).localRotation = child.localRotation;
            }

            BuildRoomList();
        }

        /// <summary>
        /// Clears the view and the search text and resets the sort arrows before querying, so the
        /// list stays empty until the response repopulates it.
        /// </summary>
        protected virtual void OnRefreshButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

            ResetRoomList();

            if (m_TableIdSearchInputField != null)
            {
                // Setting the text raises onValueChanged, which runs OnSearchRoomIdChanged on the
                // current lists.
                m_TableIdSearchInputField.text = string.Empty;
            }
            if (m_TableIdSearchInputFieldV != null)
            {
                m_TableIdSearchInputFieldV.text = string.Empty;
            }

            ResetSortButtonImage();

            RefreshRoomList();
        }

        protected virtual void OnQuickSeatButton()
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
            // Opens the quick-seat page and passes it the current game id.
            UIPageManager.OpenPage(UIPageManager.QuickSeatPagePath).GetComponent<UIQuickSeatPage>().OpenQuickSeatPage(_gameIdStr);
        }
        
        protected virtual void OnPageConvert(int iRoomType)
        {
            SoundManager.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);

            // First Query date will return 2, So alwaya _iRoomTypeIndex + 2
            _iRoomTypeIndex = iRoomType + 2;

            // Empties the view and highlights the new tab at once, before the response arrives.
            ResetRoomList();
            SetRoomListButtonStatus(_iRoomTypeIndex);
            RefreshRoomList();
        }

        /// <summary>
        /// Handles a room-list response: the tab, the sort arrows, the search text, both room lists
        /// and the chip text all come from it. The server's roomType overrides any tab chosen
        /// locally.
        /// </summary>
        protected virtual void OnRespSubQueryRoomList(int id, object data)
        {
            SC_SUBS_QUERY_ROOMLIST roomListResp = (SC_SUBS_QUERY_ROOMLIST)data;

            // Clearing the view here also sets the requested order to TableUp, which InitRoomInfo
            // then applies to the new rooms.
            ResetSortButtonImage();

            _iRoomTypeIndex = roomListResp.roomType;
            SetRoomListButtonStatus(roomListResp.roomType);

            // The search is cleared before the new rooms load. The filter handler this triggers
            // runs on the old lists, and InitRoomInfo then replaces them.
            if (m_TableIdSearchInputField != null)
            {
                m_TableIdSearchInputField.text = string.Empty;
            }
            if (m_TableIdSearchInputFieldV != null)
            {
                m_TableIdSearchInputFieldV.text = string.Empty;
            }

            InitRoomInfo(roomListResp.roomList);

            // The chip text comes from the response's allJetton and not from the account info used
            // in ShowPage.
            m_PlayerChipsText.text = WriteAllCoinData.coinFomat(roomListResp.allJetton);
            if (m_PlayerChipsTextV != null)
            {
                m_PlayerChipsTextV.text = WriteAllCoinData.coinFomat(roomListResp.allJetton);
            }

            // Other listeners are told that the list changed, after it has been rebuilt.
            GlobalEventNotify.GetInstance().Notify(LobbyManager.EVENT_ROOMLIST_UPDATED, null);

            // An empty willShowMessage shows no tip.
            if (!string.IsNullOrEmpty(roomListResp.willShowMessage))
            {
                GameManager.ShowMessage(roomListResp.willShowMessage, GameManager.EnDialogType.enType_Tip);
            }
        }

        #endregion

        #region - Net Data -

        protected virtual void RefreshRoomList()
        {
            // Sends the query for the current game and room type. The result comes back through
            // OnRespSubQueryRoomList.
            LobbyManager.GetInstance().QueryRoomList(_gameIdStr, _iRoomTypeIndex);
        }

        protected virtual void SendGetWillShowMessage()
        {
            // Builds the request with its command id and the game id, serializes it with
            // JsonUtility and sends it as a JSON string.
            CS_CMD_LOBBY_WORD_GAME cs = new CS_CMD_LOBBY_WORD_GAME { cmd = (int)in_cmd.CMD_LOBBY_WORD_GAME };
            cs.body = new CS_CMD_LOBBY_WORD_GAME_body { gameId = _gameIdStr };
            string jsonData = JsonUtility.ToJson(cs);
            g_netMessage.SendMessage(jsonData);
        }

        #endregion

        /// <summary>
        /// Maps the horizontal scroll offset to the first visible column, rotates the item pool to
        /// match and gives each pooled item the next displayed room. For example, with 7 rooms (4
        /// columns) and the content scrolled by 1.5 item widths, the offset is 1.5 / 4 = 0.375, so
        /// index = (int)(4 * 0.375) = 1 and the first item gets room 2.
        /// </summary>
        private void OnScrollRectValueChange(Vector2 vec)
        {
            // Positions outside 0 to 1, such as during elastic overscroll, are ignored.
            if (vec.x < 0f || vec.x > 1f) { return; }

            // Get index
            float normalizedPos = Mathf.Abs(m_ScrollRect.content.anchoredPosition.x) / m_ScrollRect.content.sizeDelta.x;
            int index = (int)(_iTotalIndex * normalizedPos);

            // If newIndex == oldIndex, do nothing.
            if (index == _iCurIndex) { return; }
            
            // When all displayed rooms fit in the pool, the layout is pinned to column 0.
            // Otherwise the index is clamped to a valid column.
            if (_roomInfoShowLst.Count > _roomInfoItemLst.Count)
            {
                index = index < 0 ? 0 : index;
                index = index > _iTotalIndex - 1 ? _iTotalIndex - 1 : index;
            }
            else
            {
                index = 0;
            }
            

            // The first pooled item's itemIndex tells which column the pool last showed. -1 means
            // it showed none, so layout goes on.
            int oldIndex = _roomInfoItemLst[0].itemIndex;
            if (oldIndex == index && oldIndex != -1) { return; }

            // Shift _roomInfoItemLst
            if (oldIndex > index)
            {
                // After scrolling back, the last items move to the front, one for each column of
                // difference.
                int tmpValue = oldIndex - index;
                int tmpIndex = _roomInfoItemLst.Count - 1;

                for (; tmpValue > 0; tmpValue--)
                {
                    UIRoomGaplePageItem item = _roomInfoItemLst[tmpIndex];

                    _roomInfoItemLst.RemoveAt(tmpIndex);
                    _roomInfoItemLst.Insert(0, item);
                }
            }
            else if (oldIndex < index)
            {
                // After scrolling forward, the first items move to the end, one for each column of
                // difference.
                int tmpValue = index - oldIndex;

                for (; tmpValue > 0; tmpValue--)
                {
                    UIRoomGaplePageItem item = _roomInfoItemLst[0];
                    _roomInfoItemLst.Insert(_roomInfoItemLst.Count, item);
                    _roomInfoItemLst.RemoveAt(0);
                }
            }


            // Assign data
            Vector2 pst;
            // The first room of the first visible column. Slot i gets room index * 2 + i while
            // rooms remain, so even slots fall in the top row and odd slots in the bottom row.
            int dataIndex = index * _iConjunctionStack;
            for (int i = 0; i < _roomInfoItemLst.Count; i++)
            {
                if (0 <= dataIndex && dataIndex < _roomInfoShowLst.Count)
                {
                    // Only an item whose data was accepted is moved and shown; otherwise it keeps
                    // its earlier position and visibility. dataIndex still advances, so the next
                    // slot takes the next room either way.
                    if (_roomInfoItemLst[i].Refresh(dataIndex, _roomInfoShowLst[dataIndex]) == true)
                    {
                        if (i % _iConjunctionStack == 0)
                        {
                            // x is column times item width plus the top-row start offset. For
                            // example, room 4 is in column 2, so x = 2 * itemWidth +
                            // _scrollStartTopPstH.x.
                            pst.x = _roomInfoItemLst[i].itemWidth * (dataIndex / _iConjunctionStack) + _scrollStartTopPstH.x;
                            pst.y = _scrollStartTopPstH.y;
                        }
                        else
                        {
                            pst.x = _roomInfoItemLst[i].itemWidth * (dataIndex / _iConjunctionStack) + _scrollStartBotPstH.x;
                            pst.y = _scrollStartBotPstH.y;
                        }

                        _roomInfoItemLst[i].SetPosition(pst);
                        _roomInfoItemLst[i].gameObject.SetActive(true);
                    }

                    dataIndex += 1;
                }
                else
                {
                    // Slots past the last displayed room are hidden, so a short list leaves no
                    // stale items visible.
                    _roomInfoItemLst[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of OnScrollRectValueChange. It works from the vertical content
        /// offset and height, and each pair of rooms shares a row. Rows go downward, so y gets more
        /// negative as the row number grows.
        /// </summary>
        private void OnScrollRectValueChangeV(Vector2 vec)
        {
            if (vec.y < 0f || vec.y > 1f) { return; }

            // Get index
            float normalizedPos = Mathf.Abs(m_ScrollRectV.content.anchoredPosition.y) / m_ScrollRectV.content.sizeDelta.y;
            int index = (int)(_iTotalIndex * normalizedPos);

            // If newIndex == oldIndex, do nothing.
            if (index == _iCurIndexV) { return; }
            
            if (_roomInfoShowLst.Count > _roomInfoItemLstV.Count)
            {
                index = index < 0 ? 0 : index;
                index = index > _iTotalIndex - 1 ? _iTotalIndex - 1 : index;
            }
            else
            {
                index = 0;
            }

            int oldIndex = _roomInfoItemLstV[0].itemIndex;
            // Skips the layout when the pool already shows this row. -1 forces a layout.
            if (oldIndex == index && oldIndex != -1) { return; }

            // Shift _roomInfoItemLst
            if (oldIndex > index)
            {
                int tmpValue = oldIndex - index;
                int tmpIndex = _roomInfoItemLstV.Count - 1;

                for (; tmpValue > 0; tmpValue--)
                {
                    UIRoomGaplePageItem item = _roomInfoItemLstV[tmpIndex];

                    _roomInfoItemLstV.RemoveAt(tmpIndex);
                    _roomInfoItemLstV.Insert(0, item);
                }
            }
            else if (oldIndex < index)
            {
                int tmpValue = index - oldIndex;

                for (; tmpValue > 0; tmpValue--)
                {
                    UIRoomGaplePageItem item = _roomInfoItemLstV[0];
                    _roomInfoItemLstV.Insert(_roomInfoItemLstV.Count, item);
                    _roomInfoItemLstV.RemoveAt(0);
                }
            }


            // Assign data
            Vector2 pst;
            // Slot i gets room index * 2 + i. Even slots use the Top offsets and odd slots use the
            // Bot offsets.
            int dataIndex = index * _iConjunctionStack;
            for (int i = 0; i < _roomInfoItemLstV.Count; i++)
            {
                if (0 <= dataIndex && dataIndex < _roomInfoShowLst.Count)
                {
                    if (_roomInfoItemLstV[i].Refresh(dataIndex, _roomInfoShowLst[dataIndex]) == true)
                    {
                        if (i % _iConjunctionStack == 0)
                        {
                            pst.x = _scrollStartTopPstV.x;
                            // For example, room 5 is in row 2, so y = -2 * itemHeight +
                            // _scrollStartBotPstV.y and x is the Bot offset.
                            pst.y = -_roomInfoItemLstV[i].itemHeight * (dataIndex / _iConjunctionStack) + _scrollStartTopPstV.y;
                        }
                        else
                        {
                            pst.x = _scrollStartBotPstV.x;
                            pst.y = -_roomInfoItemLstV[i].itemHeight * (dataIndex / _iConjunctionStack) + _scrollStartBotPstV.y;
                        }

                        _roomInfoItemLstV[i].SetPosition(pst);
                        _roomInfoItemLstV[i].gameObject.SetActive(true);
                    }

                    dataIndex += 1;
                }
                else
                {
                    _roomInfoItemLstV[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Empties only the displayed list; the full list is kept. It then rebuilds, so every item
        /// is hidden until new data arrives.
        /// </summary>
        private void ResetRoomList()
        {
            if (_roomInfoShowLst != null)
            {
                _roomInfoShowLst.Clear();
            }
            
            BuildRoomList();
        }

        #region BuildButton UI

        /// <summary>
        /// Formats the chips through the same coinFomat as the other chip updates and writes them
        /// to both layouts.
        /// </summary>
        protected void ResetPlayerChipsText(long chips)
        {
            m_PlayerChipsText.text = WriteAllCoinData.coinFomat(chips);
            if (m_PlayerChipsTextV != null)
            {
                m_PlayerChipsTextV.text = WriteAllCoinData.coinFomat(chips);
            }
        }

        /// <summary>
        /// Turns the table and player sort arrows back to unflipped, so the next press on them
        /// selects descending. It sets the requested order to TableUp and empties the view. Any
        /// exception, such as a sort button with fewer than two children, is logged and not thrown.
        /// </summary>
        protected void ResetSortButtonImage()
        {
            try
            {
                Transform child = m_SortTableButton.transform.GetChild(1);
                child.localRotation = Quaternion.Euler(0f, 0f, 0f);
                if (m_SortTableButtonV != null)
                {
                    m_SortTableButtonV.transform.GetChild(1).localRotation = Quaternion.Euler(0f, 0f, 0f);
                }

                child = m_SortNameButton.transform.GetChild(1);
                child.localRotation = Quaternion.Euler(0f, 0f, 0f);
                if (m_SortNameButtonV != null)
                {
                    m_SortNameButtonV.transform.GetChild(1).localRotation = Quaternion.Euler(0f, 0f, 0f);
                }

                _willSortStatus = SortStatus.TableUp;

                ResetRoomList();
            }
            catch (System.Exception e)
            {
                Debug.LogError("Error at refresh. " + e.Message);
            }
        }

        /// <summary>
        /// Highlights the tab whose index plus 2 equals the room type and un-highlights the rest.
        /// For example, type 3 highlights tab 1.
        /// </summary>
        protected void SetRoomListButtonStatus(int iTypeIndex)
        {
            for (int i = 0; i < m_RoomTypeButtonAry.Length; ++i)
            {
                ReSetButtonData(m_RoomTypeButtonAry[i], i == iTypeIndex - 2);
            }
            for (int i = 0; i < m_RoomTypeButtonAryV.Length; ++i)
            {
                ReSetButtonData(m_RoomTypeButtonAryV[i], i == iTypeIndex - 2);
            }
        }

        /// <summary>
        /// Writes the same text to both search fields. Each field raises onValueChanged when its
        /// text changes, so the filter runs.
        /// </summary>
        protected void SetScrollRectInDefault(string str)
        {
            if (m_TableIdSearchInputField != null)
            {
                m_TableIdSearchInputField.text = str;
            }
            if (m_TableIdSearchInputFieldV != null)
            {
                m_TableIdSearchInputFieldV.text = str;
            }
        }

        /// <summary>
        /// Shows or hides the button's selection marker and picks the label color. The marker is
        /// the second Image that GetComponentsInChildren returns, counting inactive objects and the
        /// button's own Image. Any error, such as finding too few Images, is logged and not thrown.
        /// </summary>
        protected virtual void ReSetButtonData(Button btn, bool isOn)
        {
            try
            {
                if (btn != null)
                {
                    btn.transform.GetComponentsInChildren<Image>(true)[1].gameObject.SetActive(isOn);
                    btn.transform.GetComponentInChildren<Text>().color = (isOn) ? m_TabBtnTextOnColor : m_TabBtnTextOffColor;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Set tab button error! " + e.Message);
            }
        }

        #endregion
	}
}
