/*
 * Drives the game-4 table UI end to end through a ClientSession. Each test logs in, enters a room
 * from a server message, then feeds game messages and clicks, and asserts on scene objects found
 * by hierarchy path. Msg nests a game payload as an escaped JSON string under body.privatedata.
 * Reply pairs each message with the client state that shows it was handled, while Server.Send plus
 * a fixed count of frames is used where nothing should change. Seat indices differ from chair
 * numbers: a watcher sees chair c on the c-th open seat, and a seated player sees the table turned
 * so their own chair is seat 0. PlayerLoop.Run advances game time so timed effects can be checked
 * before and after they end.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Game4Tests
    {
        /// <summary>
        /// Path prefixes for the table, the vertical chat page and the take-in page. Every lookup
        /// below uses the full hierarchy path, so these must match the scene's object names
        /// exactly.
        /// </summary>
        const string Root = "DyUIRoot/UIGame4Root/";
        const string Chat = "DyUIRoot/Game4ChatPageForVertical/ChatV/";
        const string Take = "DyUIRoot/TakeCoinPageForVertical/";
        /// <summary>
        /// Default room: five chairs, take-in from 1,000 to 10,000, bet chip 100. With Ann's
        /// default 12,345 coins, twice the bet chip is within reach, so the sit-down arrows show.
        /// </summary>
        const string FiveChairs = "{\"minGold\":1000,\"maxGold\":10000,\"maxPlayer\":5,\"betChip\":100}";

        /// <summary>
        /// Seat i is the child of Seats named by its index. Game(i) is the seated-view widget
        /// inside it; watcher views are reached through the sibling mUIGame4PlayerPokerWatch.
        /// </summary>
        static string Seat(int i) => Root + "Seats/" + i + "/";
        static string Game(int i) => Seat(i) + "mPokerRootObj/mUIGame4PlayerPokerGame/";
        /// <summary>
        /// TextOf throws if the object or its Text is absent. SpriteOf yields null when no sprite
        /// is set, so a comparison fails instead of throwing.
        /// </summary>
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;
        static string SpriteOf(string path) => ClientSession.Find(path).GetComponent<Image>().sprite?.name;
        /// <summary>
        /// An object that cannot be found counts as not shown, as does one that is inactive itself
        /// or under an inactive parent.
        /// </summary>
        static bool Shown(string path) => ClientSession.Find(path) != null && ClientSession.Find(path).activeInHierarchy;
        static UIGame4Root Table => UIGame4Root.GetInstance();

        /// <summary>
        /// True only while some AudioSource on the sound root is playing the named clip, so it must
        /// be checked right after the action, before the clip ends.
        /// </summary>
        static bool Played(string clip) => GameObject.Find("MonoSingletonRoot").GetComponents<AudioSource>()
            .Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);

        // A game-4 message from the server with its privatedata JSON text.
        static string Msg(int subcmd, string data) =>
            "{\"cmd\":6,\"gameid\":\"4\",\"subcmd\":" + subcmd + ",\"body\":{\"privatedata\":\"" + data.Replace("\"", "\\\"") + "\"}}";

        /// <summary>
        /// Sit-down payload: the chair number, the member id and name, and the chips brought to the
        /// table (jetton), which the seat shows as its desk chips.
        /// </summary>
        static string Member(int chair, string id, string name, long jetton) =>
            "{\"chair\":" + chair + ",\"member\":{\"id\":\"" + id + "\",\"name\":\"" + name + "\"},\"jetton\":" + jetton + "}";

        // Logs in as Ann (id 7) and enters room 2 of game 4 with the given room settings.
        static ClientSession AtTable(string room = FiveChairs, long coin = 12345, bool showChat = true)
        {
            var s = new ClientSession();
            // Wait for the login page, press login and take the client's cmd 1 request, then
            // answer it. isShowChat is the flag WithChatOffThePanelShowsOnlyTheMoveLog turns off.
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            // The condition given with each reply is the client state that shows the message was
            // taken in, so the next step starts from it.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"isShowChat\":" + (showChat ? "true" : "false") + ",\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":" + coin + "},\"gameId\":[4,5]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            EnterRoom(s, room);
            return s;
        }

        static void EnterRoom(ClientSession s, string room)
        {
            // The room settings travel as a JSON string inside fixRoomPrivate, so their quotes are
            // escaped the same way Msg escapes them.
            s.Server.Send("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"4\",\"roomid\":\"2\",\"roomInfo\":{\"fixRoomPrivate\":\"" + room.Replace("\"", "\\\"") + "\"}}}");
            // The wait requires the stored settings to equal this room, not just that some enter
            // pack exists. Without that, a second EnterRoom would pass at once on the first room's
            // pack.
            s.Until(() => LobbyManager.GetInstance().GetRoomEnterPack() != null && LobbyManager.GetInstance().GetRoomEnterPack().roomInfo.fixRoomPrivate == room
                && ClientSession.Page<UIGame4Root>("UIGame4Root") != null);
            s.Frames(2);
        }

        static void SitDown(ClientSession s, int chair, string id, string name, long jetton)
        {
            // Done once the table reports the chair as occupied. This is the table's own record
            // and does not depend on which seat displays the chair.
            s.Reply(Msg(1, Member(chair, id, name, jetton)), () => Table.IsSelfHavePlayer(chair));
        }

        // Bob (chair 1) and Ann (chair 2) at a five-chair table: Ann shows on seat 0, Bob on seat 7.
        static ClientSession Seated()
        {
            var s = AtTable();
            // Bob sits first, while Ann is still watching, so his seat is laid out in the watching
            // view and then moved when her own sit-down turns the table.
            SitDown(s, 1, "8", "Bob", 5000);
            SitDown(s, 2, "7", "Ann", 10000);
            return s;
        }

        static void Deal(ClientSession s)
        {
            // Chairs 1 and 2 are dealt; only the own chair gets card values. The wait is on Bob's
            // panel at seat 7, and 20 more frames run before the test goes on.
            s.Reply(Msg(3, "{\"chairs\":[1,2],\"cards\":[12,25]}"), () => Shown(Game(7) + "mPokerPanel"));
            s.Frames(20);
        }

        /// <summary>
        /// jetton is the chair's stack after the bet. The wait ends when that seat's desk chips
        /// show it formatted: Bob's 5,000 less a 50 blind is passed as 4950 and awaited as "4,950".
        /// seat must be where the chair shows in the current view.
        /// </summary>
        static void Bet(ClientSession s, int chair, int type, long chip, long jetton, int seat)
        {
            s.Reply(Msg(4, "{\"chair\":" + chair + ",\"type\":" + type + ",\"chip\":" + chip + ",\"jetton\":" + jetton + "}"),
                () => TextOf(Game(seat) + "mDeskChipText") == WriteAllCoinData.coinFomat(jetton));
        }

        [Fact]
        public void TheTableOpensTheSeatsOfItsChairCountForWatching()
        {
            // Nine chairs: every seat offers the chair with its arrow, and none shows an invite,
            // because Ann is only watching.
            using (var s = AtTable("{\"minGold\":1000,\"maxGold\":10000,\"maxPlayer\":9,\"betChip\":100}"))
            {
                for (int i = 0; i < 9; i++)
                {
                    Assert.True(Shown(Seat(i) + "mSitdownRootObj/jiantou"));
                    Assert.False(Shown(Seat(i) + "mInviteRootObj"));
                }

                // The same room entered again reloads it: five chairs now, and a bet chip whose
                // double is above Ann's coins hides the sit-down arrow.
                EnterRoom(s, "{\"minGold\":1000,\"maxGold\":10000,\"maxPlayer\":5,\"betChip\":10000}");
                // Five chairs show only seats 0, 2, 4, 5 and 7. Chair c of a watched table shows
                // at open[c], so chair 1 is seat 2, chair 2 is seat 4 and chair 3 is seat 5 in the
                // tests below.
                int[] open = { 0, 2, 4, 5, 7 };
                for (int i = 0; i < 9; i++)
                {
                    Assert.Equal(open.Contains(i), Shown(Seat(i)));
                }
                // Seat 4 still offers the chair; only its arrow is hidden.
                Assert.True(Shown(Seat(4) + "mSitdownRootObj"));
                Assert.False(Shown(Seat(4) + "mSitdownRootObj/jiantou"));
                // The static open-seat table for five chairs marks exactly one of seats 7 and 8.
                Assert.Equal(1, UIGame4Root.mSetOpenSet[5, 7] + UIGame4Root.mSetOpenSet[5, 8]);
            }
        }

        [Fact]
        public void OthersSitAndLeaveWhileThePlayerWatches()
        {
            using (var s = AtTable())
            {
                SitDown(s, 1, "8", "Bob", 5000);
                // While watching, chair 1 is seat 2. Its watch widget shows the name and the 5,000
                // stack with a thousands separator, and the seat is no longer offered.
                Assert.True(Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch"));
                Assert.Equal("Bob", TextOf(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mNameText"));
                Assert.Equal("5,000", TextOf(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mDeskChipText"));
                Assert.False(Shown(Seat(2) + "mSitdownRootObj"));

                // Cid comes back in the middle of a hand with 200 bet.
                s.Reply(Msg(1, "{\"chair\":3,\"member\":{\"id\":\"9\",\"name\":\"Cid\"},\"jetton\":800,\"turnChip\":200,\"betState\":3,\"playing\":true}"),
                    () => Table.IsSelfHavePlayer(3));
                // A player who returns mid-hand shows turnChip as their current bet. Their cards
                // show as backs, since a watcher never sees card values.
                Assert.Equal("200", TextOf(Seat(5) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mBetChip/mChipText"));
                Assert.Equal("card_back", SpriteOf(Seat(5) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mHandCards[0]"));

                // Another game's message and a chair the table lacks change nothing.
                s.Server.Send(Msg(1, Member(4, "10", "Dan", 100)).Replace("\"gameid\":\"4\"", "\"gameid\":\"5\""));
                s.Server.Send(Msg(1, Member(7, "10", "Dan", 100)));
                s.Frames(10);
                Assert.False(Table.IsSelfHavePlayer(4) || Table.IsSelfHavePlayer(7));

                // Bob leaves with 200 bet in the turn: the chips fly to the pot and the seat is free.
                s.Reply(Msg(2, "{\"chair\":1,\"turnJetton\":200}"), () => !Table.IsSelfHavePlayer(1));
                // turnJetton is what the leaving player had bet this turn. It shows on the seat's
                // start-up chip, which is gone half a second later when the chips reach the pot.
                Assert.Equal("200", TextOf(Seat(2) + "mPlayerStartUpChip/mChipText"));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj"));
                Assert.False(Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch"));
                PlayerLoop.Run(0.5f);
                Assert.False(Shown(Seat(2) + "mPlayerStartUpChip"));
            }
        }

        [Fact]
        public void SittingWithTooFewCoinsOnlyShowsATip()
        {
            using (var s = AtTable("{\"minGold\":20000,\"maxGold\":200000,\"maxPlayer\":5,\"betChip\":1000}"))
            {
                // minGold 20,000 is above Ann's 12,345 coins, so the click only shows a tip and no
                // take-in page opens.
                s.Do("click " + Seat(0) + "mSitdownRootObj/mSitdownButton");
                Assert.Equal("You don't have enough coins to sit at this table.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Null(ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical"));
            }
        }

        [Fact]
        public void SittingGoesThroughTheTakeInPageAndTurnsTheTableToThePlayer()
        {
            using (var s = AtTable())
            {
                SitDown(s, 1, "8", "Bob", 5000);
                // With Bob in chair 1, seat 4 is open[2], so the click asks the server for chair 2
                // (cmd 87, sitNum 2).
                s.Do("click " + Seat(4) + "mSitdownRootObj/mSitdownButton");
                Assert.Equal("{\"cmd\":87,\"gameid\":\"4\",\"sitNum\":2}", s.Received(87));
                // The take-in page shows the room's minimum and maximum. The amount starts at the
                // smaller of Ann's coins and the maximum: min(12,345, 10,000) = 10,000.
                Assert.Equal("Min/Max: 1,000/10,000", TextOf(Take + "mMinMaxText"));
                Assert.Equal("10,000", TextOf(Take + "mTakeMoneyText"));
                s.Frames(1);
                s.Do("click " + Take + "mBuyBtn");
                // Buying sends cmd 29 with the chair, room id and take-in. The table does not
                // change until the server's sit-down for Ann arrives.
                Assert.Equal("{\"cmd\":29,\"body\":{\"chair\":2,\"roomid\":\"2\",\"takeInJetton\":10000}}", s.Received(29));

                SitDown(s, 2, "7", "Ann", 10000);
                // The sit-down carries Ann's account id 7, so the table records chair 2 as its own
                // and turns. Chair 2 goes to seat 0, and chair 1 goes to seat 7, which is open[(1
                // - 2 + 5) % 5] = open[4].
                Assert.Equal(2, Table.mCurSitNum);
                Assert.Equal("Ann", TextOf(Game(0) + "mNameText"));
                Assert.Equal("Bob", TextOf(Game(7) + "mNameText"));
                // For a seated player, empty seats show the invite instead of the sit-down button.
                Assert.True(Shown(Seat(2) + "mInviteRootObj"));
                Assert.False(Shown(Seat(2) + "mSitdownRootObj"));

                // Ann leaves: the table turns back to watching, chair 1 on seat 2 again.
                s.Reply(Msg(2, "{\"chair\":2,\"turnJetton\":0}"), () => Table.mCurSitNum == -1);
                Assert.Equal("Bob", TextOf(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mNameText"));
                Assert.True(Shown(Seat(0) + "mSitdownRootObj"));
                // The seats Ann and Bob had show no player any more: Bob shows once.
                Assert.Equal(new[] { "Bob" }, ClientSession.Find(Root + "Seats").GetComponentsInChildren<Text>().Where(t => t.name == "mNameText").Select(t => t.text));
            }
        }

        [Fact]
        public void SittingInTheMiddleOfAHandKeepsTheOthersBets()
        {
            using (var s = AtTable())
            {
                SitDown(s, 1, "8", "Bob", 5000);
                // The deal and Bob's blind happen while Ann watches, so they appear on the watch
                // widget at seat 2.
                s.Reply(Msg(3, "{\"chairs\":[1]}"), () => Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mPokerPanel"));
                s.Reply(Msg(4, "{\"chair\":1,\"type\":1,\"chip\":50,\"jetton\":4950}"), () => Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mBetChip"));
                SitDown(s, 2, "7", "Ann", 10000);
                // After Ann sits, seat 7 carries over Bob's stack and his 50 bet, and the next
                // call adds to it: 50 + 50 = 100.
                Assert.Equal("4,950", TextOf(Game(7) + "mDeskChipText"));
                Assert.Equal("50", TextOf(Game(7) + "mBetChip/mChipText"));
                Bet(s, 1, (int)ETexasWinType.CALL, 50, 4900, 7);
                Assert.Equal("100", TextOf(Game(7) + "mBetChip/mChipText"));
            }
        }

        [Fact]
        public void ConfirmingATakeInForATakenChairIsRefused()
        {
            using (var s = AtTable())
            {
                // While Ann watches, seat 2 is chair 1. Bob takes chair 1 while her take-in page
                // is open, so confirming shows a tip and closes the page.
                s.Do("click " + Seat(2) + "mSitdownRootObj/mSitdownButton");
                s.Received(87);
                SitDown(s, 1, "8", "Bob", 5000);
                s.Frames(1);
                s.Do("click " + Take + "mBuyBtn");
                s.Frames(1);
                Assert.Equal("This seat is already taken.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Null(ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical"));
            }
        }

        [Fact]
        public void InviteOnAnEmptySeatPlaysTheButtonSound()
        {
            using (var s = Seated())
            {
                // Seat 2 is empty in Ann's turned view. Pressing its invite button only plays the
                // control sound here.
                s.Do("click " + Seat(2) + "mInviteRootObj/mInviteButton");
                Assert.True(Played(SoundManager.EFFECT_CTRL));
            }
        }

        [Fact]
        public void TheDealFliesThePlayersCardsInAndShowsBacksForOthers()
        {
            using (var s = Seated())
            {
                // Right after the deal, the own cards are hidden while the send animation runs,
                // and the other seat already shows backs.
                s.Reply(Msg(3, "{\"chairs\":[1,2],\"cards\":[12,25]}"), () => Shown(Game(7) + "mPokerPanel"));
                Assert.False(Shown(Game(0) + "mHandCards[0]"));
                Assert.True(Shown(Game(0) + "mSendCardAnimation"));
                Assert.Equal("card_back", SpriteOf(Game(7) + "mHandCards[1]"));
                // Two cards each take SEND_TIME. After 2 × SEND_TIME plus a margin, the own cards
                // show their values and the animation object is hidden.
                PlayerLoop.Run(2 * UIGame4SendCardAnimation.SEND_TIME + 0.1f);
                Assert.Equal("card_12", SpriteOf(Game(0) + "mHandCards[0]"));
                Assert.Equal("card_25", SpriteOf(Game(0) + "mHandCards[1]"));
                Assert.False(Shown(Game(0) + "mSendCardAnimation"));
            }
        }

        [Fact]
        public void ASpectatorSeesOnlyBacks()
        {
            using (var s = AtTable())
            {
                SitDown(s, 1, "8", "Bob", 5000);
                SitDown(s, 3, "9", "Cid", 5000);
                // The deal message carries no cards, so a watcher sees backs on every dealt seat:
                // chair 1 at seat 2 and chair 3 at seat 5.
                s.Reply(Msg(3, "{\"chairs\":[1,3]}"), () => Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mPokerPanel"));
                Assert.Equal("card_back", SpriteOf(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mHandCards[0]"));
                Assert.Equal("card_back", SpriteOf(Seat(5) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mHandCards[1]"));
            }
        }

        [Fact]
        public void BetsAddUpInTheRoundAndGoToThePotWhenItEnds()
        {
            using (var s = Seated())
            {
                Deal(s);
                // Bob blinds 50, Ann blinds 100, then Bob calls 50. His chip shows the round total
                // of 100, and the state text and sound name the call.
                Bet(s, 1, (int)ETexasWinType.BLIND, 50, 4950, 7);
                Bet(s, 2, (int)ETexasWinType.BLIND, 100, 9900, 0);
                Bet(s, 1, (int)ETexasWinType.CALL, 50, 4900, 7);
                Assert.Equal("100", TextOf(Game(7) + "mBetChip/mChipText"));
                Assert.Equal("Call", TextOf(Game(7) + "mStateText"));
                Assert.True(Shown(Game(7) + "mStateText"));
                Assert.True(Played("Game4_CALL"));

                // Message 7 ends the round with the board cards. The pot text, empty until then,
                // becomes the sum of the round's bets (100 + 100 = 200), and the state texts
                // clear.
                s.Reply(Msg(7, "{\"cards\":[51,38,11]}"), () => TextOf(Root + "mPotText") != string.Empty);
                Assert.Equal("200", TextOf(Root + "mPotText"));
                Assert.False(Shown(Game(7) + "mStateText"));
                // The seat bet chips are gone half a second later, so the next bet starts a new
                // total.
                PlayerLoop.Run(0.5f);
                Assert.False(Shown(Game(7) + "mBetChip"));

                // The next round counts from zero.
                Bet(s, 1, (int)ETexasWinType.RAISE, 300, 4600, 7);
                Assert.Equal("300", TextOf(Game(7) + "mBetChip/mChipText"));
            }
        }

        [Fact]
        public void AFoldMarksTheSeatAndItsLaterBetsAreIgnored()
        {
            using (var s = Seated())
            {
                Deal(s);
                // Message 5 is a fold: the seat shows its card-state object and the Fold text. A
                // later bet from that chair is sent without a wait, and after ten frames Bob's
                // stack is still 5,000, although the bet would leave 4,900.
                s.Reply(Msg(5, "{\"chair\":1}"), () => Shown(Game(7) + "mCardsStateObj"));
                Assert.Equal("Fold", TextOf(Game(7) + "mStateText"));
                Assert.True(Played("Game4_FOLD"));
                s.Server.Send(Msg(4, "{\"chair\":1,\"type\":3,\"chip\":100,\"jetton\":4900}"));
                s.Frames(10);
                Assert.Equal("5,000", TextOf(Game(7) + "mDeskChipText"));
            }
        }

        [Fact]
        public void OnlyTheActingSeatIsMarked()
        {
            using (var s = Seated())
            {
                Deal(s);
                // Message 6 marks the acting chair. Marking chair 2 moves the mark from seat 7 to
                // seat 0, and a check by chair 2 then clears it.
                s.Reply(Msg(6, "{\"chair\":1}"), () => Shown(Game(7) + "mSelectedObj"));
                s.Reply(Msg(6, "{\"chair\":2}"), () => Shown(Game(0) + "mSelectedObj"));
                Assert.False(Shown(Game(7) + "mSelectedObj"));
                s.Reply(Msg(4, "{\"chair\":2,\"type\":2,\"chip\":0,\"jetton\":10000}"), () => Shown(Game(0) + "mStateText"));
                Assert.Equal("Check", TextOf(Game(0) + "mStateText"));
                Assert.False(Shown(Game(0) + "mSelectedObj"));
            }
        }

        [Fact]
        public void TheShowdownShowsHandsAndWinnersThenClears()
        {
            using (var s = Seated())
            {
                Deal(s);
                // Message 8 lists each player's hand type, best five cards and hand cards. Chair 2
                // shows at seat 0 and chair 1 at seat 7, where Bob's backs turn into his real hand
                // cards.
                s.Reply(Msg(8, "{\"players\":[{\"chair\":2,\"cardType\":2,\"cards\":[12,25,38,51,11],\"handCards\":[12,25]},{\"chair\":1,\"cardType\":7,\"cards\":[38,51,10,23,11],\"handCards\":[10,23]}]}"),
                    () => Shown(Game(7) + "mComboText"));
                Assert.Equal("Four of a Kind", TextOf(Game(0) + "mComboText"));
                Assert.Equal("Two Pair", TextOf(Game(7) + "mComboText"));
                Assert.Equal("card_10", SpriteOf(Game(7) + "mHandCards[0]"));

                // Message 9 gives each chair's win and new stack. Only a positive win shows a
                // +amount, on the seat and in its talk bubble. The bubble image is the first
                // reward sprite for a winner and the second for the other seat.
                s.Reply(Msg(9, "{\"results\":[{\"chair\":2,\"winChip\":700,\"jetton\":10700},{\"chair\":1,\"winChip\":0,\"jetton\":4700}]}"),
                    () => Shown(Game(0) + "mWinText"));
                Assert.Equal("+700", TextOf(Game(0) + "mWinText"));
                Assert.Equal("10,700", TextOf(Game(0) + "mDeskChipText"));
                Assert.False(Shown(Game(7) + "mWinText"));
                Assert.Equal("+700", TextOf(Seat(0) + "mTalk/mText"));
                Assert.Equal("mRewardSprites[0]", SpriteOf(Seat(0) + "mTalk/mImage"));
                Assert.Equal("mRewardSprites[1]", SpriteOf(Seat(7) + "mTalk/mImage"));

                // After SHOWDOWN_TIME the hand type, win text and bubble clear, but Ann's own hand
                // cards stay.
                PlayerLoop.Run(UIGame4Root.SHOWDOWN_TIME + 0.1f);
                Assert.False(Shown(Game(0) + "mComboText") || Shown(Game(0) + "mWinText") || Shown(Seat(0) + "mTalk"));
                Assert.Equal("card_12", SpriteOf(Game(0) + "mHandCards[0]"));
            }
        }

        [Fact]
        public void APlayerLeftWithoutChipsIsOfferedTheEmptySeats()
        {
            using (var s = Seated())
            {
                Deal(s);
                // Ann's stack drops to 0. The empty seats of her view switch from invite back to
                // sit-down, with the arrow, since 12,345 coins cover twice the 100 bet chip.
                s.Reply(Msg(9, "{\"results\":[{\"chair\":1,\"winChip\":10000,\"jetton\":15000},{\"chair\":2,\"winChip\":0,\"jetton\":0}]}"),
                    () => Shown(Seat(2) + "mSitdownRootObj"));
                Assert.False(Shown(Seat(2) + "mInviteRootObj"));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj/jiantou"));
            }
        }

        [Fact]
        public void ChatLinesShowAsBubblesOnlyToASeatedPlayer()
        {
            using (var s = AtTable())
            {
                SitDown(s, 1, "8", "Bob", 5000);
                // A line from Bob while Ann only watches shows no bubble. It is sent without a
                // wait, and ten frames run so it would have had an effect.
                s.Server.Send(Msg(10, "{\"chair\":1,\"isEmotion\":false,\"content\":\"Hi\"}"));
                s.Frames(10);
                Assert.False(Shown(Seat(2) + "mPokerRootObj/mUIGame4PlayerPokerWatch/mTalkText"));

                SitDown(s, 2, "7", "Ann", 10000);
                // Once Ann is seated, the same kind of line shows on Bob's seat 7 and hides after
                // TALK_TIME.
                s.Reply(Msg(10, "{\"chair\":1,\"isEmotion\":false,\"content\":\"Nice hand!\"}"), () => Shown(Game(7) + "mTalkText"));
                Assert.Equal("Nice hand!", TextOf(Game(7) + "mTalkText"));
                PlayerLoop.Run(UIGame4PlayerPoker.TALK_TIME + 0.1f);
                Assert.False(Shown(Game(7) + "mTalkText"));
            }
        }

        [Fact]
        public void TheChatPanelShowsTheMoveLogAndFollowsIt()
        {
            using (var s = Seated())
            {
                Deal(s);
                Bet(s, 1, (int)ETexasWinType.BLIND, 50, 4950, 7);
                // With chat on, the panel opens on the move-log tab. The log starts at the hand
                // header, with one line per move.
                s.Do("click " + Root + "mChatButton");
                Assert.True(Shown(Chat + "mGameMoveTransFather"));
                Assert.False(Shown(Chat + "mChatTransFather"));
                Assert.Equal("--- New hand ---\nBob: Blind 50\n", TextOf(Chat + "mGameMoveText"));
                // The panel builds four emotion buttons and the short phrases; phrase 3 reads Good
                // luck!
                Assert.Equal(4, ClientSession.Find(Chat + "mEmotionRootObj").transform.childCount);
                Assert.Equal("Good luck!", TextOf(Chat + "mShorMsgRootObj/3/mText"));

                // A move made while the panel is open shows at the next poll.
                s.Reply(Msg(7, "{\"cards\":[51,38,11]}"), () => TextOf(Root + "mPotText") != string.Empty);
                s.Frames(10);
                Assert.EndsWith("Board: ♠A ♣A ♦K\n", TextOf(Chat + "mGameMoveText"));

                // The chat tab shows the chat side, and the panel opens on it the next time.
                s.Do("click " + Chat + "mTapBarChat");
                Assert.True(Shown(Chat + "mChatTransFather"));
                Assert.False(Shown(Chat + "mGameMoveTransFather"));
                // Closing finishes after its slide, so half a second passes before the panel is
                // reopened.
                s.Do("click " + Chat + "mCloseButton");
                PlayerLoop.Run(0.5f);
                s.Do("click " + Root + "mChatButton");
                Assert.True(Shown(Chat + "mChatTransFather"));
                // The two tabs are one group: the move-log tab turns the chat tab off and shows the log.
                s.Do("click " + Chat + "mTapBarGameMove");
                Assert.True(Shown(Chat + "mGameMoveTransFather"));
                Assert.False(Shown(Chat + "mChatTransFather"));
            }
        }

        [Fact]
        public void TheMoveLogShowsOnlyTheNewestLines()
        {
            // MAX_LENGTH is a static shared by every test. It is saved here and restored in
            // finally, even if an assert fails.
            int max = UIGame4ChatPage.MAX_LENGTH;
            try
            {
                UIGame4ChatPage.MAX_LENGTH = 2;
                using (var s = Seated())
                {
                    Deal(s);
                    Bet(s, 1, (int)ETexasWinType.BLIND, 50, 4950, 7);
                    Bet(s, 2, (int)ETexasWinType.BLIND, 100, 9900, 0);
                    s.Do("click " + Root + "mChatButton");
                    // With room for only two lines, the oldest one (the hand header) is dropped
                    // and the two blinds remain.
                    Assert.Equal("Bob: Blind 50\nAnn: Blind 100\n", TextOf(Chat + "mGameMoveText"));
                }
            }
            finally
            {
                UIGame4ChatPage.MAX_LENGTH = max;
            }
        }

        [Fact]
        public void WithChatOffThePanelShowsOnlyTheMoveLog()
        {
            using (var s = AtTable(showChat: false))
            {
                // isShowChat was false at login, so the chat tab is hidden and the panel has only
                // the log side.
                s.Do("click " + Root + "mChatButton");
                Assert.False(Shown(Chat + "mTapBarChat"));
                Assert.True(Shown(Chat + "mGameMoveTransFather"));
                Assert.False(Shown(Chat + "mChatTransFather"));
            }
        }

        [Fact]
        public void PickingAPhraseOrAnEmojiSaysItAndClosesThePanel()
        {
            using (var s = Seated())
            {
                s.Do("click " + Root + "mChatButton");
                // Phrase 1 goes out as cmd 6, subcmd 10, with isEmotion false and the phrase text,
                // nested the same way as server messages. The panel is closed by the next frame.
                s.Do("click " + Chat + "mShorMsgRootObj/1");
                Assert.Equal("{\"cmd\":6,\"gameid\":\"4\",\"subcmd\":10,\"body\":{\"privatedata\":\"{\\\"isEmotion\\\":false,\\\"content\\\":\\\"Nice hand!\\\"}\"}}", s.Received(6));
                s.Frames(1);
                Assert.False(UIPageManager.IsPageOpen(UIPageManager.Game4ChatPagePath));

                s.Do("click " + Root + "mChatButton");
                // Emotion 1 goes out with isEmotion true and plays the choose sound.
                s.Do("click " + Chat + "mEmotionRootObj/1");
                Assert.Contains("{\\\"isEmotion\\\":true,\\\"content\\\":\\\":D\\\"}", s.Received(6));
                Assert.True(Played(SoundManager.EFFECT_GAME4_CHOOSE));
            }
        }

        [Fact]
        public void ClosingSlidesThePanelOutBeforeItGoes()
        {
            using (var s = Seated())
            {
                s.Do("click " + Root + "mChatButton");
                // After 0.6 s the opening slide has finished: the vertical root is at y 244 and
                // the horizontal one at x -358, compared to three decimal places.
                PlayerLoop.Run(0.6f);
                Assert.Equal(244f, ClientSession.Find(Chat + "mRootImage").GetComponent<RectTransform>().anchoredPosition.y, 3);
                Assert.Equal(-358f, ClientSession.Find("DyUIRoot/Game4ChatPageForVertical/ChatH/mRootImage").GetComponent<RectTransform>().anchoredPosition.x, 3);
                // Tapping the mask starts the closing slide. The page is still open two frames
                // later and is closed within half a second.
                s.Do("click " + Chat + "mCloseMask");
                s.Frames(2);
                Assert.True(UIPageManager.IsPageOpen(UIPageManager.Game4ChatPagePath));
                PlayerLoop.Run(0.5f);
                Assert.False(UIPageManager.IsPageOpen(UIPageManager.Game4ChatPagePath));
            }
        }

        [Fact]
        public void AHistorySeatShowsAPastHandOrAnEmptyChair()
        {
            using (var s = AtTable())
            {
                // SetHisMemberInfo is called directly on seat 4's component, with no server
                // message. With a set record and true, the seat shows the past player's name, hand
                // cards, win and button mark, and no sit-down.
                UIGame4Player seat = ClientSession.Find(Seat(4)).GetComponent<UIGame4Player>();
                var info = new TexaspokerProto.hisMemberInfo { bIsSet = true, name = "Bob", handCards = new[] { 10, 23 }, winChip = 300 };
                seat.SetHisMemberInfo(info, true);
                Assert.Equal("Bob", TextOf(Game(4) + "mNameText"));
                Assert.Equal("card_23", SpriteOf(Game(4) + "mHandCards[1]"));
                Assert.Equal("+300", TextOf(Game(4) + "mWinText"));
                Assert.True(Shown(Game(4) + "mButtonMark"));
                Assert.False(Shown(Seat(4) + "mSitdownRootObj"));

                // A default record with false empties the name, hides the cards and offers the
                // invite instead.
                seat.SetHisMemberInfo(new TexaspokerProto.hisMemberInfo(), false);
                Assert.Equal(string.Empty, TextOf(Game(4) + "mNameText"));
                Assert.False(Shown(Game(4) + "mPokerPanel"));
                Assert.True(Shown(Seat(4) + "mInviteRootObj"));
            }
        }
    }
}
