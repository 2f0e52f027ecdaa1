/*
 * Drives the game 6 table client end to end against a scripted server. Each test logs in, enters
 * room 1 with a chosen snapshot, then sends game sub-commands and checks what the table shows,
 * plays and sends back. AtTable runs the login, game-list and room-enter replies in that order and
 * returns the session. Room, Game, Seat and Win build the server's JSON, and Sent reads back the
 * client's next game message. Send waits on the table's logic sequence, so its last argument must
 * be the sequence that the message leaves the table at. PlayerLoop.Run advances time for the
 * dealing and counting animations that the assertions wait on.
 */
using System.Text.Json;
using Game6;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Game 6, the seven-card poker table: Ann (id 7) logs in and the server (the test) seats her at
    // room 1 with blind 5, 100 cash per credit and the pay table Pay (index = card type, 10 = royal
    // flush).
    public class Game6Tests
    {
        /// <summary>
        /// Root of the table page in the UI tree; Find and TextOf resolve relative paths under it.
        /// </summary>
        const string R = "DyUIRoot/UIGame6Root";
        /// <summary>
        /// Pay table sent as mWinGet in every room snapshot. Its last entry, 500, matches the
        /// jackpot rows: two bets of 5 make 10, and 10 × 500 is the 000005000 the first row shows
        /// on entering.
        /// </summary>
        const string Pay = "[0,1,2,3,4,5,7,10,50,100,500]";
        /// <summary>
        /// Sent as bBet in snapshots and as murniWinGet in bet and round-start replies; its last
        /// entry, 10, times the bet total matches the bonus count, so bets of 10 show 100 and a bet
        /// of 5 shows 50.
        /// </summary>
        const string Murni = "[0,1,2,3,4,5,6,7,8,9,10]";

        static UIGame6Root Root => UIGame6Root.GetInstance();
        static UIGame6Chips Chips => ClientSession.Find(R).GetComponent<UIGame6Chips>();
        static GameObject Find(string path) => ClientSession.Find(R + "/" + path);
        /// <summary>
        /// Paths that start at DyUIRoot reach pages outside the table, such as the tips and
        /// message-box pages; any other path is taken as relative to R.
        /// </summary>
        static string TextOf(string path) => ClientSession.Find(path.StartsWith("DyUIRoot") ? path : R + "/" + path).GetComponent<Text>().text;
        /// <summary>
        /// A missing object counts as hidden, so checks on pages or buttons that were never built
        /// return false instead of throwing.
        /// </summary>
        static bool Shown(string path) => Find(path) != null && Find(path).activeInHierarchy;
        /// <summary>
        /// Card slots are read by sprite name, so GetCardTypeImg decides what each assertion sees,
        /// for example card 3 gives "3D".
        /// </summary>
        static string Card(int place) => Find("mCardPoker/mCardImages[" + place + "]").GetComponent<Image>().sprite.name;
        static AudioSource[] Sounds => GameObject.Find("MonoSingletonRoot").GetComponents<AudioSource>();
        /// <summary>
        /// Sounds[0] carries the background music, so sound effects are looked for only on the
        /// second and third sources.
        /// </summary>
        static bool Played(string clip) => Sounds[1].clip?.name == clip || Sounds[2].clip?.name == clip;

        /// <summary>
        /// The id is spliced in as raw JSON, so the default passes the string "7" (Ann, the
        /// logged-in account), "\"9\"" seats someone else, and "null" leaves the seat empty. full
        /// becomes the seat's fullSet, which the FUL label shows while the seat is taken.
        /// </summary>
        static string Seat(string id = "\"7\"", string cards = "[]", long credit = 1000, string bets = "[]", int full = 2) =>
            "{\"playerid\":" + id + ",\"playerNickName\":\"Ann\",\"holeCards\":" + cards + ",\"totalJetton\":" + credit +
            ",\"allPacketJetton\":11345,\"betLists\":" + bets + ",\"fullSet\":" + full + "}";

        /// <summary>
        /// The nowPlayer body of a compare or result message. total is the credit after the win, so
        /// tests pass their starting credit plus every win part, for example 985 + 100 = 1085.
        /// </summary>
        static string Win(long win = 0, long murni = 0, long full = 0, long jp = 0, long shadow = 0, long total = 0) =>
            "{\"playerid\":\"7\",\"winJetton\":" + win + ",\"murniWin\":" + murni + ",\"fullWin\":" + full + ",\"jpWin\":" + jp +
            ",\"shadowWin\":" + shadow + ",\"totalJetton\":" + total + "}";

        // The server's room-enter reply for room 1 of game 6 with a snapshot of the table.
        static string Room(int status, int seq, string seat = null, bool reconnect = false, string result = null, int round = 42)
        {
            // The table snapshot is built as its own JSON text and then embedded as a string,
            // because fixRoomPrivate carries the snapshot as a serialized string instead of a
            // nested object. The room-level fullSet is 3; the seat's own fullSet comes from Seat.
            string fix = "{\"blind\":5,\"coinToCash\":100,\"callInCoin\":1000,\"gameStatus\":{\"logicSeq\":" + seq +
                ",\"gameUniqueId\":" + round + ",\"gameStatus\":" + status + ",\"fullSet\":3,\"mWinGet\":" + Pay +
                ",\"bBet\":" + Murni + ",\"nowPlayer\":" + (seat ?? Seat()) + (result != null ? ",\"gameResult\":" + result : "") + "}}";
            // isReconnect marks the snapshot as a restore; the table then shows "Your game has
            // been restored." and ignores a snapshot whose sequence it already holds.
            return "{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"6\",\"roomid\":\"1\",\"isReconnect\":" + (reconnect ? "true" : "false") +
                ",\"roomInfo\":{\"fixRoomPrivate\":" + JsonSerializer.Serialize(fix) + "}}}";
        }

        /// <summary>
        /// privatedata is likewise a JSON string inside the body, so the body is serialized once
        /// more before it is wrapped in a cmd 6 message for game 6.
        /// </summary>
        static string Game(int sub, string body) =>
            "{\"cmd\":6,\"gameid\":\"6\",\"subcmd\":" + sub + ",\"body\":{\"privatedata\":" + JsonSerializer.Serialize(body) + "}}";

        // The privatedata of the next game message the client sent, with its sub-command.
        static string Sent(ClientSession s, int sub)
        {
            // Takes the next cmd 6 message from the client, so a test has to read the client's
            // game messages in the order they were sent.
            string msg = s.Received(6);
            using (JsonDocument doc = JsonDocument.Parse(msg))
            {
                // Fails the test when the client sent a different sub-command than the one
                // expected.
                Assert.Equal(sub, doc.RootElement.GetProperty("subcmd").GetInt32());
                return doc.RootElement.GetProperty("body").GetProperty("privatedata").GetString();
            }
        }

        /// <summary>
        /// Status and seq become the snapshot's gameStatus and logicSeq; cashier and group set
        /// isShowCashier and isInGroup in the login reply, which together decide whether the
        /// cashier button appears.
        /// </summary>
        static ClientSession AtTable(int status = 1, int seq = 1, string seat = null, bool cashier = true, bool group = false)
        {
            // Handlers of the managers of earlier sessions would hand each message on again.
            ((System.Collections.IDictionary)typeof(g_netMessage).GetField("handlers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            // The session is returned to the caller, who disposes it with using at the end of each
            // test.
            var s = new ClientSession();
            // Login can be clicked only once the login page exists.
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            // Consumes the client's login request (cmd 1) before the scripted reply is sent.
            s.Received(1);
            // The login reply sets the account coin to 12345 and lists game 6. The condition given
            // to Reply checks the state that this message should set, so the next reply goes out
            // only after the client has taken this one in.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"isShowCashier\":" + (cashier ? "true" : "false") +
                ",\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":12345,\"isInGroup\":" + (group ? "true" : "false") + "},\"gameId\":[4,5,6]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            // An empty game-list reply; after it the client is waited on until it holds the game
            // list.
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            // Enter-room reply; the table root exists once the client has built the table from the
            // snapshot.
            s.Reply(Room(status, seq, seat), () => Root != null);
            // Two frames let the table finish laying out before the test starts asserting.
            s.Frames(2);
            return s;
        }

        /// <summary>
        /// The wait is on the logic sequence rather than on any visible change, so seq must be the
        /// value the table holds after handling the message. That is usually the message's own
        /// logicSeq, but after a reload it is the sequence of the stored snapshot.
        /// </summary>
        static void Send(ClientSession s, int sub, string body, int seq) => s.Reply(Game(sub, body), () => Root.GetLogicSeq() == seq);

        [Fact]
        public void EnteringARoomBuildsTheTableFromTheSnapshot()
        {
            // Status 5 with three hole cards and two bets of 5, at sequence 9.
            using (var s = AtTable(5, 9, Seat(cards: "[3,19,35]", bets: "[5,5]")))
            {
                Assert.Equal("CStateGame", appTopState.GetCurStateName());
                Assert.Equal("ROOM 1", TextOf("mRoomIdText"));
                Assert.Equal("Ann", TextOf("mPlayerNameText"));
                // The round id 42 is shown zero-padded to eight digits.
                Assert.Equal("PERIODE 00000042", TextOf("mUniqueIdText"));
                // A credit of 1000 is shown with a thousands separator, as is the cash of 11345.
                Assert.Equal("1,000", TextOf("mTFCrditText/Value"));
                Assert.Equal("CASH: 11,345", TextOf("mCashText"));
                // The rate coinToCash of 100 is shown as 100X here and in the rate tip below.
                Assert.Equal("100X", TextOf("mTFBetText/Value"));
                // The seat's fullSet of 2 wins over the room-level 3 while Ann is seated.
                Assert.Equal("FUL 2", TextOf("mTFFULText"));
                // Card codes 3, 19 and 35 name the 3 of three suits; the fourth slot stays hidden
                // because only three cards were dealt.
                Assert.Equal(new[] { "3D", "3H", "3C" }, new[] { Card(0), Card(1), Card(2) });
                Assert.False(Shown("mCardPoker/mCardImages[3]"));
                Assert.Equal("5", TextOf("mChipsValueTexts[1]"));
                Assert.Equal("100", TextOf("mBonusCountText"));
                // Two bets of 5 make a total of 10, and 10 × 500 gives the first jackpot row
                // 000005000, padded to nine digits.
                Assert.Equal("000005000", TextOf("mJackPotRoot/0/Value"));
                // The first chip count is the bet total, 5 + 5 = 10.
                Assert.Equal("10", TextOf("mChipsCountTexts[0]"));
                Assert.Equal("Rate: 1 credit = 100 cash", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.True(Shown("mCardPokerRoot") && !Shown("mSprotPokerRoot"));
                Assert.True(Shown("mCashierButton") && !Shown("mViewModeText") && Shown("mBetButton"));
                Assert.Equal("SevenPoker_BG", Sounds[0].clip.name);
                Assert.True(Played("SevenPoker_GAME_IN"));
                Assert.Equal(UIGame6Root.StateEnum.Player, Root.mCurGameState);
                // GetPlayingGame returns the snapshot's gameStatus, here the 9 passed as the
                // sequence argument? No: the last value checked is 9, which is the logicSeq given
                // to AtTable.
                Assert.Equal(new object[] { 5, 100, 1000, "6", "1", 9 }, new object[] { Root.GetBlind(), Root.GetCoinToCash(), Root.GetCallInCoin(), Root.GetGameID(), Root.GetRoomID(), Root.GetPlayingGame() });
            }
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void CashierIsHiddenWithoutTheBankRuleAndForGroupAccounts(bool cashier, bool group)
        {
            // Both cases lead to the same hidden cashier: without the bank rule, and with the bank
            // rule but a group account.
            using (var s = AtTable(cashier: cashier, group: group))
            {
                Assert.False(Shown("mCashierButton"));
            }
        }

        [Fact]
        public void SnapshotPhaseSetsTheControls()
        {
            // Status 0 is between rounds.
            using (var s = AtTable(0, 1))
            {
                // Between rounds: the idle deal shows one more card every second, cash is hidden.
                Assert.False(Shown("mCashText"));
                Assert.False(Shown("mCoinOutButton"));
                // A half-transparent bet button means betting is closed.
                Assert.Equal(0.5f, Find("mBetButton").GetComponent<Image>().color.a);
                // After 2.1 seconds the idle deal shows two cards: the first and second slots,
                // ending at the second.
                PlayerLoop.Run(2.1f);
                Assert.True(Shown("mCardPoker/mCardImages[1]") && !Shown("mCardPoker/mCardImages[2]"));
                Assert.Equal("1D", Card(1));

                // Waiting for the first bet: logo, FUL, coin in and out slid in, convert slid out.
                s.Reply(Room(1, 2), () => Root.GetLogicSeq() == 2);
                PlayerLoop.Run(0.5f);
                Assert.True(Shown("mCardPoker/mLogo"));
                Assert.False(Shown("mCardPoker/mCardImages[0]"));
                // The FUL button shows its active sprite while the first bet is open and turns
                // gray once the cards are out.
                Assert.Equal("mFULBtnSprite", Find("mFullHouseBtn").GetComponent<Image>().sprite.name);
                // -600 is the slid-out position of the convert button and 0 the slid-in position
                // of coin out.
                Assert.Equal(-600f, Find("mConvertButton").transform.localPosition.x);
                Assert.Equal(0f, Find("mCoinOutButton").transform.localPosition.x);
                Assert.Equal(1f, Find("mBetButton").GetComponent<Image>().color.a);
                Assert.Equal(0.5f, Find("mFoldButton").GetComponent<Image>().color.a);

                // Cards out: bet open, fold as it was, no FUL, no coin out.
                s.Reply(Room(5, 3, Seat(cards: "[3,19,35]", bets: "[5]")), () => Root.GetLogicSeq() == 3);
                Assert.Equal(1f, Find("mBetButton").GetComponent<Image>().color.a);
                Assert.Equal(0.5f, Find("mFoldButton").GetComponent<Image>().color.a);
                Assert.Equal("mGrayBtnSprite", Find("mFullHouseBtn").GetComponent<Image>().sprite.name);
                Assert.False(Shown("mCoinOutButton"));
            }
        }

        [Fact]
        public void SeatDecidesPlayerWatcherOrEmptyTable()
        {
            using (var s = AtTable(5, 1, Seat(cards: "[3,19,35]", bets: "[5]")))
            {
                // The same snapshot with seat id 9 turns Ann into a watcher; all of her controls
                // hide and the watcher tip appears.
                s.Reply(Room(5, 2, Seat(id: "\"9\"", cards: "[3,19,35]", bets: "[5]")), () => Root.GetLogicSeq() == 2);
                Assert.Equal(UIGame6Root.StateEnum.Watcher, Root.mCurGameState);
                Assert.True(Shown("mViewModeText"));
                Assert.Equal("Another player is playing at this table. You are watching.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.False(Shown("mBetButton") || Shown("mFoldButton") || Shown("mCashText") || Shown("mCoinBtnRoot"));

                // With no one seated, the FUL label falls back to the room's fullSet of 3 and
                // ignores the seat's 7.
                s.Reply(Room(0, 3, Seat(id: "null", full: 7)), () => Root.GetLogicSeq() == 3);
                Assert.Equal(UIGame6Root.StateEnum.NoPlayer, Root.mCurGameState);
                Assert.True(Shown("mTishiText") && !Shown("mViewModeText"));
                Assert.Equal("FUL 3", TextOf("mTFFULText"));
            }
        }

        [Fact]
        public void MessageOutOfSequenceIsDroppedAndTheRoomIsAskedAgain()
        {
            // The table starts at sequence 10.
            using (var s = AtTable(1, 10))
            {
                // Two ahead is still in sequence.
                Send(s, 3, "{\"logicSeq\":12,\"card\":5}", 12);
                Assert.Equal("FUL 5", TextOf("mTFFULText"));

                // Three ahead: the deal is dropped and the room is entered again.
                s.Server.Send(Game(6, "{\"logicSeq\":15,\"cardList\":[3,19,35]}"));
                // The client asks to enter room 1 again with takeMoney 0, and sets its sequence to
                // -1 so that the next snapshot of any sequence is taken.
                Assert.Equal("{\"cmd\":28,\"body\":{\"gameid\":\"6\",\"roomid\":\"1\",\"takeMoney\":0}}", s.Received(28));
                Assert.Equal(-1, Root.GetLogicSeq());
                PlayerLoop.Run(1f);
                // One second later the dropped deal has still shown no card.
                Assert.False(Shown("mCardPoker/mCardImages[0]"));

                // The server's snapshot brings the hand back.
                s.Reply(Room(5, 15, Seat(cards: "[3,19,35]", bets: "[5]"), reconnect: true), () => Root.GetLogicSeq() == 15);
                Assert.Equal("3D", Card(0));
                Assert.Equal("Your game has been restored.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));

                // A reconnect snapshot at the sequence the table holds changes nothing.
                s.Reply(Room(5, 15, Seat(cards: "[4,20,36]", bets: "[5]"), reconnect: true), () => true);
                s.Frames(3);
                Assert.Equal("3D", Card(0));
            }
        }

        [Fact]
        public void ReconnectAfterALostConnectionRestoresTheRunningHand()
        {
            using (var s = AtTable(1, 4, cashier: false))
            {
                // Deals three cards at sequence 5, then lets four seconds pass before the
                // connection is cut.
                s.Server.Send(Game(6, "{\"logicSeq\":5,\"cardList\":[3,19,35]}"));
                PlayerLoop.Run(4f);
                // Drops the connection; the client reconnects on its own and lands back on the
                // login page with the table torn down.
                s.Do("drop");
                s.Until(() => s.Server.ClientCount == 1 && ClientSession.Page<UILoginPage>("LoginPage") != null);
                Assert.True(Root == null);
                s.Do("click DyUIRoot/LoginPage/mLoginButton");
                s.Received(1);
                // No isShowCashier field in this login, matching cashier: false given to AtTable.
                s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":11345},\"gameId\":[4,5,6]}}",
                    () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                // After the game list, the table root comes back without a click, because the
                // client returns to the table it was playing at.
                s.Reply("{\"cmd\":3,\"body\":{}}", () => Root != null);
                s.Frames(2);
                // The reconnect snapshot at 7 carries a fourth card, code 4, and a credit of 990
                // after the second bet of 5.
                s.Reply(Room(5, 7, Seat(cards: "[3,19,35,4]", credit: 990, bets: "[5,5]"), reconnect: true), () => Root.GetLogicSeq() == 7);
                Assert.Equal("4D", Card(3));
                Assert.Equal("990", TextOf("mTFCrditText/Value"));
                Assert.Equal("Your game has been restored.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
            }
        }

        [Fact]
        public void LeavingAsksFirstThenGoesBackToTheLobby()
        {
            using (var s = AtTable(1, 1))
            {
                // Escape asks before leaving, showing a Notice box together with a wait page.
                Input.PressKey(KeyCode.Escape);
                s.Frames(2);
                Assert.Equal("Notice", TextOf("DyUIRoot/MessageBoxPageVertical/mTitleText"));
                Assert.Equal("Do you want to leave this table?", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
                Assert.NotNull(ClientSession.Page<UIWaitTipsPage>("waitTipsPage"));
                // Cancel closes the box and keeps the table.
                s.Do("click DyUIRoot/MessageBoxPageVertical/mCancelButton");
                s.Frames(1);
                Assert.Null(ClientSession.Page<UIMessageBoxPage>("MessageBoxPageVertical"));

                s.Do("click " + R + "/mExitButton");
                // OK sends the leave request, cmd 32 with no body, and the wait page stays up
                // until the server answers.
                s.Do("click DyUIRoot/MessageBoxPageVertical/mOkButton");
                Assert.Equal("{\"cmd\":32}", s.Received(32));
                Assert.NotNull(ClientSession.Page<UIWaitTipsPage>("waitTipsPage"));

                // A failed leave (subcmd 13, result false) removes the wait page and shows the tip
                // for reason 2; the table stays.
                s.Reply(Game(13, "{\"result\":false,\"reason\":\"2\",\"levelPlayerId\":\"7\",\"jetton\":0}"), () => ClientSession.Page<UIWaitTipsPage>("waitTipsPage") == null);
                Assert.Equal("This account already exists.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));

                // A successful leave takes the table down and returns to the home state. The
                // jetton of 20000 becomes the account coin, the reason is kept for the lobby, game
                // 6 is recorded as the last game, and the background music is muted.
                s.Reply(Game(13, "{\"result\":true,\"reason\":\"Table closed\",\"levelPlayerId\":\"7\",\"jetton\":20000}"), () => Root == null);
                Assert.True(Played("SevenPoker_GAME_OUT"));
                Assert.Equal("CStateHome", appTopState.GetCurStateName());
                Assert.Equal(20000, LoginManager.GetInstance().GetAccountBaseInfo().coin);
                Assert.Equal("Table closed", LobbyManager.GetInstance().backReason);
                Assert.Equal(6, LoginManager.GetInstance().GetLastGame());
                Assert.True(Sounds[0].mute);

                // The table is gone and no longer takes game messages.
                s.Reply(Game(6, "{\"logicSeq\":2,\"cardList\":[1]}"), () => true);
                s.Frames(2);
            }
        }

        [Fact]
        public void CashInAndOutMoveCoinsBetweenWalletAndCredit()
        {
            // Starts with a credit of 0, so betting is closed until coins are converted.
            using (var s = AtTable(1, 1, Seat(credit: 0)))
            {
                s.Do("click " + R + "/mCoinInButton");
                // Coin in is subcmd 1 with the current credit and a count of one.
                Assert.Equal("{\"nowCoin\":0,\"callCoinCount\":1}", Sent(s, 1));
                // The reply carries the new credit of 1000; 1.2 seconds let the credit count up,
                // and then betting opens.
                Send(s, 1, "{\"logicSeq\":2,\"nowCoin\":1000,\"allPacketJetton\":11345}", 2);
                PlayerLoop.Run(1.2f);
                Assert.Equal("1,000", TextOf("mTFCrditText/Value"));
                Assert.Equal(1f, Find("mBetButton").GetComponent<Image>().color.a);

                s.Do("click " + R + "/mCoinOutButton");
                // Coin out is subcmd 2 and sends the credit of 1000 back.
                Assert.Equal("{\"nowCoin\":1000,\"callCoinCount\":1}", Sent(s, 2));
                // Waits on the credit reaching 0 instead of on the sequence.
                s.Reply(Game(2, "{\"logicSeq\":3,\"nowCoin\":0,\"allPacketJetton\":12345}"), () => Root.GetTotalJetton() == 0);
                PlayerLoop.Run(1.2f);
                Assert.Equal("0", TextOf("mTFCrditText/Value"));
                Assert.Equal("CASH: 12,345", TextOf("mCashText"));
                Assert.True(Played("SevenPoker_CHIPS_TAKEOUT"));
            }
        }

        [Fact]
        public void BetSendsFiveAndTheReplyFillsTheRows()
        {
            using (var s = AtTable(1, 1))
            {
                // A bet is subcmd 4 with betType 5, the blind. The client raises its own logic
                // sequence to 2 as it sends, and dims the bet button until the reply.
                s.Do("click " + R + "/mBetButton");
                Assert.Equal("{\"betType\":5}", Sent(s, 4));
                Assert.Equal(2, Root.GetLogicSeq());
                Assert.Equal(0.5f, Find("mBetButton").GetComponent<Image>().color.a);

                // The reply's single bet of 5 gives a bonus of 5 × 10 = 50 and a first jackpot row
                // of 5 × 500 = 2,500; the credit falls from 1000 to 995.
                s.Reply(Game(4, "{\"logicSeq\":2,\"betType\":5,\"betLists\":[5],\"totalJetton\":995,\"allPacketJetton\":11345,\"mGameState\":2,\"murniWinGet\":" + Murni + "}"), () => Root.GetTotalJetton() == 995);
                PlayerLoop.Run(1.2f);
                Assert.Equal("995", TextOf("mTFCrditText/Value"));
                Assert.Equal("5", TextOf("mChipsValueTexts[0]"));
                Assert.Equal("50", TextOf("mBonusCountText"));
                Assert.Equal("2,500", TextOf("mJackPotRoot/0/Value"));

                // The logo and the cards bet too; credit under the blind sends nothing.
                s.Do("click " + R + "/mLogoAsBetButton");
                Assert.Equal("{\"betType\":5}", Sent(s, 4));
                // A snapshot at 5 drops the credit to 3, under the blind of 5.
                s.Reply(Room(1, 5, Seat(credit: 3)), () => Root.GetLogicSeq() == 5);
                // A card used as a bet with too little credit shows the convert tip; the sequence
                // stays at 5 because no message is sent.
                s.Do("click " + R + "/mCardAsBetButton[0]");
                Assert.Equal("Not enough credit. Please convert coins first.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Equal(5, Root.GetLogicSeq());
            }
        }

        [Fact]
        public void SaveTurnsTheBetButtonIntoSave()
        {
            using (var s = AtTable(5, 1, Seat(cards: "[3,19,35]", bets: "[5]")))
            {
                // ShowSaveButton relabels the bet button as SAVE; clicking it then sends subcmd 8
                // with betType 0 instead of a bet.
                Root.ShowSaveButton();
                Assert.Equal("SAVE", TextOf("mBetButton/Text"));
                s.Do("click " + R + "/mBetButton");
                Assert.Equal("{\"betType\":0}", Sent(s, 8));
            }
        }

        [Fact]
        public void FulPageSendsTheChosenCardAndTheReplyShowsIt()
        {
            using (var s = AtTable(1, 1))
            {
                // The FUL page starts from the seat's fullSet, 2.
                s.Do("click " + R + "/mFullHouseBtn");
                Assert.Equal("2", TextOf("DyUIRoot/UIGame6EditFULPage/mValueText"));
                // Down from 2 gives 1, and a second Down wraps past the ace to 13, so OK sends
                // card 13.
                s.Do("click DyUIRoot/UIGame6EditFULPage/mDownButton");
                s.Do("click DyUIRoot/UIGame6EditFULPage/mDownButton");
                s.Do("click DyUIRoot/UIGame6EditFULPage/mOkButton");
                Assert.Equal("{\"card\":13}", Sent(s, 3));
                // The server's answer, at sequence 2, shows K on the table and closes the FUL
                // page.
                Send(s, 3, "{\"logicSeq\":2,\"card\":13}", 2);
                Assert.Equal("FUL K", TextOf("mTFFULText"));
                Assert.Null(ClientSession.Page<UIGame6EditFULPage>("UIGame6EditFULPage"));

                // No card is taken as 1, the ace.
                Send(s, 3, "{\"logicSeq\":3,\"card\":0}", 3);
                Assert.Equal("FUL A", TextOf("mTFFULText"));
            }
        }

        [Fact]
        public void RefreshAsksForTheCashAndShowsTheReply()
        {
            using (var s = AtTable(1, 1))
            {
                s.Do("click " + R + "/mCashRefreshButton");
                // The refresh request is subcmd 15 with zero sequence and zero cash; a wait page
                // stays up until the answer comes.
                Assert.Equal("{\"logicSeq\":0,\"allPacketJetton\":0}", Sent(s, 15));
                Assert.NotNull(ClientSession.Page<UIWaitTipsPage>("waitTipsPage"));
                // A cash of -50 from the server is shown as 0.
                Send(s, 15, "{\"logicSeq\":2,\"allPacketJetton\":-50}", 2);
                Assert.Null(ClientSession.Page<UIWaitTipsPage>("waitTipsPage"));
                Assert.Equal("CASH: 0", TextOf("mCashText"));
            }
        }

        [Fact]
        public void DealShowsTheCardsOneByOneThenBetAndFold()
        {
            using (var s = AtTable(1, 1))
            {
                // A deal is subcmd 6; no card shows at first and the logo is taken away.
                Send(s, 6, "{\"logicSeq\":2,\"cardList\":[1,17,33]}", 2);
                Assert.False(Shown("mCardPoker/mCardImages[0]") || Shown("mCardPoker/mLogo"));
                // After about one second the first card shows, and fold turns active once the
                // cards are on the table.
                PlayerLoop.Run(1.1f);
                Assert.True(Shown("mCardPoker/mCardImages[0]") && !Shown("mCardPoker/mCardImages[1]"));
                Assert.Equal(1f, Find("mFoldButton").GetComponent<Image>().color.a);
                // Two more seconds show the other two cards: codes 1, 17 and 33 are the 1 of three
                // suits.
                PlayerLoop.Run(2f);
                Assert.Equal(new[] { "1D", "1H", "1C" }, new[] { Card(0), Card(1), Card(2) });
                Assert.Equal("FOLD", TextOf("mFoldButton/Text"));
                s.Do("click " + R + "/mFoldButton");
                // Fold is sent as a bet with betType 1, which raises the client's sequence to 3,
                // so the next deal arrives at 4.
                Assert.Equal("{\"betType\":1}", Sent(s, 4));

                // The seventh card: the hand is set and the last three are framed.
                Send(s, 6, "{\"logicSeq\":4,\"cardList\":[1,17,33,2,18,49,5]}", 4);
                PlayerLoop.Run(4f);
                Assert.Equal("5D", Card(6));
                Assert.True(Shown("mCardPoker/mLastThreeFrame"));
            }
        }

        [Fact]
        public void CompareCountsTheWinIntoTheCreditAndCollectSendsFourteen()
        {
            // Status 8 with seven cards and three bets of 5, leaving a credit of 985.
            using (var s = AtTable(8, 1, Seat(cards: "[1,17,33,2,18,49,5]", credit: 985, bets: "[5,5,5]")))
            {
                // Clicking the collect button before any result must not send a message: Sent
                // below finds the subcmd 14 message only after the result.
                s.Do("click " + R + "/mStopWinButoon");
                // Compare is subcmd 8. The five key cards stay lit and the cards outside
                // ShowKeyCard turn gray, such as the sixth card, code 49.
                Send(s, 8, "{\"logicSeq\":2,\"cardList\":[1,17,33,2,18,49,5],\"ShowKeyCard\":[1,17,33,2,18],\"cardType\":6,\"jPCardType\":0,\"nowPlayer\":" + Win(win: 100, total: 1085) + "}", 2);
                // While the win is counted the collect button replaces the bet button.
                Assert.True(Shown("mStopWinButoon"));
                Assert.False(Shown("mBetButton"));
                Assert.True(Played("SevenPoker_GAME_WIN"));
                s.Frames(2);
                Assert.Equal(Color.gray, Find("mCardPoker/mCardImages[5]").GetComponent<Image>().color);
                Assert.Equal(Color.white, Find("mCardPoker/mCardImages[0]").GetComponent<Image>().color);

                // The full-house row counts 100 down while the credit counts 100 up, in one second.
                PlayerLoop.Run(1.2f);
                Assert.Equal("0", TextOf("mJackPotRoot/4/Value"));
                Assert.Equal("1,085", TextOf("mTFCrditText/Value"));
                Assert.Equal(1085, Root.GetTotalJetton());

                s.Do("click " + R + "/mStopWinButoon");
                // Collect is subcmd 14 with card 0.
                Assert.Equal("{\"card\":0}", Sent(s, 14));
            }
        }

        [Fact]
        public void CompareShowsFullMurniAndShadowWinsInTurn()
        {
            using (var s = AtTable(8, 1, Seat(cards: "[1,17,33,2,18,49,5]", credit: 985, bets: "[5,5,5]")))
            {
                // 985 + 200 + 300 + 400 = 1885, which the stored credit holds at once while the
                // labels count.
                Send(s, 8, "{\"logicSeq\":2,\"cardList\":[1,17,33,2,18,49,5],\"ShowKeyCard\":[1,17],\"cardType\":6,\"jPCardType\":0,\"nowPlayer\":" + Win(full: 200, murni: 300, shadow: 400, total: 1885) + "}", 2);
                Assert.Equal(1885, Root.GetTotalJetton());

                // The FUL bonus counts 200 down in 2 s, then the murni row, then the shadow bonus
                // counts 400 down in 4 s.
                Assert.True(Shown("mCardPoker/mFulWinImg") && !Shown("mCardPoker/mWinImg"));
                // One second into the two-second FUL count, the bonus is near half of 200; the
                // shadow bonus has not started.
                PlayerLoop.Run(1f);
                Assert.InRange(int.Parse(TextOf("mBonusCountText")), 90, 110);
                Assert.Equal("400", TextOf("mBonusShadowText"));
                // By 2.1 seconds the FUL count is done, the normal win image shows, and the murni
                // row has been emptied.
                PlayerLoop.Run(1.1f);
                Assert.Equal("0", TextOf("mBonusCountText"));
                Assert.True(Shown("mCardPoker/mWinImg"));
                Assert.Equal("0", TextOf("mChipsCountTexts[4]"));
                // Two seconds into the four-second shadow count the label is near half of 400, and
                // 2.1 seconds later it is 0.
                PlayerLoop.Run(2f);
                Assert.InRange(int.Parse(TextOf("mBonusShadowText")), 180, 220);
                PlayerLoop.Run(2.1f);
                Assert.Equal("0", TextOf("mBonusShadowText"));
            }
        }

        [Fact]
        public void ResultRevealsTheCardsThenRunsTheJackpotThenPaysTheCredit()
        {
            using (var s = AtTable(8, 1, Seat(cards: "[4,20,36,52,66,1,2]", credit: 985, bets: "[5,5,5]")))
            {
                // Result is subcmd 7. The last three cards are framed at once, while the credit
                // stays at 985 until the reveal and the jackpot run are over.
                Send(s, 7, "{\"logicSeq\":2,\"cardList\":[4,20,36,52,66,1,2],\"ShowKeyCard\":[4,20,36,52],\"cardType\":7,\"jPCardType\":7,\"nowPlayer\":" + Win(win: 300, jp: 1000, total: 2285) + "}", 2);
                Assert.True(Shown("mCardPoker/mLastThreeFrame"));
                Assert.Equal("985", TextOf("mTFCrditText/Value"));
                // After about one second the win image shows and the jackpot loop sound starts,
                // because jPCardType 7 is not 0.
                PlayerLoop.Run(1.1f);
                Assert.True(Shown("mCardPoker/mWinImg"));
                Assert.True(Played("SevenPoker_JIPPY_LOOP"));
                // After the jackpot run the fourth jackpot row reads 1,300, the credit reads 985 +
                // 300 + 1000 = 2,285, and the effect source holds the clip for this card type.
                PlayerLoop.Run(6.5f);
                Assert.Equal("1,300", TextOf("mJackPotRoot/3/Value"));
                Assert.Equal("2,285", TextOf("mTFCrditText/Value"));
                Assert.Equal("m4kAudioClip", Find("mEffectAudioSource").GetComponent<AudioSource>().clip.name);
            }
        }

        [Fact]
        public void ResultWithoutAWinPlaysTheLoseSound()
        {
            using (var s = AtTable(8, 1, Seat(cards: "[4,20,36,52,66,1,2]", credit: 985, bets: "[5]")))
            {
                // No win in any part and card type 0; the credit stays at 985.
                Send(s, 7, "{\"logicSeq\":2,\"cardList\":[4,20,36,52,66,1,2],\"cardType\":0,\"jPCardType\":0,\"nowPlayer\":" + Win(total: 985) + "}", 2);
                PlayerLoop.Run(2.2f);
                Assert.True(Played("SevenPoker_GAME_LOSE"));
                Assert.Equal("985", TextOf("mTFCrditText/Value"));
            }
        }

        [Fact]
        public void ReconnectIntoAResultReplaysIt()
        {
            // Result stored at sequence 20 and replayed by the reconnect snapshots below.
            string result = "{\"logicSeq\":20,\"cardList\":[1,17,33,2,18,49,5],\"ShowKeyCard\":[1,17],\"cardType\":6,\"jPCardType\":0,\"nowPlayer\":" + Win(win: 100, total: 1085) + "}";
            using (var s = AtTable(1, 1))
            {
                // Compare phase: the win counts onto the seat's credit once, collect is offered.
                s.Reply(Room(11, 20, Seat(cards: "[1,17,33,2,18,49,5]", credit: 985, bets: "[5,5,5]"), true, result), () => Root.GetLogicSeq() == 20);
                Assert.True(Shown("mStopWinButoon"));
                PlayerLoop.Run(1.5f);
                Assert.Equal("1,085", TextOf("mTFCrditText/Value"));
                Assert.Equal(1085, Root.GetTotalJetton());

                // Settlement phase: the settled credit at once, the cards of the result.
                s.Reply(Room(10, 21, Seat(cards: "[3]", credit: 985, bets: "[5,5,5]"), true, result), () => Root.GetLogicSeq() == 21);
                Assert.Equal("1,085", TextOf("mTFCrditText/Value"));
                PlayerLoop.Run(2.2f);
                Assert.Equal("5D", Card(6));
            }
        }

        [Fact]
        public void RoundStartResetsTheTableOrIdlesOrReloads()
        {
            using (var s = AtTable(5, 1, Seat(cards: "[3,19,35]", bets: "[5]")))
            {
                // Round start is subcmd 9. gameStatus 1 starts a new round: id 43, the seat's
                // credit of 990, the logo in place of cards, and FUL active again.
                Send(s, 9, "{\"logicSeq\":2,\"gameUniqueId\":43,\"murniWinGet\":" + Murni + ",\"gameStatus\":1,\"nowPlayer\":" + Seat(credit: 990) + "}", 2);
                Assert.Equal("PERIODE 00000043", TextOf("mUniqueIdText"));
                Assert.Equal("990", TextOf("mTFCrditText/Value"));
                Assert.True(Shown("mCardPoker/mLogo") && !Shown("mCardPoker/mCardImages[0]"));
                Assert.Equal("mFULBtnSprite", Find("mFullHouseBtn").GetComponent<Image>().sprite.name);

                // Bets closed: credit at 0 and the idle deal loops 1..7 cards, then none.
                Send(s, 9, "{\"logicSeq\":3,\"gameUniqueId\":43,\"murniWinGet\":" + Murni + ",\"gameStatus\":0,\"nowPlayer\":" + Seat(credit: 990) + "}", 3);
                Assert.Equal("0", TextOf("mTFCrditText/Value"));
                PlayerLoop.Run(7.5f);
                Assert.True(Shown("mCardPoker/mCardImages[6]"));
                // The seventh idle card is 13C.
                Assert.Equal("13C", Card(6));
                PlayerLoop.Run(1f);
                Assert.False(Shown("mCardPoker/mCardImages[0]"));

                // Any other phase reloads the room the player entered.
                Send(s, 9, "{\"logicSeq\":4,\"gameUniqueId\":44,\"murniWinGet\":" + Murni + ",\"gameStatus\":5,\"nowPlayer\":" + Seat() + "}", 1);
                Assert.Equal("3D", Card(0));
                Assert.Equal("PERIODE 00000042", TextOf("mUniqueIdText"));
            }
        }

        [Fact]
        public void TableButtonsSwitchViewsSoundsAndPages()
        {
            using (var s = AtTable(1, 1))
            {
                // The sprot button swaps the card view for the other poker view and changes its
                // own icon; a second click swaps back.
                s.Do("click " + R + "/mSprotButton");
                Assert.True(Shown("mSprotPokerRoot") && !Shown("mCardPokerRoot"));
                Assert.Equal("mLYMBtnCardSpt", Find("mSprotButton/Icon").GetComponent<Image>().sprite.name);
                s.Do("click " + R + "/mSprotButton");
                Assert.True(Shown("mCardPokerRoot"));

                // mSTRf plays the straight-flush clip on the effect source; one frame later the
                // background music is not muted.
                Root.PlayJappyMusicByName("mSTRf");
                AudioSource effect = Find("mEffectAudioSource").GetComponent<AudioSource>();
                Assert.Equal("mStrFlushAudioClip", effect.clip.name);
                s.Frames(1);
                Assert.False(Sounds[0].mute);
                // The win effect button mutes the effect source and the background music, and
                // shows the muted icon.
                s.Do("click " + R + "/mWinEffectButton");
                Assert.True(effect.mute);
                Assert.Equal("mWinEffectBGMuteSprite", Find("mWinEffectButton/Icon").GetComponent<Image>().sprite.name);
                s.Frames(1);
                Assert.True(Sounds[0].mute);
                // FLUSH leaves the straight-flush clip on the effect source.
                Root.PlayJappyMusicByName("FLUSH");
                Assert.Equal("mStrFlushAudioClip", effect.clip.name);

                s.Do("click " + R + "/mRulerButton");
                Assert.NotNull(ClientSession.Page<UIGame6RulerPage>("UIGame6RulerPage"));
                s.Do("click DyUIRoot/UIGame6RulerPage/mCloseButton");
                s.Frames(1);
                Assert.Null(ClientSession.Page<UIGame6RulerPage>("UIGame6RulerPage"));

                s.Do("click " + R + "/mCashierButton");
                Assert.NotNull(ClientSession.Page<UIBankPageForVertical>("BankPageVertical"));

                // History text is shown as it is passed.
                Root.OnHistoryScroll("Bob: royal flush 5,000");
                Assert.Equal("Bob: royal flush 5,000", TextOf("mHistoryText"));

                // For 15, one out sprite comes from index 1 of one array and the other from index
                // 5 of the other array, with the color (1, 0.8, 0.2).
                Root.GetSpriteBorden(15, out Sprite man, out Sprite num, out Color color);
                Assert.Equal(new[] { "mLYMManAry[1]", "mLYMNumAry[5]" }, new[] { man.name, num.name });
                Assert.Equal(new Color(1f, 0.8f, 0.2f), color);
            }
        }

        [Fact]
        public void TiltAndTheChangeButtonReLayTheJackpotRows()
        {
            using (var s = AtTable(1, 1))
            {
                // The jackpot rows are moved by the layout code, so the test sets a size on the
                // first row to get fixed positions.
                Transform rows = Find("Mid/BetAndJackpotText/JackpotText").transform;
                ((RectTransform)rows.GetChild(0)).sizeDelta = new Vector2(100f, 30f);
                bool whirled = false;
                UIGame6PositionChange change = ClientSession.Find(R).GetComponent<UIGame6PositionChange>();
                // Records the whirl callback instead of what it would normally do.
                change.onWhirlEvent = () => whirled = true;
                try
                {
                    // One frame of sideways tilt starts the turn, and 0.6 seconds let it finish in
                    // the vertical layout.
                    Input.acceleration = new Vector3(1f, 0f, 0f);
                    s.Frames(1);
                    Input.acceleration = new Vector3(0f, 0f, 0f);
                    PlayerLoop.Run(0.6f);
                    Assert.True(whirled);
                    Assert.Equal(UIGame6PositionChange.enPositionType.VerticalScreen, change.CurPositionType);
                    // In the vertical layout, rows 5 and 9 sit at x -156, 120 apart.
                    Assert.Equal(new Vector3(-156f, -55f, 0f), rows.GetChild(5).localPosition);
                    Assert.Equal(new Vector3(-156f, -175f, 0f), rows.GetChild(9).localPosition);

                    // The change button toggles to the horizontal layout, which moves the same
                    // rows to x -56 and 150 higher.
                    s.Do("click " + R + "/mChangeButton");
                    PlayerLoop.Run(0.6f);
                    Assert.Equal(UIGame6PositionChange.enPositionType.HorizontalScreen, change.CurPositionType);
                    Assert.Equal(new Vector3(-56f, 95f, 0f), rows.GetChild(5).localPosition);
                    Assert.Equal(new Vector3(-56f, -25f, 0f), rows.GetChild(9).localPosition);
                }
                finally
                {
                    // Restores an upright reading, so the tilt does not carry into tests that run
                    // after this one.
                    Input.acceleration = new Vector3(0f, -1f, 0f);
                }
            }
        }

        [Fact]
        public void ChipLabelsFollowTheirRules()
        {
            using (var s = AtTable(1, 1))
            {
                UIGame6Chips chips = Chips;
                // FUL counts of 1 and 14 both show A; 11 to 13 show J, Q and K, and 10 shows as a
                // number.
                foreach (var (count, rank) in new[] { (1, "A"), (10, "10"), (11, "J"), (12, "Q"), (13, "K"), (14, "A") })
                {
                    chips.SetFulShow(count);
                    Assert.Equal("FUL " + rank, TextOf("mTFFULText"));
                }
                // An empty bet value is shown as "error".
                chips.SetTFBetValue("");
                Assert.Equal("error", TextOf("mTFBetText/Value"));

                // The three prizes go into the first three chip counts in reverse order, and the
                // fourth is cleared.
                chips.SetChipsPrize(1, 2, 3);
                Assert.Equal(new[] { "3", "2", "1", "" }, new[] { TextOf("mChipsCountTexts[0]"), TextOf("mChipsCountTexts[1]"), TextOf("mChipsCountTexts[2]"), TextOf("mChipsCountTexts[3]") });
                chips.SetChipsCount(enGameState.enGameState_waitBet_4, false, new[] { 5, 30 });
                Assert.Equal("350", TextOf("mBonusCountText"));
                Assert.Equal("000030000", TextOf("mJackPotRoot/0/Value"));
                // In the not-started state the bonus is blank and the first jackpot row shows
                // 000000500.
                chips.SetChipsCount(enGameState.enGameState_noStart, false, null);
                Assert.Equal("", TextOf("mBonusCountText"));
                Assert.Equal("000000500", TextOf("mJackPotRoot/0/Value"));

                // Counts run by digit groups: 45 units, then 300, then 12,000, each group in
                // (group / 100) seconds; a difference under 100 lands at once.
                Assert.Equal(6.45f, chips.EndShadowWin(12345), 3);
                Assert.Equal(10.5f, chips.EndShadowWin(1050), 3);
                // A value of 50 lands at once, so no time is returned.
                Assert.Equal(0f, chips.EndShadowWin(50));
                // Eleven seconds cover the longest count started above, 10.5 seconds, after which
                // the shadow label reads 0.
                PlayerLoop.Run(11f);
                Assert.Equal("0", TextOf("mBonusShadowText"));
            }
        }

        [Theory]
        [InlineData(1, "1D")]
        [InlineData(20, "4H")]
        [InlineData(45, "13C")]
        [InlineData(61, "13S")]
        [InlineData(0, null)]
        [InlineData(14, null)]
        [InlineData(62, null)]
        [InlineData(66, null)]
        public void CardCodesNameTheirSprites(int card, string sprite)
        {
            // The null cases mark codes with no sprite: 0, 14, 62 and 66 get no image, while 1
            // gives 1D and 61 gives 13S.
            Assert.Equal(sprite, UIGame6Root.GetCardTypeImg(card)?.name);
        }
    }
}
