/*
 * Drives the Game 7 client through a scripted ClientSession. Each test logs in, enters a room
 * built from a JSON snapshot, feeds server game messages and UI clicks, and then checks the
 * resulting hierarchy by path. The Table helper owns one session per test. It counts game-message
 * events so that Game can wait until each message is taken, and Sent reads back the next outgoing
 * game message. Snapshot, RoomEnter, Message and Bet build the server JSON by string
 * concatenation, nesting the room snapshot and each message pack as JSON-encoded strings. Clicks
 * that send a message are each paired with a Sent or Received call that consumes it.
 */
using System.Linq;
using System.Text.Json;
using Game7;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Game 7, the number game: Ann (id "7", 12,345 chips) at a 24-, 36- or 50-ball table.
    public class Game7Tests
    {
        /// <summary>
        /// Every UI lookup in the tests starts under this prefix, and Buttons nests the bet-control
        /// bar inside it.
        /// </summary>
        const string Root = "DyUIRoot/UIGame7Root/";
        const string Buttons = Root + "mTableButtonsScp/";

        /// <summary>
        /// The result of Find is dereferenced without a null check, so a wrong path throws here
        /// instead of failing an assert.
        /// </summary>
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;
        /// <summary>
        /// The null-conditional on sprite lets an Image with no sprite yield null rather than
        /// throw.
        /// </summary>
        static string SpriteOf(string path) => ClientSession.Find(path).GetComponent<Image>().sprite?.name;
        /// <summary>
        /// A missing object and one inactive anywhere up its hierarchy both give false, so
        /// asserting False cannot tell a wrong path from a hidden object.
        /// </summary>
        static bool Shown(string path) => ClientSession.Find(path)?.activeInHierarchy == true;
        /// <summary>
        /// Each table size has its own chips item. For example, Cell(36, "7") is Root +
        /// "mTableChipsScp/mTableChipsItem36/mHorizontalRect/7", and side areas use names such as
        /// "red" or "dozen2" in place of a number.
        /// </summary>
        static string Cell(int table, string name) => Root + "mTableChipsScp/mTableChipsItem" + table + "/mHorizontalRect/" + name;

        // A room snapshot in the bet phase at sequence 10; odds and limits by bet type, the parts
        // each table lacks at 0. Straight bets go from 100 to 1,000, the others to 3,000 or 5,000.
        static string Snapshot(int table, long jetton = 12345, string notSure = "[]", string confirmed = "[]", int status = 1, int seq = 10)
        {
            // Any table other than 24 or 36 falls through to the third odds array.
            string odds = table == 24 ? "[23,1,1,1,0,2,0,3,3]" : table == 36 ? "[35,1,1,1,2,2,0,0,0]" : "[48,0,1,1,0,0,9,3,3]";
            // The notSure and confirmed values are spliced in verbatim, so they must already be
            // JSON arrays. The confirmed list fills both the own confirmBetLists and
            // allConfirmBetLists. Later asserts trace back to these values: curOpRemainSec 15000
            // is shown as "15", blindMin and blindMax give "100 - 5K", and evenLists [3,2] gives
            // "3 : 2".
            return "{\"gameStatus\":{\"gameStatus\":" + status + ",\"logicSeq\":" + seq + ",\"gameUniqueId\":\"7010\",\"curOpAllSce\":20000,\"curOpRemainSec\":15000," +
                "\"vedioAddress\":\"rtmp://127.0.0.1/live/" + table + "\",\"nowPlayer\":{\"playerid\":\"7\",\"playerNickName\":\"Ann\",\"jetton\":" + jetton +
                ",\"notSureBetList\":" + notSure + ",\"confirmBetLists\":" + confirmed + "},\"allConfirmBetLists\":" + confirmed +
                ",\"bigBallList\":{\"evenLists\":[3,2],\"bigLists\":[1,4],\"balls\":[5,12,30]}},\"blindMin\":100,\"blindMax\":5000," +
                "\"blindShow\":[100,500,1000,5000],\"odds\":" + odds + ",\"blindMinLists\":[100,100,100,100,100,100,100,100,100]," +
                "\"blindMaxLists\":[1000,5000,5000,5000,3000,3000,2000,4000,4000]}";
        }

        /// <summary>
        /// The snapshot is serialized a second time, so it travels as an escaped string inside
        /// fixRoomPrivate. Both roomid and roomtype carry the table size.
        /// </summary>
        static string RoomEnter(int table, string snapshot, bool reconnect = false) =>
            "{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"7\",\"roomid\":\"" + table + "\",\"isReconnect\":" + (reconnect ? "true" : "false") +
            ",\"roomInfo\":{\"roomtype\":" + table + ",\"fixRoomPrivate\":" + JsonSerializer.Serialize(snapshot) + "}}}";

        /// <summary>
        /// Command 6 wraps every game sub-command, and the pack is embedded as a string under
        /// privatedata. Sent unwraps outgoing messages the same way.
        /// </summary>
        static string Message(int subcmd, string pack) =>
            "{\"cmd\":6,\"gameid\":\"7\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":" + JsonSerializer.Serialize(pack) + "}}";

        /// <summary>
        /// Bet(0, 7, 500) gives {"betType":0,"betStart":7,"betCount":500}. Asserts compare this
        /// text with what the client sends, so property order and spacing here must match the
        /// client's output.
        /// </summary>
        static string Bet(int type, int start, long count) => "{\"betType\":" + type + ",\"betStart\":" + start + ",\"betCount\":" + count + "}";

        /// <summary>
        /// Owns one logged-in session seated at a table for the length of a using block.
        /// </summary>
        sealed class Table : System.IDisposable
        {
            /// <summary>
            /// Public so that tests can send non-game replies and run frames directly.
            /// </summary>
            public readonly ClientSession S;
            /// <summary>
            /// Counts every game-message event raised after the subscription in the constructor. It
            /// only grows.
            /// </summary>
            int m_Handled;

            /// <summary>
            /// The constructor logs in, reaches the home state and enters the room, each step
            /// waiting on a condition that shows the client processed that reply. The coin default
            /// equals the snapshot's default jetton.
            /// </summary>
            public Table(int table, string snapshot = null, long coin = 12345)
            {
                S = new ClientSession();
                S.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                S.Do("click DyUIRoot/LoginPage/mLoginButton");
                // Consumes the login request (command 1) that the click sent. Its contents are not
                // checked.
                S.Received(1);
                // The reply carries the account's coin and a gameId list that includes 7. It
                // returns once the account info is set.
                S.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":" + coin + "},\"gameId\":[4,5,7]}}",
                    () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                // An empty command 3 body is enough to move the app to CStateHome.
                S.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");
                // With no snapshot given, the room opens in the default bet phase at sequence 10.
                S.Reply(RoomEnter(table, snapshot ?? Snapshot(table)), () => UIGame7Root.Instance != null);
                S.Frames(2);
                // Subscribing only after room entry keeps the entry itself out of the count. The
                // handler ignores the id and data.
                GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, (id, data) => m_Handled++);
            }

            // Sends a game message and runs frames until the table has taken it.
            public void Game(int subcmd, string pack)
            {
                // The count is taken before sending, so the wait below ends on the first event
                // raised after this message.
                int handled = m_Handled;
                // The wait checks only that some game-message event fired, not what the table did
                // with the message.
                S.Reply(Message(subcmd, pack), () => m_Handled > handled);
            }

            // The private data of the next game message the client sends, which must have this sub-command.
            public string Sent(int subcmd)
            {
                // Takes the next outgoing command 6 message. The using block disposes the parsed
                // document before returning.
                using (JsonDocument doc = JsonDocument.Parse(S.Received(6)))
                {
                    // A different sub-command fails the test, so a refused action that sends
                    // nothing makes the next Sent see the following message instead.
                    Assert.Equal(subcmd, doc.RootElement.GetProperty("subcmd").GetInt32());
                    // Returns the inner JSON text, so callers can compare it with Bet output.
                    return doc.RootElement.GetProperty("body").GetProperty("privatedata").GetString();
                }
            }

            public void Click(string path) => S.Do("click " + path);

            /// <summary>
            /// Ending the session ends the client run for this test.
            /// </summary>
            public void Dispose() => S.Dispose();
        }

        [Theory]
        [InlineData(24, enTableType.T24, "24-Ball Roulette", "1", "bigEven", "Big even / odd")]
        [InlineData(36, enTableType.T36, "36-Ball Roulette", "1", "dozen3", "Dozen")]
        [InlineData(50, enTableType.T50, "50-Ball Roulette", "0", "head4", "Head")]
        public void EnteringARoomBuildsItsTable(int table, enTableType type, string title, string firstNumber, string sideCell, string payoutRow)
        {
            using (var t = new Table(table))
            {
                Assert.Equal(title, TextOf(Root + "mTextInfoScp/mTitleText"));
                Assert.Equal("mWheel" + table, SpriteOf(Root + "mWheelImage"));
                Assert.Equal(type, UIGame7Root.Instance.CurTableType);
                Transform cells = ClientSession.Find(Root + "mTableChipsScp/mTableChipsItem" + table + "/mHorizontalRect").transform;
                // Only children whose names parse as integers are counted, so side cells such as
                // "red" are excluded. The count must equal the ball count: 24, 36 or 50.
                Assert.Equal(table, cells.Cast<Transform>().Count(c => int.TryParse(c.name, out _)));
                // The 50-ball grid starts at "0", while the other two start at "1".
                Assert.Equal(firstNumber, cells.GetChild(0).name);
                Assert.True(Shown(Cell(table, sideCell)));
                // Only the current table's chips item exists, not one for every table size.
                Assert.Single(Object.FindObjectsOfType<UIGame7TableChipsItem>());
                // The jetton 12345 is shown with a thousands separator.
                Assert.Equal("12,345", TextOf(Root + "mTextInfoScp/mBalanceText"));
                // blindMin 100 and blindMax 5000 become "100 - 5K".
                Assert.Equal("100 - 5K", TextOf(Root + "mTextInfoScp/mLimitText"));
                // The remaining time 15000 is shown as whole seconds.
                Assert.Equal("15", TextOf(Root + "mTextInfoScp/mCountText"));
                // Chip buttons are named after the blindShow values, in order.
                Assert.Equal(new[] { "100", "500", "1000", "5000" }, ClientSession.Find(Buttons + "mChipsContent").transform.Cast<Transform>().Select(c => c.name));
                // The first chip is preselected, so a cell click with no chip chosen bets 100.
                Assert.Equal("mSelectedSprite", SpriteOf(Buttons + "mChipsContent/100"));
                Assert.Contains(ClientSession.Find(Root + "mDataBaseScp/Payout/mContentH").GetComponentsInChildren<Text>(), x => x.text == payoutRow);
                // The stream address comes from the snapshot's vedioAddress.
                Assert.Equal("rtmp://127.0.0.1/live/" + table, Object.FindObjectOfType<UIGame7LiveStream>().Address);
            }
        }

        [Fact]
        public void ACellClickSendsTheBetAndTheEchoPutsTheStakeOnIt()
        {
            using (var t = new Table(36))
            {
                // Picks the 500 chip before betting.
                t.Click(Buttons + "mChipsContent/500");
                t.Click(Cell(36, "7"));
                // The click sends sub-command 2, but the stake is not drawn until the echo below
                // arrives.
                Assert.Equal(Bet(0, 7, 500), t.Sent(2));
                // Same player id, so this echo is treated as the own bet.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 7, 500) + ",\"totalJetton\":12345,\"logicSeq\":11}");
                Assert.Equal("500", TextOf(Cell(36, "7") + "/Own"));
                // The chip sprite index 1 matches 500's position in blindShow.
                Assert.Equal("mChipsSprite[1]", SpriteOf(Cell(36, "7") + "/Chip"));
                Assert.Equal("mBlueBkgSprite", SpriteOf(Cell(36, "7")));
                Assert.Equal("500", TextOf(Root + "mTextInfoScp/mTotalBetText"));
                // Once an unconfirmed stake exists, Confirm appears and Same is hidden.
                Assert.True(Shown(Buttons + "mConfirmButton"));
                Assert.False(Shown(Buttons + "mSameButton"));

                // Another player's bet echo changes nothing here.
                t.Game(2, "{\"playerid\":\"9\",\"bet\":" + Bet(0, 8, 500) + ",\"totalJetton\":1,\"logicSeq\":12}");
                // The other player's bet on 8 leaves the own-stake text empty.
                Assert.Equal(string.Empty, TextOf(Cell(36, "8") + "/Own"));

                // An own bet no cell takes (the dozen of 0) still counts into the totals.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(4, 0, 100) + ",\"totalJetton\":11745,\"logicSeq\":13}");
                // The total counts the 100 on a bet with no cell: 500 + 100 = 600.
                Assert.Equal("600", TextOf(Root + "mTextInfoScp/mTotalBetText"));
                // The balance follows the own echo's totalJetton, 11745. The earlier echo's 12345
                // had left it unchanged.
                Assert.Equal("11,745", TextOf(Root + "mTextInfoScp/mBalanceText"));
            }
        }

        // Each side cell sends its bet type and start number, and the echo of that bet lands on it.
        [Theory]
        [InlineData(36, "red", 1, 1)]
        [InlineData(36, "black", 1, 2)]
        [InlineData(36, "big", 2, 24)]
        [InlineData(36, "column3", 5, 3)]
        [InlineData(36, "dozen2", 4, 13)]
        [InlineData(24, "bigEven", 7, 24)]
        [InlineData(24, "smallOdd", 8, 1)]
        [InlineData(50, "0", 0, 50)]
        [InlineData(50, "49", 0, 49)]
        [InlineData(50, "big", 2, 25)]
        [InlineData(50, "head3", 6, 30)]
        [InlineData(50, "bigOdd", 7, 25)]
        public void CellsAndServerBetsMapOntoEachOther(int table, string cell, int type, int start)
        {
            using (var t = new Table(table))
            {
                // Uses the preselected 100 chip. Cells map onto bet types as follows: on the 36
                // table "dozen2" sends type 4 from 13, and on the 50 table the "0" cell sends type
                // 0 with start 50.
                t.Click(Cell(table, cell));
                Assert.Equal(Bet(type, start, 100), t.Sent(2));
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(type, start, 100) + ",\"totalJetton\":12345,\"logicSeq\":11}");
                // The echo of the same type and start lands back on the clicked cell.
                Assert.Equal("100", TextOf(Cell(table, cell) + "/Own"));
            }
        }

        [Fact]
        public void BetsOutsideTheLimitsOrTheBalanceAreRefusedWithATip()
        {
            // The room starts with 1,200 chips and an unconfirmed 500 on number 7.
            using (var t = new Table(36, Snapshot(36, jetton: 1200, notSure: "[" + Bet(0, 7, 500) + "]")))
            {
                // The unconfirmed 500 stays apart from the balance, so 500 more still fits in 1,200.
                Assert.Equal("1,200", TextOf(Root + "mTextInfoScp/mBalanceText"));
                Assert.Equal("500", TextOf(Cell(36, "7") + "/Own"));
                t.Click(Buttons + "mChipsContent/1000");
                t.Click(Cell(36, "7"));
                // The 1000 chip would make 500 + 1000 = 1500, over the 1,200 chips and the 1,000
                // straight limit alike. The chips tip is the one shown.
                Assert.Equal("You do not have enough chips.", TextOf(Root + "mTableTipsScp/mText"));
                t.Click(Buttons + "mChipsContent/500");
                t.Click(Cell(36, "7"));
                // Here 500 + 500 = 1000 fits both the balance and the limit, so the bet is sent.
                Assert.Equal(Bet(0, 7, 500), t.Sent(2));
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 7, 500) + ",\"totalJetton\":1200,\"logicSeq\":11}");

                // A third chip would take the straight bet past 1,000; doubling would too.
                t.Click(Buttons + "mChipsContent/100");
                t.Click(Cell(36, "7"));
                // 1000 + 100 = 1100 still fits in 1,200 chips but passes blindMaxLists' first
                // entry, 1000. The limit is written as "1K".
                Assert.Equal("A bet here must be between 100 and 1K.", TextOf(Root + "mTableTipsScp/mText"));
                t.Click(Buttons + "m2xButton");
                t.Click(Cell(36, "red"));
                // Sent expects sub-command 2 here, so this also checks that the refused double
                // sent no message. Red's own limit of 5000 lets its 100 through.
                Assert.Equal(Bet(1, 1, 100), t.Sent(2));
            }
        }

        [Fact]
        public void DoubleUndoClearAndSameReplaceTheUnconfirmedStakes()
        {
            using (var t = new Table(36))
            {
                // The two own echoes seed stakes of 100 on number 7 and on red without any clicks.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 7, 100) + ",\"totalJetton\":12345,\"logicSeq\":11}");
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(1, 1, 100) + ",\"totalJetton\":12345,\"logicSeq\":12}");

                t.Click(Buttons + "m2xButton");
                // The double request is sub-command 3. Its body is not checked.
                t.Sent(3);
                // The reply's newBetLists replaces the stakes, giving 200 + 200 = 400 in total.
                t.Game(3, "{\"playerid\":\"7\",\"newBetLists\":[" + Bet(0, 7, 200) + "," + Bet(1, 1, 200) + "],\"logicSeq\":13}");
                Assert.Equal("200", TextOf(Cell(36, "7") + "/Own"));
                Assert.Equal("400", TextOf(Root + "mTextInfoScp/mTotalBetText"));

                t.Click(Buttons + "mUndoButton");
                t.Sent(6);
                // The undo reply lists only number 7, so red's stake is removed and the total
                // drops to 200.
                t.Game(6, "{\"playerid\":\"7\",\"newBetLists\":[" + Bet(0, 7, 200) + "],\"logicSeq\":14}");
                Assert.Equal(string.Empty, TextOf(Cell(36, "red") + "/Own"));
                Assert.Equal("200", TextOf(Root + "mTextInfoScp/mTotalBetText"));

                t.Click(Buttons + "mClearButton");
                t.Sent(4);
                // A clear reply with no list empties every own stake.
                t.Game(4, "{\"playerid\":\"7\",\"logicSeq\":15}");
                Assert.Equal(string.Empty, TextOf(Cell(36, "7") + "/Own"));
                // With nothing staked, Same appears and Clear is hidden.
                Assert.True(Shown(Buttons + "mSameButton"));
                Assert.False(Shown(Buttons + "mClearButton"));

                t.Click(Buttons + "mSameButton");
                t.Sent(5);
                // The table takes the repeated bets as the reply lists them: 500 on 17, not the
                // bets cleared above.
                t.Game(5, "{\"playerid\":\"7\",\"newBetLists\":[" + Bet(0, 17, 500) + "],\"logicSeq\":16}");
                Assert.Equal("500", TextOf(Cell(36, "17") + "/Own"));
                Assert.True(Shown(Buttons + "mConfirmButton"));
            }
        }

        // Replies that find nothing to change answer with a tip, as does a reply carrying an error.
        [Theory]
        [InlineData(3, "{\"playerid\":\"7\",\"newBetLists\":[],\"logicSeq\":11}", "There is no bet to double.")]
        [InlineData(3, "{\"playerid\":\"7\",\"errorMsg\":\"Bets are closed\",\"logicSeq\":11}", "Bets are closed")]
        [InlineData(4, "{\"playerid\":\"7\",\"logicSeq\":11}", "There is no bet to clear.")]
        [InlineData(6, "{\"playerid\":\"7\",\"newBetLists\":[],\"logicSeq\":11}", "There is no bet to undo.")]
        [InlineData(5, "{\"playerid\":\"7\",\"newBetLists\":[],\"logicSeq\":11}", "You placed no bet in the last round.")]
        [InlineData(8, "{\"errorMsg\":\"Table limit reached\",\"logicSeq\":11}", "Table limit reached")]
        public void RepliesWithNothingToDoShowATip(int subcmd, string pack, string tip)
        {
            using (var t = new Table(36))
            {
                // Only the reply is sent, with no click before it. The tip depends on the
                // sub-command when the list is empty or missing, and an errorMsg is shown as
                // given.
                t.Game(subcmd, pack);
                Assert.Equal(tip, TextOf(Root + "mTableTipsScp/mText"));
            }
        }

        [Fact]
        public void ConfirmTakesTheStakesFromTheBalanceAndOthersConfirmationsAddToTheTotals()
        {
            using (var t = new Table(36))
            {
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 17, 500) + ",\"totalJetton\":12345,\"logicSeq\":11}");
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(3, 2, 500) + ",\"totalJetton\":12345,\"logicSeq\":12}");
                t.Click(Buttons + "mConfirmButton");
                // Confirm sends sub-command 7.
                t.Sent(7);
                t.Game(7, "{\"playerid\":\"7\",\"betConfirm\":[" + Bet(0, 17, 500) + "," + Bet(3, 2, 500) + "],\"logicSeq\":13}");
                PlayerLoop.Run(0.5f);
                // The confirmed stakes leave the balance: 12345 − 1000 = 11345.
                Assert.Equal("11,345", TextOf(Root + "mTextInfoScp/mBalanceText"));
                // The confirmed total takes the 1,000 and the unconfirmed total returns to 0.
                Assert.Equal("1,000", TextOf(Root + "mTextInfoScp/mConfirmBetText"));
                Assert.Equal("0", TextOf(Root + "mTextInfoScp/mTotalBetText"));
                Assert.Equal("mArtFontBetConfirmSpt", SpriteOf(Root + "mTableTipsScp/mImage"));
                Assert.False(Shown(Buttons + "mConfirmButton"));

                t.Game(7, "{\"playerid\":\"9\",\"betConfirm\":[" + Bet(0, 17, 2000) + "],\"logicSeq\":14}");
                // The All text adds the other player's confirmed 2000 to the own 500: 2500, shown
                // as "2.5K". Own stays at 500.
                Assert.Equal("2.5K", TextOf(Cell(36, "17") + "/All"));
                Assert.Equal("500", TextOf(Cell(36, "17") + "/Own"));
            }
        }

        [Fact]
        public void RoundPhasesOpenAndCloseTheTable()
        {
            // A status 0 snapshot opens the room while the table waits for a round.
            using (var t = new Table(36, Snapshot(36, status: 0)))
            {
                Assert.True(Shown(Root + "mTextInfoScp/mWaitGo"));
                Assert.False(ClientSession.Find(Cell(36, "7")).GetComponent<Button>().interactable);

                // Sub-command 1 starts a round: gameUniqueId becomes the period, waitTime 20000
                // the countdown, and vedioAddress replaces the stream.
                t.Game(1, "{\"gameUniqueId\":\"7011\",\"waitTime\":20000,\"vedioAddress\":\"rtmp://127.0.0.1/live/next\",\"logicSeq\":11}");
                Assert.Equal("7011", TextOf(Root + "mTextInfoScp/mPeriodeText"));
                Assert.True(Shown(Root + "mTextInfoScp/mBetGo"));
                Assert.Equal("20", TextOf(Root + "mTextInfoScp/mCountText"));
                Assert.Equal("mArtFontPlaceBetsSpt", SpriteOf(Root + "mTableTipsScp/mImage"));
                Assert.True(ClientSession.Find(Cell(36, "7")).GetComponent<Button>().interactable);
                Assert.Equal("rtmp://127.0.0.1/live/next", Object.FindObjectOfType<UIGame7LiveStream>().Address);
                PlayerLoop.Run(3.5f);
                // After 3.5 seconds, 20 − 3.5 = 16.5 is shown as "17", so a partly elapsed second
                // still counts.
                Assert.Equal("17", TextOf(Root + "mTextInfoScp/mCountText"));

                // Stopping the bets drops what is not confirmed and tilts the table.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 7, 100) + ",\"totalJetton\":12345,\"logicSeq\":12}");
                // Sub-command 9 carries status 2, the stop of betting.
                t.Game(9, "{\"gameStatus\":2,\"gameUniqueId\":\"7011\",\"logicSeq\":13}");
                PlayerLoop.Run(0.5f);
                Assert.Equal(string.Empty, TextOf(Cell(36, "7") + "/Own"));
                Assert.False(ClientSession.Find(Cell(36, "7")).GetComponent<Button>().interactable);
                Assert.True(Shown(Root + "mTableChipsScp/mTableFrameGoH"));
                Assert.False(Shown(Root + "mTextInfoScp/mCountText"));
                Assert.False(Shown(Buttons + "mChipsContent"));

                // Sub-command 10 with status 3 switches the table to dealing.
                t.Game(10, "{\"gameStatus\":3,\"gameUniqueId\":\"7011\",\"logicSeq\":14}");
                Assert.True(Shown(Root + "mTextInfoScp/mDealingGo"));
                Assert.Equal("mArtFontStartdealingSpt", SpriteOf(Root + "mTableTipsScp/mImage"));
            }
        }

        // The winning number lights first, then every side area the ball wins on that table.
        [Theory]
        [InlineData(36, 17, "17,black,small,odd,column2,dozen2")]
        [InlineData(36, 36, "36,red,big,even,column3,dozen3")]
        [InlineData(24, 20, "20,black,big,even,column2,bigEven")]
        [InlineData(24, 5, "5,red,small,odd,column2,smallOdd")]
        [InlineData(50, 50, "0,small,even,head0,smallEven")]
        [InlineData(50, 37, "37,big,odd,head3,bigOdd")]
        public void TheResultLightsTheBallsCells(int table, int ball, string lit)
        {
            using (var t = new Table(table))
            {
                // Sub-command 11 carries the result ball and the own player's round figures.
                t.Game(11, "{\"nowPlayer\":{\"playerid\":\"7\",\"nickName\":\"Ann\",\"confirmBet\":0,\"bet\":0,\"totalJetton\":12345,\"winLose\":0},\"ball\":" + ball + ",\"logicSeq\":11}");
                PlayerLoop.Run(1f);
                // Collects the cell names under each active highlight clone.
                var lights = Object.FindObjectsOfType<Transform>().Where(x => x.name == "mHighLightGo(Clone)" && x.gameObject.activeInHierarchy).Select(x => x.parent.name);
                // Sorting by position in the expected list makes the check ignore the order
                // objects are found in. An unexpected name gets index −1, sorts first and fails
                // the comparison. On the 50 table, ball 50 lights the "0" cell.
                Assert.Equal(lit.Split(','), lights.OrderBy(n => lit.Split(',').ToList().IndexOf(n)));
                // The ball number is shown as sent.
                Assert.Equal(ball.ToString(), TextOf(Root + "mResultScp/mBallText"));
            }
        }

        [Fact]
        public void TheResultPaysTheWinningsIntoTheBalance()
        {
            // Starts with 1,000 confirmed on two bets and 11,345 chips left.
            using (var t = new Table(36, Snapshot(36, jetton: 11345, confirmed: "[" + Bet(0, 17, 500) + "," + Bet(3, 2, 500) + "]")))
            {
                Assert.Equal("1,000", TextOf(Root + "mTextInfoScp/mConfirmBetText"));
                t.Game(11, "{\"nowPlayer\":{\"playerid\":\"7\",\"nickName\":\"Ann\",\"confirmBet\":1000,\"bet\":1000,\"totalJetton\":11345,\"winLose\":17000}," +
                    "\"ball\":17,\"bigBallList\":{\"evenLists\":[3,3],\"bigLists\":[1,5],\"balls\":[5,12,30,17]},\"winBet\":[{\"betType\":0,\"winJetton\":18000}],\"logicSeq\":11}");
                var clips = ClientSession.Find("MonoSingletonRoot").GetComponents<AudioSource>().Select(a => a.clip?.name).ToArray();
                // The sounds sit on the singleton root in this order: background, the ball's
                // number, then the win.
                Assert.Equal(new[] { "RouletteBg", "RouletteBall17", "RouletteLuckyWin" }, clips);
                PlayerLoop.Run(1.5f);
                // The balance gains winBet's winJetton: 11345 + 18000 = 29345. Adding winLose
                // would give 28,345.
                Assert.Equal("29,345", TextOf(Root + "mTextInfoScp/mBalanceText"));
                // The win/lose text shows winLose, 17,000, with a plus sign.
                Assert.Equal("+17,000", TextOf(Root + "mResultScp/mWinLoseText"));
                Assert.True(Shown(Root + "mResultScp/mWinGo"));
                Assert.True(Shown(Root + "mResultScp/mWinEffectGo"));

                // Ball 0 means the result is not ready: a tip, and nothing changes.
                t.Game(11, "{\"nowPlayer\":{\"playerid\":\"7\",\"nickName\":\"Ann\",\"confirmBet\":1000,\"bet\":1000,\"totalJetton\":1,\"winLose\":0},\"ball\":0,\"logicSeq\":12}");
                Assert.Equal("The result is coming soon.", TextOf(Root + "mTableTipsScp/mText"));
                Assert.Equal("29,345", TextOf(Root + "mTextInfoScp/mBalanceText"));
            }
        }

        // Messages are taken from the stored sequence up to two ahead; anything else is dropped and
        // the client reconnects.
        [Fact]
        public void AMessageOutOfSequenceIsDroppedAndTheClientReconnects()
        {
            using (var t = new Table(36))
            {
                // Sequence 12 is two ahead of the stored 10, so the message is taken and stored.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 7, 100) + ",\"totalJetton\":12345,\"logicSeq\":12}");
                Assert.Equal(12, UIGame7Root.Instance.LogicSeq);
                // A message at the stored sequence itself is still taken.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 8, 100) + ",\"totalJetton\":12345,\"logicSeq\":12}");
                Assert.Equal("100", TextOf(Cell(36, "8") + "/Own"));

                // The reference is kept because the root is torn down once the client reconnects.
                UIGame7Root root = UIGame7Root.Instance;
                // 15 is three ahead of 12, so the message is dropped. The sequence resets to −1,
                // the server lock is set and the app returns to the login state.
                t.Game(2, "{\"playerid\":\"7\",\"bet\":" + Bet(0, 9, 100) + ",\"totalJetton\":12345,\"logicSeq\":15}");
                Assert.Equal(-1, root.LogicSeq);
                Assert.True(ChatNetMgrController.isServerLocked);
                Assert.Equal("CStateLogin", appTopState.GetCurStateName());
                // The table root is gone one frame later.
                t.S.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/UIGame7Root"));
            }
        }

        [Fact]
        public void EnteringTheRoomAgainRebuildsTheTableUnlessTheReconnectBringsNothingNew()
        {
            using (var t = new Table(36))
            {
                // A reconnect at the stored sequence 10 changes nothing, so the wait is on the
                // reconnect flag instead of the sequence.
                t.S.Reply(RoomEnter(36, Snapshot(36, jetton: 9000, seq: 10), reconnect: true), () => LobbyManager.GetInstance().GetRoomEnterPack().isReconnect);
                // The balance keeps 12,345 instead of the snapshot's 9000.
                Assert.Equal("12,345", TextOf(Root + "mTextInfoScp/mBalanceText"));

                // A newer sequence, 20, rebuilds the table from the snapshot, this time with an
                // unconfirmed 500 on number 7.
                t.S.Reply(RoomEnter(36, Snapshot(36, jetton: 9000, seq: 20, notSure: "[" + Bet(0, 7, 500) + "]"), reconnect: true),
                    () => UIGame7Root.Instance.LogicSeq == 20);
                Assert.Equal("9,000", TextOf(Root + "mTextInfoScp/mBalanceText"));
                Assert.Equal("500", TextOf(Root + "mTextInfoScp/mTotalBetText"));
                Assert.Equal("500", TextOf(Cell(36, "7") + "/Own"));
                Assert.Equal("36-Ball Roulette", TextOf(Root + "mTextInfoScp/mTitleText"));

                // Back in the result stage before the ball is known: a tip, and the table closed.
                string later = Snapshot(36, status: 4, seq: 30).Replace("\"bigBallList\"",
                    "\"lastResult\":{\"nowPlayer\":{\"playerid\":\"7\",\"nickName\":\"Ann\",\"totalJetton\":9000},\"ball\":0},\"bigBallList\"");
                // The wait ends once the table has taken sequence 30.
                t.S.Reply(RoomEnter(36, later, reconnect: true), () => UIGame7Root.Instance.LogicSeq == 30);
                Assert.Equal("The result is coming soon.", TextOf(Root + "mTableTipsScp/mText"));
                Assert.False(Shown(Buttons + "mChipsContent"));
                Assert.False(Shown(Root + "mTextInfoScp/mCountText"));
            }
        }

        [Fact]
        public void TheStatisticPageShowsTheBallRoad()
        {
            using (var t = new Table(36))
            {
                t.Click(Buttons + "mStatisticButton");
                Assert.Equal("mSelectedSprite", SpriteOf(Buttons + "mStatisticButton"));
                // evenLists [3,2] from the snapshot is shown as "3 : 2".
                Assert.Equal("3 : 2", TextOf(Root + "mDataBaseScp/Statistic/mEvenOddText"));
                // Sub-command 12 delivers a new ball road.
                t.Game(12, "{\"bigBallList\":{\"evenLists\":[4,3],\"bigLists\":[2,5],\"balls\":[5,12,30,11]}}");
                PlayerLoop.Run(0.1f);
                var balls = ClientSession.Find(Root + "mDataBaseScp/Statistic/mBallContent").GetComponentsInChildren<Text>();
                // Balls are listed in the order received.
                Assert.Equal(new[] { "5", "12", "30", "11" }, balls.Select(x => x.text));
                Assert.Equal(Color.red, balls[1].transform.parent.GetComponent<Image>().color);
                Assert.Equal(Color.black, balls[3].transform.parent.GetComponent<Image>().color);
                // bigLists [2,5] becomes "2 : 5".
                Assert.Equal("2 : 5", TextOf(Root + "mDataBaseScp/Statistic/mBigSmallText"));
            }
        }

        [Fact]
        public void HistoryListsTheRoundsAndARowOpensItsStakes()
        {
            using (var t = new Table(36))
            {
                const string List = Root + "mDataBaseScp/HistoryView/History/mContentH/";
                t.Click(Buttons + "mHistoryButton");
                // Opening history sends sub-command 13.
                t.Sent(13);
                t.Game(13, "{\"his\":[{\"periode\":7009,\"type\":\"Single number\",\"amount\":1000,\"finalJetton\":11345,\"historyUniqueId\":501,\"gameId\":\"7\",\"roomType\":36}," +
                    "{\"periode\":7010,\"type\":\"Even\",\"amount\":500,\"finalJetton\":29345,\"historyUniqueId\":502,\"gameId\":\"7\",\"roomType\":24}]}");
                // Rows are named by historyUniqueId and come out as 502 then 501, the reverse of
                // the reply's order.
                Assert.Equal(new[] { "502", "501" }, ClientSession.Find(List).transform.Cast<Transform>().Select(x => x.name));
                // The game column follows each row's roomType, 24 here, not the current table.
                Assert.Equal("24-Ball Roulette", TextOf(List + "502/text_game"));
                Assert.Equal("29,345", TextOf(List + "502/text_balance"));
                Assert.Equal("1,000", TextOf(List + "501/text_amount"));

                t.Click(List + "501");
                // A row click sends sub-command 14 with only that row's id.
                Assert.Equal("{\"historyUniqueId\":501}", t.Sent(14));
                // The period fills in from the row before the detail reply arrives.
                Assert.Equal("7009", TextOf(Root + "mHistoryDetail/mPeriodeText"));
                t.Game(14, "{\"betLists\":[" + Bet(0, 17, 500) + "," + Bet(3, 2, 500) + "],\"ball\":17,\"gameId\":\"7\"}");
                var lines = ClientSession.Find(Root + "mHistoryDetail/mBetContent").GetComponentsInChildren<Text>().Select(x => x.text);
                // Each bet is listed as its type label, start number and stake.
                Assert.Equal(new[] { "Single number", "17", "500", "Even / Odd", "2", "500" }, lines);
                Assert.Equal("17", TextOf(Root + "mHistoryDetail/mBallText"));
                t.Click(Root + "mHistoryDetail/mCloseButton");
                Assert.False(Shown(Root + "mHistoryDetail"));
            }
        }

        [Fact]
        public void PayoutAndLimitPagesListEachBetType()
        {
            using (var t = new Table(36))
            {
                const string Pages = Root + "mDataBaseScp/";
                // The payout page is the one open by default.
                Assert.True(Shown(Pages + "Payout"));
                Assert.Equal("mSelectedSprite", SpriteOf(Buttons + "mPayoutButton"));
                t.Click(Buttons + "mLimitButton");
                Assert.False(Shown(Pages + "Payout"));
                var rows = ClientSession.Find(Pages + "Limit/mContentH").GetComponentsInChildren<Text>().Select(x => x.text).ToArray();
                // Each row pairs a type label with its min and max from blindMinLists and
                // blindMaxLists. Dozen, type 4, reads its 3000 as "3K".
                Assert.Equal(new[] { "Single number", "100 - 1K", "Red / Black", "100 - 5K", "Small / Big", "100 - 5K", "Even / Odd", "100 - 5K", "Dozen", "100 - 3K" }, rows);

                // Upright, the data buttons toggle their page and nothing opens by itself.
                Input.acceleration = new Vector3(1f, 0f, 0f);
                // The finally block restores acceleration, so the closing checks run in the
                // default pose even if an assert fails.
                try
                {
                    // One frame lets the client react to the new acceleration.
                    t.S.Frames(1);
                    Assert.False(Shown(Pages + "Limit"));
                    Assert.False(GameManager.GetInstance().CanUseSpecialFunction());
                    t.Click(Buttons + "mPayoutButton");
                    // In the vertical list the 36-ball single-number payout reads "1 : 35".
                    Assert.Equal("1 : 35", TextOf(Pages + "Payout/mContentV/mItemPrefabV(Clone)/Value"));
                    // A second click on the same button closes its page.
                    t.Click(Buttons + "mPayoutButton");
                    Assert.False(Shown(Pages + "Payout"));
                    Assert.Equal("mNormalSprite", SpriteOf(Buttons + "mPayoutButton"));
                }
                finally
                {
                    // Puts back the (0, −1, 0) acceleration that the remaining checks run with.
                    Input.acceleration = new Vector3(0f, -1f, 0f);
                }
                // After one frame, the horizontal payout page is back.
                t.S.Frames(1);
                Assert.True(GameManager.GetInstance().CanUseSpecialFunction());
                Assert.True(Shown(Pages + "Payout/mContentH"));
            }
        }

        [Fact]
        public void LeavingAsksFirstThenReturnsToTheLobbyWithTheNewBalance()
        {
            using (var t = new Table(36))
            {
                t.Click(Buttons + "mLeaveButton");
                Assert.Equal("Leave the table and go back to the lobby?", TextOf(Root + "mBoxInfoScp/mContentText"));
                t.Click(Root + "mBoxInfoScp/mCancelButton");
                // Cancelling closes the box without sending anything.
                Assert.False(Shown(Root + "mBoxInfoScp"));

                t.Click(Buttons + "mLeaveButton");
                t.Click(Root + "mBoxInfoScp/mConfirmButton");
                // The leave request is a bare command 32, not a game message.
                Assert.Equal("{\"cmd\":32}", t.S.Received(32));
                // Sub-command 15 with result true moves the app to the home state and writes the
                // returned jetton into the account coin.
                t.Game(15, "{\"levelPlayerId\":\"7\",\"result\":true,\"jetton\":29345,\"reason\":\"1\"}");
                Assert.Equal("CStateHome", appTopState.GetCurStateName());
                Assert.Equal(29345, LoginManager.GetInstance().GetAccountBaseInfo().coin);
                // Reason "1" is expected to be stored as this login-error text.
                Assert.Equal("The account or the password is wrong.", LobbyManager.GetInstance().backReason);
                // Command 32 clears the current game id, and the table root is gone one frame
                // later.
                t.S.Reply("{\"cmd\":32,\"body\":{}}", () => LobbyManager.GetInstance().GetCurrentGameID() == null);
                t.S.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/UIGame7Root"));
            }
        }

        [Fact]
        public void ARefusedLeaveStaysAtTheTableWithTheReason()
        {
            using (var t = new Table(50))
            {
                // With result false the app stays in CStateGame and the reason is shown as a tip.
                t.Game(15, "{\"levelPlayerId\":\"7\",\"result\":false,\"jetton\":0,\"reason\":\"Finish the round first\"}");
                Assert.Equal("CStateGame", appTopState.GetCurStateName());
                Assert.Equal("Finish the round first", TextOf(Root + "mTableTipsScp/mText"));
            }
        }
    }
}
