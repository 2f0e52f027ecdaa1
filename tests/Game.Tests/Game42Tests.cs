/*
 * End-to-end tests drive the client against a scripted server and read the resulting UI objects by
 * hierarchy path. LoggedIn logs in and reaches the home state. AtRoomList builds on it to open the
 * Gaple room list, and InRoom builds on it to enter room 12 with three players seated. Each step
 * queues a JSON message, waits on a condition or advances frames or play time, then checks texts,
 * sprite names, positions and visibility. Game messages are command 6 with double-serialized
 * private data. InRoom counts each handled game message, so a Game call returns only after the
 * client has processed its message. Outgoing requests are read in turn with Received for a given
 * command number.
 */
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Valravik;
using Xunit;

namespace Game.Tests
{
    // Game 42, Gaple dominoes: Ann (id "7", 50,000 coins) with Dan (chair 0), Bob (1) and Cid (2)
    // in room 12; Ann sits in chair 3, which the table shows at the bottom seat (place 0).
    public class Game42Tests
    {
        const string List = "DyUIRoot/UIRoomGapleForVertical/";
        const string Root = "DyUIRoot/UIGame42Root/";
        /// <summary>
        /// Tiles of the bottom seat, which after sitting is Ann's own hand; each child is named by
        /// its card id.
        /// </summary>
        const string Hand = Root + "Seats/0/m_CardScpH/m_CardDragRootGo/";
        const string Table = Root + "m_CardTable/";
        const string Tracker = Table + "m_DeckTrackerUIRoot/";

        /// <summary>
        /// A card id holds a tile's two pips as tens and units digits: 35 is 3|5 and 0 is 0|0, as
        /// the hand comment in the tracker test spells out.
        /// </summary>
        static readonly int[] AnnHand = { 0, 13, 23, 35, 44, 56, 14 };

        /// <summary>
        /// Throws if the path is missing, while Shown treats a missing object as hidden, so use
        /// Shown for anything that may not exist yet.
        /// </summary>
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;
        static bool Shown(string path) => ClientSession.Find(path)?.activeInHierarchy == true;
        static string Seat(int place) => Root + "Seats/" + place + "/";
        /// <summary>
        /// Position of a tile on the played chain, found by its card id under the table content.
        /// </summary>
        static Vector2 At(string tile) => ClientSession.Find(Table + "m_ContentH/" + tile).GetComponent<RectTransform>().anchoredPosition;

        /// <summary>
        /// The property names are what the server sends for a chain tile; connectType 0 marks the
        /// middle tile in every use here.
        /// </summary>
        static object Tile(int card, int connectType, int chair) => new { card, connectType, chairId = chair };
        /// <summary>
        /// The defaults jetton 5000 and icon "3" are what the profile test reads back as "5,000"
        /// and actor_head_3.
        /// </summary>
        static object Member(int chair, string id, string name, long jetton = 5000) => new { id, name, icon = "3", chair, bReady = true, jetton };
        /// <summary>
        /// Other players are dealt with a null hole list and only a count of 7; only Ann's chair
        /// gets real tiles in Deal.
        /// </summary>
        static object Chair(int chair, string id, string name, int[] hole = null) =>
            new { charId = chair, playerid = id, playerNickName = name, bIsSet = true, isPlaying = true, totalJetton = 5000, allPacketJetton = 5000, cardCount = 7, holeCards = hole };

        /// <summary>
        /// The settings only ever vary room id, player count, blind and the maximum take-in; room
        /// 31 is the only one given a 100,000 maximum.
        /// </summary>
        static string Room(int roomId, int players, long blind, long maxGold = 20000) =>
            JsonSerializer.Serialize(new { roomId, playerCount = players, blind, fast = false, minGold = 1000, maxGold, playerIcon = new int[0], playerName = new string[0] });

        /// <summary>
        /// A command 108 room-list reply; its allJetton of 50000 becomes the list's "50,000" chips
        /// text.
        /// </summary>
        static string Rooms(int roomType, params string[] rooms) =>
            "{\"cmd\":108,\"body\":{\"roomType\":" + roomType + ",\"roomList\":[" + string.Join(",", rooms) + "],\"allJetton\":50000,\"willShowMessage\":\"\"}}";

        // The room ids of the rows shown, in row order (each row is named after its index).
        static string[] Rows() => ClientSession.Find(List + "m_ScrollRect/m_Content").transform.Cast<Transform>()
            .Where(row => row.gameObject.activeSelf).OrderBy(row => int.Parse(row.name))
            .Select(row => row.Find("m_RoomIDTxt").GetComponent<Text>().text).ToArray();

