/*
 * Drives the lobby's secondary pages (jackpot, hand history, quick seat, bank records, bonus)
 * through a ClientSession, and a download overlay apart from them. Most tests log in with InLobby,
 * click a lobby button and check the exact JSON request the client sends. They then answer with a
 * canned server reply and read the resulting UI by hierarchy path. A page's removal is asserted
 * only after one frame, because a destroyed Unity object goes away at the end of the frame. The
 * download overlay test builds its own scene objects and runs without a server connection.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LobbyPageTests
    {
        /// <summary>
        /// If Find yields null the GetComponent call throws, so a missing element fails the test
        /// instead of comparing as empty text.
        /// </summary>
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// A missing object counts as not shown, so one check covers both hidden and destroyed
        /// elements; activeInHierarchy is also false when any parent is inactive.
        /// </summary>
        static bool Shown(string path) => ClientSession.Find(path) != null && ClientSession.Find(path).activeInHierarchy;

        // The lobby after a login with an empty game list.
        static ClientSession InLobby()
        {
            var s = new ClientSession();
            // The click below needs the login page to exist, so the flow blocks until it does.
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            // The login reply offers games 4 and 5, and the later requests in these tests carry
            // gameid 4.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":5000},\"gameId\":[4,5]}}", () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            // An empty game-list body is enough to bring up the lobby page, which is what the wait
            // condition checks.
            s.Reply("{\"cmd\":3,\"body\":{}}", () => ClientSession.Page<UILobby>("LobbyPage") != null);
            return s;
        }

        [Fact]
        public void JackpotWinnersListNewestFirstPerHandAndGame()
        {
            using (var s = InLobby())
            {
                // Opening the jackpot page sends command 60 for game 4 and shows a wait circle
                // until the reply is applied.
                s.Do("click DyUIRoot/LobbyPage/mJackpotButton");
                Assert.Equal("{\"cmd\":60,\"gameid\":\"4\"}", s.Received(60));
                Assert.True(Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                // Two groups: type 1 with two winners, type 2 with none; the wait circle hides
                // once the reply is applied.
                s.Reply("{\"cmd\":60,\"body\":{\"jackpotGroupList\":[{\"jackPotType\":1,\"nextSaveIndex\":1,\"itemList\":[" +
                        "{\"date\":\"05-01\",\"name\":\"Ann\",\"win\":900,\"roomId\":3},{\"date\":\"04-30\",\"name\":\"Bob\",\"win\":700,\"roomId\":8}]}," +
                        "{\"jackPotType\":2,\"nextSaveIndex\":0,\"itemList\":[]}]}}", () => !Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                // Rows keep the reply's item order, so the first item fills row 0 and the second
                // row 1; row 2 stays hidden because the group has two items.
                Assert.Equal("Ann", TextOf("DyUIRoot/JackpotPage/mContent[0]/name"));
                Assert.Equal("Bob", TextOf("DyUIRoot/JackpotPage/mContent[1]/name"));
                Assert.Equal("Royal Flush", TextOf("DyUIRoot/JackpotPage/mContent[1]/prize"));
                Assert.False(Shown("DyUIRoot/JackpotPage/mContent[2]"));

                // The second tab selects the empty type-2 group, so even row 0 is hidden.
                s.Do("click DyUIRoot/JackpotPage/mTapBar[1]");
                Assert.False(Shown("DyUIRoot/JackpotPage/mContent[0]"));

                // Switching game resends command 60 for game 5; an empty group list still ends the
                // wait and relabels the first tab for that game.
                s.Do("click DyUIRoot/JackpotPage/mDuominoButton");
                Assert.Equal("{\"cmd\":60,\"gameid\":\"5\"}", s.Received(60));
                s.Reply("{\"cmd\":60,\"body\":{\"jackpotGroupList\":[]}}", () => !Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                Assert.Equal("Six Gods", TextOf("DyUIRoot/JackpotPage/mTapBar[0]/Text"));
                s.Do("click DyUIRoot/JackpotPage/mBackButton");
                // Closing takes effect at frame end, so the lookup waits one frame.
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/JackpotPage"));
            }
        }

        [Fact]
        public void HandHistoryShowsTheNewestHandWithItsSeatsAndAnotherOnClick()
        {
            using (var s = InLobby())
            {
                // The history request is command 49 for game 4; the wait tips page shows and the
                // left list stays hidden until the reply arrives.
                s.Do("click DyUIRoot/LobbyPage/mHistoryButton");
                Assert.Equal("{\"cmd\":49,\"gameid\":\"4\"}", s.Received(49));
                Assert.True(Shown("DyUIRoot/waitTipsPage"));
                Assert.False(Shown("DyUIRoot/HistoryPage/mLeftRoot"));
                // Older hand: time 0, room 7 of type 4, five seats, blinds 1500/3000, three public
                // cards, seen from chair 2 with players in chairs 0 and 4.
                string older = "{\"uniqueId\":\"A1\",\"time\":0,\"roomId\":7,\"roomType\":4,\"mxPlayer\":5,\"smallBlindCount\":1500,\"bigBlindCount\":3000,\"publicCardList\":[12,25,38],\"selfChair\":2,\"Button\":0," +
                               "\"memList\":[{\"iChairId\":0,\"bIsSet\":true,\"name\":\"Bob\",\"handCards\":[1,2]},{\"iChairId\":4,\"bIsSet\":true,\"name\":\"Ann\",\"handCards\":[3,4]}]}";
                // Newer hand: 86400 seconds later, room 42 of type 0, a bought jackpot of 5, no
                // cards and no players.
                string newer = "{\"uniqueId\":\"B2\",\"time\":86400,\"roomId\":42,\"roomType\":0,\"mxPlayer\":9,\"smallBlindCount\":50,\"bigBlindCount\":100,\"JackPot\":5,\"publicCardList\":[],\"selfChair\":0,\"Button\":1,\"memList\":[]}";
                // Quote turns each hand into a JSON string inside the histories array, so the
                // client has to parse every entry a second time.
                s.Reply("{\"cmd\":49,\"body\":{\"histories\":[" + Quote(older) + "," + Quote(newer) + "]}}", () => Shown("DyUIRoot/HistoryPage/mLeftRoot"));
                Assert.False(Shown("DyUIRoot/waitTipsPage"));
                // The newer hand takes row 0 although it comes second in the reply, and it is also
                // the hand the right side shows first.
                Assert.Equal("1970-01-02  07:00", TextOf("DyUIRoot/HistoryPage/mLeftRoot/Items/0/mDateText"));
                Assert.Equal("Hand #B2", TextOf(Hand + "mGameUniqueId"));
                // Room type 0 gives the Smallest label and the room id is padded to three digits,
                // so 42 becomes 042.
                Assert.Equal("Table Smallest 042", TextOf(Hand + "mRoomInfoIDText"));
                Assert.Equal("Bought Jackpot : 5", TextOf(Hand + "mJackpotValue"));

                s.Do("click DyUIRoot/HistoryPage/mLeftRoot/Items/1");
                Assert.Equal("Table VIP 007", TextOf(Hand + "mRoomInfoIDText"));
                // Blinds are shortened by thousands: 1500 becomes 1.5k and 3000 becomes 3k.
                Assert.Equal("1.5k/3k", TextOf(Hand + "mRoomInfoValueText"));
                // Card values map to sprite names card_N, so the third card, 38, shows card_38;
                // the fourth slot is hidden because only three cards were dealt.
                Assert.Equal("card_38", ClientSession.Find(Hand + "mPublicPokerArray[2]").GetComponent<Image>().sprite.name);
                Assert.False(Shown(Hand + "mPublicPokerArray[3]"));
                Assert.False(Shown(Hand + "Seats/1"));
                // Seen from chair 2 of 5: chair 0 sits at the table's fourth open seat, chair 4 at the third.
                Assert.Equal("Bob", TextOf(Hand + "Seats/5/mPokerRootObj/mUIGame4PlayerPokerGame/mNameText"));
                Assert.Equal("Ann", TextOf(Hand + "Seats/4/mPokerRootObj/mUIGame4PlayerPokerGame/mNameText"));
            }
        }

        /// <summary>
        /// Path prefix of the hand detail on the right. Being a const member, it can be used by
        /// tests placed above it.
        /// </summary>
        const string Hand = "DyUIRoot/HistoryPage/mRightRoot/";

        [Fact]
        public void AnEmptyHandHistoryShowsNoRowsAndNoHand()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mHistoryButton");
                s.Received(49);
                // An empty histories array must still end the wait, which is the only signal this
                // test waits on.
                s.Reply("{\"cmd\":49,\"body\":{\"histories\":[]}}", () => !Shown("DyUIRoot/waitTipsPage"));
                Assert.False(Shown("DyUIRoot/HistoryPage/mLeftRoot/Items/0"));
                Assert.False(Shown(Hand + "Seats/0"));
                Assert.False(Shown(Hand + "mPublicPokerArray[0]"));
            }
        }

        /// <summary>
        /// Escapes double quotes only, so {"a":1} becomes "{\"a\":1}"; backslashes in the input are
        /// left as they are.
        /// </summary>
        static string Quote(string json) => "\"" + json.Replace("\"", "\\\"") + "\"";

        [Fact]
        public void QuickSeatOffersOnlyOpenTablesAndSearchesTheChoice()
        {
            using (var s = InLobby())
            {
                // These indexes are static and outlive a page, so they are reset to give this test
                // known starting choices.
                UIQuickSeatPage.sTableLimitIndex = 0;
                UIQuickSeatPage.sPlayerLimitIndex = 0;
                UIQuickSeatPage.sSpeedLimitIndex = 0;
                // Opening the page sends command 61 and then command 62, both for game 4.
                s.Do("click DyUIRoot/LobbyPage/mQuickSeatButton");
                Assert.Equal("{\"cmd\":61,\"gameid\":\"4\"}", s.Received(61));
                Assert.Equal("{\"cmd\":62,\"gameid\":\"4\"}", s.Received(62));
                // Open tables: type 2 with 6 fast or 9 slow seats, and type 3 with 5 slow seats;
                // the wait ends once player option 0 is hidden.
                s.Reply("{\"cmd\":61,\"body\":{\"gameid\":\"4\",\"openThings\":[{\"roomType\":2,\"maxPlayer\":6,\"isFast\":true},{\"roomType\":2,\"maxPlayer\":9,\"isFast\":false},{\"roomType\":3,\"maxPlayer\":5,\"isFast\":false}]}}",
                    () => !Shown("DyUIRoot/QuickSeatPage/Players/0"));
                // Only seat counts offered by an open type-2 table stay visible. Option indexes
                // equal maxPlayer minus two: 6 is option 4 and 9 is option 7.
                Assert.True(Shown("DyUIRoot/QuickSeatPage/Players/4") && Shown("DyUIRoot/QuickSeatPage/Players/7"));
                Assert.False(Shown("DyUIRoot/QuickSeatPage/Players/3"));
                // The reset choice 0 moves to the first open one, player option 4. Six-seat tables
                // are only fast, so speed option 1 is chosen and speed option 0 is hidden.
                Assert.Equal(4, UIQuickSeatPage.sPlayerLimitIndex);
                Assert.Equal(1, UIQuickSeatPage.sSpeedLimitIndex);
                Assert.False(Shown("DyUIRoot/QuickSeatPage/Speed/0"));
                Assert.Equal(new[] { "Small", "6", "Fast" }, new[] { TextOf("DyUIRoot/QuickSeatPage/Table/0/Text"), TextOf("DyUIRoot/QuickSeatPage/Players/4/Text"), TextOf("DyUIRoot/QuickSeatPage/Speed/1/Text") });

                // Searching disables the button and sends command 63 with the chosen type, the
                // seat count and isFast as 1.
                s.Do("click DyUIRoot/QuickSeatPage/mSearchBtn");
                Assert.False(ClientSession.Find("DyUIRoot/QuickSeatPage/mSearchBtn").GetComponent<Button>().enabled);
                Assert.Equal("{\"cmd\":63,\"gameid\":\"4\",\"roomType\":2,\"maxPlayer\":6,\"isFast\":1}", s.Received(63));

                // Choosing table type 3 reselects its only offer: 5 seats, option 3, with the slow
                // speed, option 0.
                s.Do("click DyUIRoot/QuickSeatPage/Table/1");
                Assert.Equal(3, UIQuickSeatPage.sPlayerLimitIndex);
                Assert.Equal(0, UIQuickSeatPage.sSpeedLimitIndex);
            }
        }

        [Fact]
        public void BankRecordsListTheDaysAndADayShowsItsRecords()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mBankRecordButton");
                // The first bank request carries an empty date and page 1.
                Assert.Equal("{\"cmd\":67,\"date\":\"\",\"page\":1}", s.Received(67));
                s.Reply("{\"cmd\":67,\"body\":{\"records\":[{\"time\":\"2024-05-01 13:20\",\"amount\":1500},{\"time\":\"2024-04-30 09:00\",\"amount\":-200}]}}",
                    () => Shown("DyUIRoot/BankRecordPageVertical/Rows/0"));
                // Amounts get thousands separators, so 1500 shows as 1,500; the two records fill
                // rows 0 and 1 and leave row 2 hidden.
                Assert.Equal("1,500", TextOf("DyUIRoot/BankRecordPageVertical/Rows/0/amount"));
                Assert.False(Shown("DyUIRoot/BankRecordPageVertical/Rows/2"));
                // A row's detail button resends command 67 with the date part of that record's
                // time and page 1.
                s.Do("click DyUIRoot/BankRecordPageVertical/Rows/0/detail");
                Assert.Equal("{\"cmd\":67,\"date\":\"2024-05-01\",\"page\":1}", s.Received(67));
            }
        }

        [Fact]
        public void BonusPageOpensFromTheLobbyAndCloses()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mBonusButton");
                Assert.True(Shown("DyUIRoot/BonusPage"));
                s.Do("click DyUIRoot/BonusPage/mBackButton");
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/BonusPage"));
            }
        }

        [Fact]
        public void DownloadOverlayShowsTheItemAndItsProgress()
        {
            // connect: false opens no server link; the overlay is driven only through its static
            // calls.
            using (var s = new ClientSession(connect: false))
            {
                // GShow is given an item laid out as Lobby_v, then the item, then Display with a
                // Frame child and a UIDoItemDownpageDispayItem, so the test builds that chain by
                // hand.
                var lobby = new GameObject("Lobby_v", typeof(RectTransform));
                var item = new GameObject("17", typeof(RectTransform));
                item.transform.SetParent(lobby.transform, false);
                var display = new GameObject("Display", typeof(RectTransform));
                display.transform.SetParent(item.transform, false);
                new GameObject("Frame", typeof(RectTransform)).transform.SetParent(display.transform, false);
                display.AddComponent<UIDoItemDownpageDispayItem>();

                UIDoItemDownPageScp.GShow(item);
                // Showing the same item twice must leave a single copy in the display area.
                UIDoItemDownPageScp.GShow(item);
                Transform area = ClientSession.Find("DyUIRoot/UIDoItemDownPage/m_DisareaTfV").transform;
                Assert.Equal(1, area.childCount);
                Assert.True(area.GetChild(0).GetChild(0).gameObject.activeSelf);
                // The percentage is truncated, not rounded: 0.456 shows 45, not 46.
                UIDoItemDownPageScp.SetProgress(0.456f);
                Assert.Equal("45% loading...", TextOf("DyUIRoot/UIDoItemDownPage/m_ProcessTxtV"));
                // Values above 1 are clamped, so 3 leaves the slider at 1.
                UIDoItemDownPageScp.SetProgress(3f);
                Assert.Equal(1f, ClientSession.Find("DyUIRoot/UIDoItemDownPage/m_SliderH").GetComponent<Slider>().value);
                UIDoItemDownPageScp.Dispose();
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/UIDoItemDownPage"));
            }
        }
    }
}
