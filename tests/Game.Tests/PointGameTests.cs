/*
 * Plays the point game table through a connected ClientSession: the tests log in, feed server
 * replies and game messages as JSON, click and drag UI objects by their scene paths, and read back
 * texts and visibility. The helpers build those paths from a seat's place on screen, with place 0
 * as the bottom seat. AtTable, SitAnn and Dealt bring the session step by step to a room, a taken
 * seat and a dealt hand. Each click that talks to the server is followed by Received with the
 * command number it should send, and Send wraps table messages for game id 5.
 */
using System.Linq;
using PointGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PointGameTests
    {
        const string Root = "DyUIRoot/PointGameRoomPage/";
        const string Jackpot = Root + "mBuyJackpot/";
        const string Peek = Root + "mDragCard";
        const string Tip = "DyUIRoot/TipsPageVertical/mContentText";

        /// <summary>
        /// A place counts seat objects on screen, not the server's chair; which chair shows at
        /// which place depends on whether the own player is seated, as the sitting test shows.
        /// </summary>
        static string Seat(int place) => Root + "PlayerInfo_0 (" + place + ")/";

        static string Game(int place) => Seat(place) + "mUIGame4PlayerPokerGame/";

        static string Watch(int place) => Seat(place) + "mUIGame4PlayerPokerWatch/";

        static string Cards(int place) => Game(place) + "mSendCardAnimation/mCardsText";

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// True only for an object that exists and is active along with all its parents, so a
        /// hidden seat also hides everything under it.
        /// </summary>
        static bool Shown(string path)
        {
            GameObject go = ClientSession.Find(path);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>
        /// The peek card's local position, used to follow drags and the spring back.
        /// </summary>
        static Vector3 Card() => ClientSession.Find(Peek + "/mCardGo").transform.localPosition;

        /// <summary>
        /// Builds the enter-room reply, command 28, for game 5 and room 1. The room's limits sit in
        /// a JSON string nested inside the JSON, hence the escaped quotes: take-in 1,000 to 100,000
        /// and the given seat count.
        /// </summary>
        static string Room(int maxPlayer) =>
            "{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"5\",\"roomid\":\"1\",\"roomInfo\":{\"fixRoomPrivate\":\"{\\\"minGold\\\":1000,\\\"maxGold\\\":100000,\\\"maxPlayer\\\":" + maxPlayer + "}\"}}}";

        // Logs in as Ann (id 7, 12,345 coins) in the skin-11 build and enters room 1 of the domino
        // game, which that skin shows as the point game: take-in 1,000 to 100,000.
        static ClientSession AtTable(int maxPlayer = 5)
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[4,5]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            // The skin flag is set before the room reply is fed, so the room opens as
            // RootForPointGame rather than on the domino root path.
            LoginManager.IsSkin11 = true;
            s.Reply(Room(maxPlayer), () => RootForPointGame.GetInstance() != null);
            return s;
        }

        // A game message of the server ('quotes' stand for "), taken by the table.
        static void Send(ClientSession s, int subcmd, string data) => s.GameMessage("5", subcmd, data);

        /// <summary>
        /// Seats a player through a server sit-down message; the chair is the server's number, not
        /// the place.
        /// </summary>
        static void Sit(ClientSession s, int chair, string id, string name) =>
            Send(s, RootForPointGame.SUB_SITDOWN, "{'chair':" + chair + ",'member':{'id':'" + id + "','name':'" + name + "'}}");

        // Ann presses the sit-down button of the seat at the place, takes in and the server seats her.
        static void SitAnn(ClientSession s, int place)
        {
            s.Do("click " + Seat(place) + "mSitdownRootObj/mSitdownButton");
            // Command 87 is the sit-down request. One frame passes before the take-coin page's buy
            // button is clicked, the buy sends command 29, and the server's sit-down message then
            // fills the seat.
            s.Received(87);
            s.Frames(1);
            s.Do("click DyUIRoot/TakeCoinPageForVertical/mBuyBtn");
            s.Received(29);
            Sit(s, place, "7", "Ann");
        }

        // Ann at chair 3 (the bottom seat) and Bob at chair 2 (place 4) are dealt a hand.
        static ClientSession Dealt()
        {
            ClientSession s = AtTable();
            Sit(s, 2, "9", "Bob");
            SitAnn(s, 3);
            Send(s, RootForPointGame.SUB_GAME_START, "{'chairs':[2,3]}");
            Send(s, RootForPointGame.SUB_DEAL, "{'chair':3,'cards':[7,3,12]}");
            // The other player's hand arrives as zeros, which the table shows as card backs.
            Send(s, RootForPointGame.SUB_DEAL, "{'chair':2,'cards':[0,0,0]}");
            return s;
        }

        [Fact]
        public void TheSkin11BuildShowsTheDominoRoomAsThePointGame()
        {
            // The flag is cleared first to show that game 5 normally loads the domino root;
            // AtTable then sets it, and no domino root is created.
            LoginManager.IsSkin11 = false;
            Assert.Equal("Prefabs/Game5/UIGame5Root", CStateGame.GetRootPath("5"));
            using (var s = AtTable())
            {
                Assert.Null(UIGame5Root.GetInstance());
                // A 5-seat room shows places 0 to 4 and hides 5 and 6, and while the own player is
                // not seated an empty seat offers sitting down, not an invite.
                Assert.Equal(new[] { true, true, true, true, true, false, false }, Enumerable.Range(0, 7).Select(i => Shown(Seat(i))));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj"));
                Assert.False(Shown(Seat(2) + "mInviteRootObj"));
                Assert.False(Shown(Peek));

                Sit(s, 2, "9", "Bob");
                // While watching, chair 2 shows at place 2 in the watch view, and its sit-down
                // button goes away.
                Assert.Equal("Bob", TextOf(Watch(2) + "mNameText"));
                Assert.False(Shown(Seat(2) + "mSitdownRootObj"));
                // Standing up empties the seat again: the watch view hides and the sit-down button
                // comes back.
                Send(s, RootForPointGame.SUB_STANDUP, "{'chair':2}");
                Assert.False(Shown(Watch(2)));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj"));

                // The room entered again, now a 7-seat table: every chair empty again.
                Sit(s, 2, "9", "Bob");
                // The wait ends once place 6 shows, which the 5-seat layout had hidden.
                s.Reply(Room(7), () => Shown(Seat(6)));
                Assert.False(Shown(Watch(2)));
            }
        }

        [Fact]
        public void SittingDownChecksTheMoneyTakesInAndTurnsTheTable()
        {
            using (var s = AtTable())
            {
                // 999 is below the 1,000 minimum, so the click gives only the tip and no take-coin
                // page opens.
                LoginManager.GetInstance().SetAllCoin(999);
                s.Do("click " + Seat(3) + "mSitdownRootObj/mSitdownButton");
                Assert.Equal("You need more coins to sit down at this table.", TextOf(Tip));
                Assert.Null(ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical"));

                LoginManager.GetInstance().SetAllCoin(12345);
                Sit(s, 2, "9", "Bob");
                s.Do("click " + Seat(3) + "mSitdownRootObj/mSitdownButton");
                // The request carries the chosen chair, the take-coin page shows the room's limits
                // with thousands separators, and the chair is kept in mCurSitNum.
                Assert.Equal("{\"cmd\":87,\"gameid\":\"5\",\"sitNum\":3}", s.Received(87));
                Assert.Equal("Min/Max: 1,000/100,000", TextOf("DyUIRoot/TakeCoinPageForVertical/mMinMaxText"));
                Assert.Equal(3, RootForPointGame.GetInstance().mCurSitNum);
                s.Frames(1);
                s.Do("click DyUIRoot/TakeCoinPageForVertical/mBuyBtn");
                // The take-in is the whole balance of 12,345, which lies within the room's 1,000
                // to 100,000.
                Assert.Equal("{\"cmd\":29,\"body\":{\"chair\":3,\"roomid\":\"1\",\"takeInJetton\":12345}}", s.Received(29));

                // Chair 3 comes to the bottom seat; empty seats now invite instead.
                Sit(s, 3, "7", "Ann");
                // Once the own player is seated at chair 3, the seats turn so that chair is at
                // place 0. Chair 2, one before it, lands at place 4, the place before 0 on the
                // 5-seat table.
                Assert.Equal("Ann", TextOf(Game(0) + "mNameText"));
                Assert.Equal("Bob", TextOf(Game(4) + "mNameText"));
                // While seated, an empty seat offers an invite instead of sitting down.
                Assert.True(Shown(Seat(1) + "mInviteRootObj"));
                Assert.False(Shown(Seat(1) + "mSitdownRootObj"));

                // The own chair left: watching again from chair 0 at the bottom.
                Send(s, RootForPointGame.SUB_STANDUP, "{'chair':3}");
                Assert.True(Shown(Seat(3) + "mSitdownRootObj"));
                Assert.Equal("Bob", TextOf(Watch(2) + "mNameText"));
            }
        }

        [Fact]
        public void ARoundDealsTakesBetsAndShowsTheHandsAndTheWinner()
        {
            using (var s = Dealt())
            {
                // The own last card is the peek card; the other hand shows its backs.
                Assert.Equal("7 3 #", TextOf(Cards(0)));
                Assert.Equal("# # #", TextOf(Cards(4)));
                Assert.True(Shown(Peek));

                Send(s, RootForPointGame.SUB_TURN, "{'chair':3,'leftTime':15}");
                // The turn message starts the chair's timer at leftTime, and the chair's own bet
                // hides it again.
                Assert.Equal("15", TextOf(Game(0) + "mTimerText"));
                Send(s, RootForPointGame.SUB_BET, "{'chair':3,'betType':2,'chip':200}");
                Assert.False(Shown(Game(0) + "mTimerText"));
                Send(s, RootForPointGame.SUB_TURN, "{'chair':2,'leftTime':9}");
                Send(s, RootForPointGame.SUB_BET, "{'chair':2,'betType':3,'chip':100}");
                Send(s, RootForPointGame.SUB_BET, "{'chair':2,'betType':3,'chip':300}");
                // Bets within one hand add up, 100 + 300 = 400, and bet type 3 is shown as Raise.
                Assert.Equal("400", TextOf(Game(4) + "mBetText"));
                Assert.Equal("Raise", TextOf(Game(4) + "mStateText"));
                Send(s, RootForPointGame.SUB_CHAT, "{'chair':2,'text':'Your move'}");
                Assert.Equal("Your move", TextOf(Seat(4) + "mTalk/mTalkText"));

                // The result turns every listed hand face up with its card type, and type 1 reads
                // Six Gods. Only chairs in pots get a win text, here +600 for chair 3. The other
                // hand loses its bet text, and the peek card goes away.
                Send(s, RootForPointGame.SUB_RESULT, "{'players':[{'chair':3,'cards':[7,3,12],'cardType':1},{'chair':2,'cards':[1,2,4],'cardType':0}],'pots':[{'chair':3,'win':600}]}");
                Assert.Equal("7 3 12", TextOf(Cards(0)));
                Assert.Equal("Six Gods", TextOf(Game(0) + "mCardTypeText"));
                Assert.Equal("+600", TextOf(Game(0) + "mWinText"));
                Assert.Equal("1 2 4", TextOf(Cards(4)));
                Assert.False(Shown(Game(4) + "mWinText"));
                Assert.False(Shown(Game(4) + "mBetText"));
                Assert.False(Shown(Peek));

                // The next hand starts clean and counts the bets from zero; a fold throws the cards.
                Send(s, RootForPointGame.SUB_GAME_START, "{'chairs':[2,3]}");
                // A new start clears the last hand's win and cards, so the next bet of 50 shows
                // 50, not 450.
                Assert.False(Shown(Game(0) + "mWinText"));
                Assert.False(Shown(Cards(0)));
                Send(s, RootForPointGame.SUB_BET, "{'chair':2,'betType':2,'chip':50}");
                Assert.Equal("50", TextOf(Game(4) + "mBetText"));
                Send(s, RootForPointGame.SUB_DEAL, "{'chair':3,'cards':[5,6]}");
                // A fold shows the fold marker and removes the cards and the peek card, even right
                // after a deal.
                Send(s, RootForPointGame.SUB_FOLD, "{'chair':3}");
                Assert.True(Shown(Game(0) + "mFoldObj"));
                Assert.False(Shown(Cards(0)));
                Assert.False(Shown(Peek));
            }
        }

        [Fact]
        public void AJackpotTicketIsBoughtOnlyWithTheMoneyAndTickedByTheServersAnswer()
        {
            using (var s = AtTable())
            {
                // The tiers fill the three buttons in order: 500 and 20,000 are shown, a tier of 0
                // hides the third button, and jackpotVal 20000 ticks the second tier as held.
                Send(s, RootForPointGame.SUB_JACKPOT_INFO, "{'tiers':[500,20000,0],'jackpotVal':20000}");
                Assert.Equal("500", TextOf(Jackpot + "m500Text"));
                Assert.Equal("20,000", TextOf(Jackpot + "m1000Text"));
                Assert.False(Shown(Jackpot + "m2000Button"));
                Assert.True(Shown(Jackpot + "m1000CheckImg"));

                // The tier already held can be asked for again whatever the money.
                s.Do("click " + Jackpot + "m1000Button");
                // The request is game message 6 inside command 6, with the amount in a nested JSON
                // string; the held 20,000 tier is sent although the balance is only 12,345.
                Assert.Equal("{\"cmd\":6,\"gameid\":\"5\",\"subcmd\":6,\"body\":{\"privatedata\":\"{\\\"jackpotVal\\\":20000}\"}}", s.Received(6));
                // An answer of 0 means no ticket: the tip says so and the tick goes away.
                Send(s, RootForPointGame.SUB_BUY_JACKPOT, "{'result':true,'jackpotVal':0}");
                Assert.Equal("You hold no jackpot ticket now.", TextOf(Tip));
                Assert.False(Shown(Jackpot + "m1000CheckImg"));

                // Not held and more than the money: only the tip.
                s.Do("click " + Jackpot + "m1000Button");
                s.Frames(1);
                Assert.Equal("You don't have enough coins for this jackpot ticket.", TextOf(Tip));
                s.Do("click " + Jackpot + "m500Button");
                Assert.Contains("jackpotVal\\\":500}", s.Received(6));

                // A failed answer gives a tip naming the amount and ticks nothing, while a
                // successful one ticks the tier of the same value.
                Send(s, RootForPointGame.SUB_BUY_JACKPOT, "{'result':false,'jackpotVal':500}");
                Assert.Equal("The jackpot ticket of 500 could not be bought.", TextOf(Tip));
                Assert.False(Shown(Jackpot + "m500CheckImg"));
                Send(s, RootForPointGame.SUB_BUY_JACKPOT, "{'result':true,'jackpotVal':500}");
                Assert.Equal("You hold a jackpot ticket of 500.", TextOf(Tip));
                Assert.True(Shown(Jackpot + "m500CheckImg"));
                // An amount of no tier changes nothing.
                Send(s, RootForPointGame.SUB_BUY_JACKPOT, "{'result':true,'jackpotVal':700}");
                Assert.True(Shown(Jackpot + "m500CheckImg"));
            }
        }

        [Fact]
        public void ThePeekCardSpringsBackUntilDraggedFarEnoughAndThenShowsTheCard()
        {
            using (var s = Dealt())
            {
                // The open place is set to (0.4, 0, 0.3) in local space before any drag.
                Transform end = ClientSession.Find(Peek + "/m_CardEndTf").transform;
                end.localPosition = new Vector3(0.4f, 0, 0.3f);

                // A short drag moves the card (damped) and lets it spring back to the start.
                s.Do("drag " + Peek + " 60 0");
                Assert.InRange(Card().x, 0.1f, 0.32f);
                PlayerLoop.Run(1f);
                Assert.Equal(Vector3.zero, Card());
                // Closed, a tap does nothing and a second within 0.4 s shows the card.
                s.Do("click " + Peek);
                s.Frames(15);
                s.Do("click " + Peek);
                Assert.Equal("7 3 #", TextOf(Cards(0)));
                s.Do("click " + Peek);
                Assert.Equal("7 3 12", TextOf(Cards(0)));
                Assert.False(Shown(Peek));

                // Past the threshold it opens: it springs to the open place and one tap shows it.
                Send(s, RootForPointGame.SUB_DEAL, "{'chair':3,'cards':[7,3,12]}");
                // A drag of 400 along y drives z to 0.38 at once, beyond the 0.3 of the open
                // place; after a second the card rests exactly at the open place, and a single tap
                // then shows it.
                s.Do("drag " + Peek + " 0 400");
                Assert.Equal(0.38f, Card().z, 3);
                PlayerLoop.Run(1f);
                Assert.Equal(end.localPosition, Card());
                s.Do("click " + Peek);
                Assert.Equal("7 3 12", TextOf(Cards(0)));
                Assert.False(Shown(Peek));
            }
        }
    }
}