        /// <summary>
        /// Each step waits on state the client sets: the login page, then account info after the
        /// command 1 reply, then the CStateHome state after the command 3 reply.
        /// </summary>
        static ClientSession LoggedIn()
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            // The login request must be consumed before replying; its content is not checked.
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":50000},\"gameId\":[4,5,42]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");
            return s;
        }

        // The Gaple entry of the lobby carousel: the first click turns to it, the second opens it.
        static ClientSession AtRoomList()
        {
            var s = LoggedIn();
            s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
            // Half a second of play time before the first click lets the lobby settle.
            PlayerLoop.Run(0.5f);
            s.Do("click DyUIRoot/LobbyPage/Carousel/42");
            // One second between the clicks lets the carousel turn finish, so the second click
            // opens the entry.
            PlayerLoop.Run(1f);
            s.Do("click DyUIRoot/LobbyPage/Carousel/42");
            // The Gaple list request asks for room type 2, the type the reply below answers with.
            Assert.Contains("\"roomType\":2", s.Received(108));
            // Four rooms in unsorted id order: 12 with 2 players, 5 with 4, 120 with 0, and 31
            // with 1 and a 100,000 maximum; the wait ends once four rows show.
            s.Reply(Rooms(2, Room(12, 2, 100), Room(5, 4, 50), Room(120, 0, 200), Room(31, 1, 100, 100000)), () => Rows().Length == 4);
            s.Frames(1);
            return s;
        }

        /// <summary>
        /// Fixture that owns the session and disposes it; tests wrap it in using.
        /// </summary>
        sealed class InRoom : System.IDisposable
        {
            public readonly ClientSession S;
            /// <summary>
            /// Count of game-message events the client has raised; Game compares against it to know
            /// its message was handled.
            /// </summary>
            int m_Handled;

            // Room 12 entered, Dan, Bob and Cid seated, as a server sends it: the table info in the
            // same poll as the room-enter reply. Ann takes chair 3 unless only watching.
            public InRoom(bool sit = true)
            {
                S = LoggedIn();
                // Registered before any game message is sent, so the initial table info is counted
                // as well.
                GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, (id, data) => m_Handled++);
                // Sent unprompted rather than as a reply; fixRoomPrivate is a JSON string inside
                // the JSON, hence the string is serialized again.
                S.Server.Send("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"42\",\"roomid\":\"12\",\"takeMoney\":20000,\"roomInfo\":{\"fixRoomPrivate\":" +
                    JsonSerializer.Serialize("{\"roomType\":2,\"blind\":100,\"minGold\":1000,\"maxGold\":20000}") + "}}}");
                // Chair 3 is null, so it stays empty for Ann to take.
                S.Server.Send(GameJson(UIGame42Root.SUB_TABLE_INFO, new { gameNum = 5, chairs = new[] { Chair(0, "10", "Dan"), Chair(1, "9", "Bob"), Chair(2, "11", "Cid"), null },
                    members = new[] { Member(0, "10", "Dan"), Member(1, "9", "Bob"), Member(2, "11", "Cid") } }));
                // A wall-clock sleep, not play time, so both queued messages are pending together
                // before the client next runs.
                Thread.Sleep(200);
                // At least the table info must have been handled before the seats are checked.
                S.Until(() => m_Handled > 0);
                S.Frames(2);
                if (sit)
                {
                    Sit();
                }
            }

            public void Sit()
            {
                // Before sitting, the seat at place 3 shows chair 3, so its empty-seat button asks
                // for that chair.
                S.Do("click " + Seat(3) + "m_UIScpH/m_NoSeatBtn");
                Assert.Contains("\"sitNum\":3", S.Received(87));
                S.Frames(1);
                // Buys in with the take-coin page's default amount; the server's sit-down below
                // sets Ann's table chips to 20,000.
                S.Do("click DyUIRoot/UIGame42TakeCoinPage/mBuyBtn");
                Assert.Contains("\"chair\":3", S.Received(29));
                Game(UIGame42Root.SUB_SITDOWN, new { member = Member(3, "7", "Ann", 20000) });
            }

            /// <summary>
            /// privatedata is a string holding JSON, so the data is serialized once into JSON and
            /// again into a string literal.
            /// </summary>
            static string GameJson(int subcmd, object data) =>
                "{\"cmd\":6,\"gameid\":\"42\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + JsonSerializer.Serialize(JsonSerializer.Serialize(data)) + "}}";

            public void Game(int subcmd, object data)
            {
                // Snapshot taken before sending, so the wait ends only on an event raised after
                // this message.
                int handled = m_Handled;
                S.Reply(GameJson(subcmd, data), () => m_Handled > handled);
            }

            // The private data of the next game message the client sends, which must have this sub-command.
            public string Sent(int subcmd)
            {
                // Reads the next outgoing command 6 and fails if its sub-command differs; the
                // returned private data is itself JSON, compared as text by the tests.
                using (JsonDocument doc = JsonDocument.Parse(S.Received(6)))
                {
                    Assert.Equal(subcmd, doc.RootElement.GetProperty("subcmd").GetInt32());
                    return doc.RootElement.GetProperty("body").GetProperty("privatedata").GetString();
                }
            }

            public void Deal()
            {
                // gameNum 6 becomes the "Game 6" history header, and dealer chair 0 puts the
                // dealer marker on Dan's seat.
                Game(UIGame42Root.SUB_GAME_START, new { gameNum = 6, dealer = 0, chairs = new[] { Chair(0, "10", "Dan"), Chair(1, "9", "Bob"), Chair(2, "11", "Cid"), Chair(3, "7", "Ann", AnnHand) } });
                // Play time for the deal animation to finish before the hand is read.
                PlayerLoop.Run(1.5f);
            }

            /// <summary>
            /// Times are in milliseconds, so 15000 shows as the countdown digits 1 and 5; left and
            /// right are the open-end pips, -1 when the chain is empty.
            /// </summary>
            public void Turn(int chair, bool first, int left, int right) =>
                Game(UIGame42Root.SUB_TURN, new { chair, leftTime = 15000, totalTime = 15000, isFirst = first, left, right });

            public void Put(int chair, int card, bool isLeft, object[] left, object[] right)
            {
                // The middle tile is the double three in every message here; the two seconds let
                // the tile finish flying onto the chain.
                Game(UIGame42Root.SUB_PUT_CARD, new { chair, card, isLeft, midCard = Tile(33, 0, 0), leftCards = left, rightCards = right });
                PlayerLoop.Run(2f);
            }

            // Dan opens with the double three and Bob joins 3|4 on the right: the ends are 3 and 4.
            public void Opening()
            {
                Deal();
                Turn(0, true, -1, -1);
                Game(UIGame42Root.SUB_PUT_CARD, new { chair = 0, card = 33, isLeft = false, midCard = Tile(33, 0, 0), leftCards = new object[0], rightCards = new object[0] });
                PlayerLoop.Run(2f);
                // Bob's 3|4 is listed on the right side with chair 1 as its owner.
                Put(1, 34, false, new object[0], new[] { Tile(34, 2, 1) });
            }

            public void Dispose() => S.Dispose();
        }

        [Fact]
        public void TheRoomListIsSortedSearchedAndSwitchedByRoomType()
        {
            using (var s = AtRoomList())
            {
                // Rows start in ascending room id order: 5, 12, 31, 120.
                Assert.Equal(new[] { "5", "12", "31", "120" }, Rows());
                Assert.Equal("50,000", TextOf(List + "m_PlayerChipsText"));
                // Row 0 is room 5, whose 4 players fill the table, so it shows the full marker.
                Assert.True(Shown(List + "m_ScrollRect/m_Content/0/m_FullGo"));

                s.Do("click " + List + "m_SortTableButton");
                // The sort button reverses the order.
                Assert.Equal(new[] { "120", "31", "12", "5" }, Rows());
                s.Do("input " + List + "m_TableIdSearchInputField 12");
                // Search matches ids containing "12", so 120 and 12 stay, still in descending
                // order.
                Assert.Equal(new[] { "120", "12" }, Rows());
                s.Do("input " + List + "m_TableIdSearchInputField ");
                // An empty search brings back all four rows.
                Assert.Equal(4, Rows().Length);

                int updated = 0;
                GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_ROOMLIST_UPDATED, (id, data) => updated++);
                // Tab 1 requests room type 3, and the single-room reply replaces the list.
                s.Do("click " + List + "TabsH/1");
                Assert.Contains("\"roomType\":3", s.Received(108));
                s.Reply(Rooms(3, Room(7, 1, 500)), () => Rows().Length == 1);
                // Exactly one list-updated event is raised for the new list.
                Assert.Equal(1, updated);
                Assert.True(Shown(List + "TabsH/1/On"));
                Assert.False(Shown(List + "TabsH/0/On"));
            }
        }

        [Fact]
        public void AChosenRoomIsEnteredWithTheChipsTakenInWithinItsLimits()
        {
            using (var s = AtRoomList())
            {
                // Row 1 is room 12 in the ascending order, and sitNum -1 asks for no particular
                // chair.
                s.Do("click " + List + "m_ScrollRect/m_Content/1/m_PlayButton");
                Assert.Contains("\"sitNum\":-1", s.Received(87));
                s.Frames(1);
                Assert.Equal("Min/Max: 1,000/20,000", TextOf("DyUIRoot/UIGame42TakeCoinPage/mMinMaxText"));
                // The take-in starts at the room's maximum of 20,000.
                Assert.Equal("20,000", TextOf("DyUIRoot/UIGame42TakeCoinPage/mTakeMoneyText"));
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mSubBtn");
                // One step down takes off 100, the room's blind: 20,000 − 100 = 19,900.
                Assert.Equal("19,900", TextOf("DyUIRoot/UIGame42TakeCoinPage/mTakeMoneyText"));
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mShowInputBtn");
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mInputNumPage/5");
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mInputNumPage/mOkBtn");
                // A typed 5 is below the 1,000 minimum and ends at the minimum.
                Assert.Equal("1,000", TextOf("DyUIRoot/UIGame42TakeCoinPage/mTakeMoneyText"));

                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mBuyBtn");
                // The enter request carries the chosen take-in of 1,000 and no chair.
                Assert.Equal("{\"cmd\":28,\"body\":{\"gameid\":\"42\",\"roomid\":\"12\",\"takeMoney\":1000}}", s.Received(28));
                s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"42\",\"roomid\":\"12\",\"takeMoney\":1000,\"roomInfo\":{\"fixRoomPrivate\":" +
                    JsonSerializer.Serialize("{\"roomType\":2,\"blind\":100,\"minGold\":1000,\"maxGold\":20000}") + "}}}", () => UIGame42Root.Instance != null);
                s.Frames(2);
                Assert.False(Shown(List));
                // The room label shows id 12 zero-padded to three digits.
                Assert.Equal("Medium 012", TextOf(Root + "m_ForUI/m_RoomIdTxtH"));
            }
        }

        // Room 31 takes up to 100,000: a guest takes in at most the 50,000 held, with no offer to buy.
        [Fact]
        public void AGuestTakesInAtMostTheBalance()
        {
            using (var s = AtRoomList())
            {
                // Row 2 is room 31.
                s.Do("click " + List + "m_ScrollRect/m_Content/2/m_PlayButton");
                s.Received(87);
                s.Frames(1);
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mAddBtn");
                // Stepping up stops at the 50,000 balance, not the room's 100,000 maximum.
                Assert.Equal("50,000", TextOf("DyUIRoot/UIGame42TakeCoinPage/mTakeMoneyText"));
                Assert.Equal("Take In", TextOf("DyUIRoot/UIGame42TakeCoinPage/mBuyBtnText"));

                // A room of 10 to 150 steps by 1: the track's middle is 70 above the minimum.
                UIGame42TakeCoinPage.Show(50000, 10, 150, "42", "7", UIGame42TakeCoinPage.OPENTYPE_ENTER_ROOM);
                s.Frames(1);
                // The click sets the take-in to the track's middle: 10 + 70 = 80.
                s.Do("click DyUIRoot/UIGame42TakeCoinPage/mScrollClickBar");
                Assert.Equal("80", TextOf("DyUIRoot/UIGame42TakeCoinPage/mTakeMoneyText"));
            }
        }

        [Fact]
        public void SittingDownTurnsTheTableToTheLocalPlayersChair()
        {
            using (var t = new InRoom(false))
            {
                // Three seconds of play time pass while only watching.
                PlayerLoop.Run(3f);
                Assert.Equal(new[] { "Dan", "Bob", "Cid" }, new[] { 0, 1, 2 }.Select(p => TextOf(Seat(p) + "m_UIScpH/m_NicknameTxt")));
                // No last-seconds sound is playing for a watcher.
                Assert.DoesNotContain(ClientSession.Find("MonoSingletonRoot").GetComponents<AudioSource>(), a => a.isPlaying && a.clip?.name == "Game42LastSeconds");

                t.Sit();
                // After sitting, each chair c shows at place (c + 1) mod 4, so chair 3 comes to
                // the bottom: Dan at place 1 and Cid at place 3.
                Assert.Equal(new[] { "Dan", "Bob", "Cid" }, new[] { 1, 2, 3 }.Select(p => TextOf(Seat(p) + "m_UIScpH/m_NicknameTxt")));
                Assert.Equal("20,000", TextOf(Seat(0) + "m_UIScpH/m_ChipsTxt"));
                // The own seat hides its nickname and shows the waiting state instead.
                Assert.False(Shown(Seat(0) + "m_UIScpH/m_NicknameTxt"));
                Assert.True(Shown(Seat(0) + "m_UIScpH/m_WaitRoot"));
                // The head effect plays on the own seat only.
                Assert.True(Shown(Seat(0) + "m_UIScpH/m_HeadExplosion"));
                Assert.False(Shown(Seat(1) + "m_UIScpH/m_HeadExplosion"));
                Assert.True(UIGame42Root.Instance.IsHaveSitDownPlayer(3));
            }
        }

        [Fact]
        public void TheDealCountsDownThenGivesTheHandAndTheOthersTheirCount()
        {
            using (var t = new InRoom())
            {
                t.Game(UIGame42Root.SUB_READY, new { leftTime = 3000 });
                PlayerLoop.Run(1.2f);
                // 3000 ms less 1.2 s leaves 1.8 s, shown as "2".
                Assert.Equal("2", TextOf(Root + "m_ForUI/m_WaitCountdownH/m_WaitCountdownTxtH"));
                PlayerLoop.Run(2.5f);
                // After 3.7 s in all the 3-second countdown is gone.
                Assert.False(Shown(Root + "m_ForUI/m_WaitCountdownH/m_WaitCountdownTxtH"));

                t.Deal();
                // Active tiles in the hand, less the fly root, are named by card id in the dealt
                // order.
                Assert.Equal(AnnHand.Select(c => c.ToString()), ClientSession.Find(Hand.TrimEnd('/')).transform.Cast<Transform>()
                    .Where(c => c.gameObject.activeSelf && c.name != "m_FlyRoot").Select(c => c.name));
                // Tile 35 shows its tens digit on the up half and its units digit on the down
                // half.
                Assert.Equal("pip3", ClientSession.Find(Hand + "35/front/up").GetComponent<Image>().sprite.name);
                Assert.Equal("pip5", ClientSession.Find(Hand + "35/front/down").GetComponent<Image>().sprite.name);
                // Other seats show only the dealt count of 7.
                Assert.Equal("7", TextOf(Seat(1) + "m_CardScpH/m_HandCardCnt/m_HandCardCntTxt"));
                // Dealer chair 0 is Dan, shown at place 1.
                Assert.True(Shown(Seat(1) + "m_UIScpH/m_DRoot"));
                // The tracker sits at (12, 0) during play; the result test finds it moved to (12,
                // −55).
                Assert.Equal(new Vector2(12, 0), ClientSession.Find(Tracker.TrimEnd('/')).GetComponent<RectTransform>().anchoredPosition);
            }
        }

        // The first tile may be any; later a tile fits when one of its pips is an open end's.
        [Theory]
        [InlineData(true, -1, -1, new[] { 0, 13, 23, 35, 44, 56, 14 }, new int[0])]
        [InlineData(false, 3, 4, new[] { 13, 23, 35, 44, 14 }, new[] { 0, 56 })]
        [InlineData(false, 6, 6, new[] { 56 }, new[] { 0, 13, 23, 35, 44, 14 })]
        public void OnTheLocalPlayersTurnTheTilesThatFitAreLit(bool first, int left, int right, int[] lit, int[] dark)
        {
            using (var t = new InRoom())
            {
                // A first turn needs only a deal; other cases play the opening first.
                if (first)
                {
                    t.Deal();
                }
                else
                {
                    t.Opening();
                }
                // The lighting follows the ends sent with the turn, not the chain: the 6 and 6
                // case lights only 5|6 though the chain's ends are 3 and 4.
                t.Turn(3, first, left, right);
                PlayerLoop.Run(0.1f);
                Assert.All(lit, c => Assert.True(Shown(Hand + c + "/light")));
                Assert.All(dark, c => Assert.True(Shown(Hand + c + "/mask")));
                Assert.Equal("digit1", ClientSession.Find(Seat(0) + "m_UIScpH/m_CountdownRootGo/m_CountdownTxt/m_ImgTextAry[0]").GetComponent<Image>().sprite.name);
                Assert.Equal("digit5", ClientSession.Find(Seat(0) + "m_UIScpH/m_CountdownRootGo/m_CountdownTxt/m_ImgTextAry[1]").GetComponent<Image>().sprite.name);
                // At the full 15000 of 15000 ms the card timer bar is 490 wide.
                Assert.Equal(490f, ClientSession.Find(Seat(0) + "m_CardScpH/m_CardTimerImg").GetComponent<RectTransform>().sizeDelta.x);
            }
        }

        [Fact]
        public void OnlyTheSeatWhoseTurnRunsShowsItsCardTimer()
        {
            using (var t = new InRoom())
            {
                t.Deal();
                // Dan's turn with 1000 ms left of 15000.
                t.Game(UIGame42Root.SUB_TURN, new { chair = 0, leftTime = 1000, totalTime = 15000, isFirst = true, left = -1, right = -1 });
                // Dan is at place 1, the only seat showing a timer.
                Assert.Equal(new[] { false, true, false, false }, new[] { 0, 1, 2, 3 }.Select(p => Shown(Seat(p) + "m_CardScpH/m_CardTimerImg")));
                PlayerLoop.Run(1.5f);
                // After 1.5 s the 1 s left has run out and no seat shows a timer.
                Assert.All(new[] { 0, 1, 2, 3 }, p => Assert.False(Shown(Seat(p) + "m_CardScpH/m_CardTimerImg")));
            }
        }

        [Fact]
        public void TheFirstTileDraggedToTheTableGoesInTheMiddle()
        {
            using (var t = new InRoom())
            {
                t.Deal();
                t.Turn(3, true, -1, -1);
                // Drag tile 4|4 300 units up with no sideways move.
                t.S.Do("drag " + Hand + "44 0 300");
                PlayerLoop.Run(1f);
                // The first tile is sent with connectType 0 and placed at the chain's origin.
                Assert.Equal("{\"card\":44,\"connectType\":0,\"isLeft\":false}", t.Sent(UIGame42Root.SUB_PUT_CARD));
                Assert.Equal(Vector2.zero, At("44"));
            }
        }

        // 3|5 dragged toward the left end joins it with its 3; 1|4 toward the right joins with its 4.
        [Theory]
        [InlineData(35, -350, true, "{\"card\":35,\"connectType\":1,\"isLeft\":true}", -100f)]
        [InlineData(14, 150, false, "{\"card\":14,\"connectType\":1,\"isLeft\":false}", 200f)]
        public void ATileDraggedToAMatchingEndIsPlacedAndSent(int card, float dx, bool isLeft, string sent, float x)
        {
            using (var t = new InRoom())
            {
                // Opening leaves 3|3 at x 0 and 3|4 at x 100, with ends 3 and 4.
                t.Opening();
                t.Turn(3, false, 3, 4);
                t.S.Do("drag " + Hand + card + " " + dx + " 300");
                PlayerLoop.Run(1f);
                Assert.Equal(sent, t.Sent(UIGame42Root.SUB_PUT_CARD));
                // The tile is placed as soon as it is dropped, before the server confirms it.
                Assert.Equal(x, At(card.ToString()).x);
                Assert.False(Shown(Hand + card));

                // The chains the server would send back after the play, with Ann's tile owned by
                // chair 3.
                object[] left = isLeft ? new[] { Tile(card, 1, 3) } : new object[0];
                object[] right = isLeft ? new[] { Tile(34, 2, 1) } : new[] { Tile(34, 2, 1), Tile(card, 1, 3) };
                t.Put(3, card, isLeft, left, right);
                // The confirmation leaves the tile where the drop placed it and takes it out of
                // Ann's hand.
                Assert.Equal(x, At(card.ToString()).x);
                Assert.DoesNotContain(card, UIGame42Root.Instance.GetMyHandCards());
            }
        }

        // Each row holds 10 units (a tile across 2, a double 1); a full row turns up on the left and
        // down on the right, and the row after a corner runs back.
        [Fact]
        public void OtherPlayersTilesFlyOntoTheChainAndTurnItsCorners()
        {
            using (var t = new InRoom())
            {
                t.Opening();
                Assert.Equal(Vector2.zero, At("33"));
                Assert.Equal(new Vector2(100, 0), At("34"));
                // Place 2 is chair 1, Bob, who went from 7 tiles to 6 by playing 3|4.
                Assert.Equal("6", TextOf(Seat(2) + "m_CardScpH/m_HandCardCnt/m_HandCardCntTxt"));

                object[] left = { Tile(35, 1, 0), Tile(55, 0, 1), Tile(25, 2, 2), Tile(26, 1, 0), Tile(16, 2, 1), Tile(11, 0, 2) };
                object[] right = { Tile(34, 2, 1), Tile(45, 2, 0), Tile(15, 1, 1), Tile(14, 2, 2), Tile(24, 1, 0), Tile(23, 2, 1), Tile(36, 2, 2) };
                // Table info with every chair null and five tiles a side restores the chain before
                // the next three plays.
                t.Game(UIGame42Root.SUB_TABLE_INFO, new { gameNum = 6, chairs = new object[4], members = new[] { Member(0, "10", "Dan"), Member(1, "9", "Bob"), Member(2, "11", "Cid"), Member(3, "7", "Ann") },
                    midCard = Tile(33, 0, 0), leftCards = left.Take(5).ToArray(), rightCards = right.Take(5).ToArray() });
                // Cid adds 1|1 on the left, Dan adds 2|3 on the right, then Bob adds 3|6 on the
                // right.
                t.Put(2, 11, true, left, right.Take(5).ToArray());
                t.Put(0, 23, false, left, right.Take(6).ToArray());
                t.Put(1, 36, false, left, right);

                // The left row ends with 1|6 at −500; the double 1|1 turns up to (−550, 100).
                Assert.Equal(new Vector2(-500, 0), At("16"));
                Assert.Equal(new Vector2(-550, 100), At("11"));
                // The right row ends with 2|4 at 500; 2|3 turns down to (550, −100) and 3|6 runs
                // back at (500, −200).
                Assert.Equal(new Vector2(500, 0), At("24"));
                Assert.Equal(new Vector2(550, -100), At("23"));
                Assert.Equal(new Vector2(500, -200), At("36"));
            }
        }

        [Fact]
        public void APassMarksTheSeatAndThePipsItLacks()
        {
            using (var t = new InRoom())
            {
                t.Opening();
                t.Turn(2, false, 3, 4);
                // Cid is chair 2, shown at place 3; the pips he lacks become his lack sprites.
                t.Game(UIGame42Root.SUB_PASS, new { chair = 2, notHaveDice = new[] { 3, 4 } });
                Assert.True(Shown(Seat(3) + "m_UIScpH/m_PassRoot"));
                // A pass hides that seat's turn countdown.
                Assert.False(Shown(Seat(3) + "m_UIScpH/m_CountdownRootGo/m_CountdownTxt"));
                Assert.Equal(new[] { "lack3", "lack4" }, new[] { 0, 1 }.Select(i => ClientSession.Find(Seat(3) + "m_LackScpH/m_LackImgAry[" + i + "]").GetComponent<Image>().sprite.name));
            }
        }

        // Eight halves show each pip: the tracker counts down those in Ann's hand and on the table.
        [Fact]
        public void TheTrackerCountsThePipsLeftAndListsTheTilesOfAPip()
        {
            using (var t = new InRoom())
            {
                t.Opening();
                PlayerLoop.Run(2f);
                // Hand 0|0 1|3 2|3 3|5 4|4 5|6 1|4, table 3|3 3|4.
                Assert.Equal(new[] { "6", "6", "7", "2", "4", "6", "7" }, Enumerable.Range(0, 7).Select(i => TextOf(Tracker + i + "/count")));

                t.S.Do("click " + Tracker + "4");
                // Clicking pip 4 lists every tile with a 4 in id order, 0|4 being named "4".
                Assert.Equal(new[] { "4", "14", "24", "34", "44", "45", "46" }, ClientSession.Find(Tracker + "info").transform.Cast<Transform>().Select(c => c.name));
                Assert.True(ClientSession.Find(Tracker + "roo_select/4").GetComponent<Image>().enabled);
                Assert.Equal("pip6", ClientSession.Find(Tracker + "info/46/front/down").GetComponent<Image>().sprite.name);
                // Tiles already seen are masked: 3|4 is on the table, while 4|6 is not seen and
                // stays unmasked.
                Assert.True(Shown(Tracker + "info/34/mask"));
                Assert.False(Shown(Tracker + "info/46/mask"));
                // The full-screen mask closes the tile list.
                t.S.Do("click " + Table + "m_FullScreenMaskBtn");
                Assert.False(Shown(Tracker + "info"));
            }
        }

        [Fact]
        public void TheResultRunsTheChipsAndShowsTheTilesLeft()
        {
            using (var t = new InRoom())
            {
                t.Opening();
                t.Game(UIGame42Root.SUB_RESULT, new { winner = 3, fee = 100, allBet = 400, players = new[] {
                    new { CharId = 0, playerid = "10", nickName = "Dan", finalJetton = 4900L, allPacketJetton = 4900L, holeCards = new[] { 2, 46 } },
                    new { CharId = 3, playerid = "7", nickName = "Ann", finalJetton = 20300L, allPacketJetton = 20300L, holeCards = new[] { 0 } } } });
                // Dan at place 1 ends 100 down: 4,900 − 5,000 shows as −100 while his chips fly.
                Assert.True(Shown(Seat(1) + "m_UIScpH/m_FlyChips[0]"));
                Assert.Equal("-100", TextOf(Seat(1) + "m_UIScpH/m_ChipsWinTxt"));
                PlayerLoop.Run(1.5f);
                // After the chip animation the seats show the final amounts.
                Assert.Equal("20,300", TextOf(Seat(0) + "m_UIScpH/m_ChipsTxt"));
                Assert.Equal("4,900", TextOf(Seat(1) + "m_UIScpH/m_ChipsTxt"));
                // Dan's leftover tiles 0|2 and 4|6 are shown at his seat.
                Assert.True(Shown(Seat(1) + "m_CardScpH/Display/2"));
                Assert.True(Shown(Seat(1) + "m_CardScpH/Display/46"));
                Assert.Equal(new Vector2(12, -55), ClientSession.Find(Tracker.TrimEnd('/')).GetComponent<RectTransform>().anchoredPosition);
                PlayerLoop.Run(0.5f);
                // The win tip shows for Ann after a further half second and is cleared when the
                // next deal starts.
                Assert.True(Shown(Seat(0) + "m_UIScpH/m_WinTipRoot"));
                t.Deal();
                Assert.False(Shown(Seat(0) + "m_UIScpH/m_WinTipRoot"));
            }
        }

        [Fact]
        public void TheHistoryPageKeepsEveryMoveFromTheFirstSitDown()
        {
            using (var t = new InRoom())
            {
                t.Opening();
                t.Game(UIGame42Root.SUB_PASS, new { chair = 2, notHaveDice = new[] { 3 } });
                // The pass and stand-up messages each add one history line for Cid.
                t.Game(UIGame42Root.SUB_STANDUP, new { chair = 2 });
                t.S.Do("click " + Root + "m_ForUI/m_BackBtnH");
                t.S.Do("click DyUIRoot/UIGame42BackPage/m_HistoryBtn");
                t.S.Frames(1);
                // Plays show the units digit, then the tens: 3|4 becomes "4 / 3". The history
                // starts at Ann's sit-down, and gameNum 6 adds a header.
                Assert.Equal("Ann sat down\n\n--- Game 6 ---\n\nDan played 3 / 3\nBob played 4 / 3\nCid passed\nCid stood up", TextOf("DyUIRoot/Game14HistoryPage/m_HistoryTxt"));
                t.S.Do("click DyUIRoot/Game14HistoryPage/m_CloseBtn");
                t.S.Frames(1);
                Assert.False(Shown("DyUIRoot/Game14HistoryPage"));

                // 55 more moves: the page keeps the last 50, oldest first.
                for (int card = 10; card < 65; card++)
                {
                    t.Game(UIGame42Root.SUB_PUT_CARD, new { chair = 3, card, isLeft = false, midCard = Tile(33, 0, 0), leftCards = new object[0], rightCards = new object[0] });
                }
                t.S.Do("click " + Root + "m_ForUI/m_BackBtnH");
                t.S.Do("click DyUIRoot/UIGame42BackPage/m_HistoryBtn");
                t.S.Frames(1);
                string[] lines = TextOf("DyUIRoot/Game14HistoryPage/m_HistoryTxt").Split('\n');
                Assert.Equal(50, lines.Length);
                // Cards 10 to 64 make 55 plays; the last 50 are cards 15 to 64, so the first line
                // is 15 as "5 / 1" and the last is 64 as "4 / 6".
                Assert.Equal("Ann played 5 / 1", lines[0]);
                Assert.Equal("Ann played 4 / 6", lines[49]);
            }
        }

        [Fact]
        public void TheRulesAndAPlayersProfileOpenAndClose()
        {
            using (var t = new InRoom())
            {
                t.S.Do("click " + Root + "m_ForUI/m_BackBtnH");
                t.S.Do("click DyUIRoot/UIGame42BackPage/m_RuleBtn");
                // The rules page opens on its first dragon sprite.
                Assert.Equal("m_DragonSprites[0]", ClientSession.Find("DyUIRoot/UIGame42RulePage/m_ViewForDragon/m_DragonImage").GetComponent<Image>().sprite.name);
                t.S.Do("click DyUIRoot/UIGame42RulePage/m_RuleCloseButton");
                PlayerLoop.Run(1f);
                Assert.False(Shown("DyUIRoot/UIGame42RulePage"));

                // Place 2 is chair 1, Bob, whose 5,000 chips and icon "3" come from Member's
                // defaults.
                t.S.Do("click " + Seat(2) + "m_UIScpH/m_HeadBtn");
                Assert.Equal("Bob", TextOf("DyUIRoot/UIGame42ProfilePage/m_PlayerNameTxtH"));
                Assert.Equal("5,000", TextOf("DyUIRoot/UIGame42ProfilePage/m_CurChipsTxtH"));
                Assert.Equal("actor_head_3", ClientSession.Find("DyUIRoot/UIGame42ProfilePage/m_HeadImgH").GetComponent<Image>().sprite.name);
                t.S.Do("click DyUIRoot/UIGame42ProfilePage/m_CloseBtnH");
                PlayerLoop.Run(1f);
                Assert.False(Shown("DyUIRoot/UIGame42ProfilePage"));
            }
        }
    }
}
