/*
 * Exercises the game-5 table UI the same way as the game-4 tests: log in, enter a room from a cmd
 * 28 message, then push game messages through GameMessage and assert on hierarchy paths. The table
 * has seven PlayerInfo_0 (n) seat objects, each holding a seated-view widget and a watch-view
 * widget; a room shows as many of them as its maxPlayer. While watching, chair n is shown at place
 * n. Once Ann sits, the table turns so her chair is at place 0 and the others follow; for example,
 * chair 2 is at place 4 when she holds chair 3. Game messages carry no wait condition, and the
 * asserts follow them directly; timed effects are checked with PlayerLoop.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Game5Tests
    {
        const string Root = "DyUIRoot/UIGame5Root/";

        /// <summary>
        /// n is the place, from 0 to 6 in these asserts.
        /// </summary>
        static string Seat(int place) => Root + "PlayerInfo_0 (" + place + ")/";

        static string Game(int place) => Seat(place) + "mUIGame4PlayerPokerGame/";

        static string Watch(int place) => Seat(place) + "mUIGame4PlayerPokerWatch/";

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// A missing object counts as hidden.
        /// </summary>
        static bool Shown(string path)
        {
            GameObject go = ClientSession.Find(path);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>
        /// Room entry with the settings nested as an escaped JSON string. Only maxPlayer varies, so
        /// every room here takes in from 1,000 to 100,000.
        /// </summary>
        static string Room(int maxPlayer) =>
            "{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"5\",\"roomid\":\"1\",\"roomInfo\":{\"fixRoomPrivate\":\"{\\\"minGold\\\":1000,\\\"maxGold\\\":100000,\\\"maxPlayer\\\":" + maxPlayer + "}\"}}}";

        // Logs in as Ann (id 7, 12,345 coins) and enters room 1 of game 5: take-in 1,000 to 100,000.
        static ClientSession AtTable(int maxPlayer = 5)
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            // Same login as the game-4 tests, without the chat flag.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[4,5]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            // Done once the game-5 table instance exists.
            s.Reply(Room(maxPlayer), () => UIGame5Root.GetInstance() != null);
            return s;
        }

        // A game message of the server ('quotes' stand for "), taken by the table.
        static void Send(ClientSession s, int subcmd, string data) => s.GameMessage("5", subcmd, data);

        /// <summary>
        /// Sit-down payload with no stack, sent under the table's own SUB_SITDOWN subcommand.
        /// </summary>
        static void Sit(ClientSession s, int chair, string id, string name) =>
            Send(s, UIGame5Root.SUB_SITDOWN, "{'chair':" + chair + ",'member':{'id':'" + id + "','name':'" + name + "'}}");

        // Ann presses the sit-down button of the seat at the place, takes in and the server seats her.
        static void SitAnn(ClientSession s, int place)
        {
            // Ann is still watching when she clicks, so the place is also the chair she asks for
            // and the chair the server then gives her.
            s.Do("click " + Seat(place) + "mSitdownRootObj/mSitdownButton");
            s.Received(87);
            s.Frames(1);
            s.Do("click DyUIRoot/TakeCoinPageForVertical/mBuyBtn");
            s.Received(29);
            Sit(s, place, "7", "Ann");
        }

        [Fact]
        public void EnteringShowsTheRoomsEmptySeatsAndPlayersAsTheySit()
        {
            using (var s = AtTable())
            {
                // maxPlayer 5 shows places 0 to 4 and hides 5 and 6. An empty seat shows neither
                // player widget.
                Assert.Equal(new[] { true, true, true, true, true, false, false }, Enumerable.Range(0, 7).Select(i => Shown(Seat(i))));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj/jiantou"));
                Assert.False(Shown(Seat(2) + "mInviteRootObj"));
                Assert.False(Shown(Game(2)));
                Assert.False(Shown(Watch(2)));

                // While watching, chair 2 shows on the watch widget at place 2.
                Sit(s, 2, "9", "Bob");
                Assert.Equal("Bob", TextOf(Watch(2) + "mNameText"));
                Assert.False(Shown(Seat(2) + "mSitdownRootObj"));
                Assert.True(UIGame5Root.GetInstance().IsSelfHavePlayer(2));

                // The room entered again, now a 7-seat table, with less than twice the sit-down
                // money: every chair empty again and no arrow on the sit-down buttons.
                LoginManager.GetInstance().SetAllCoin(1999);
                // The wait is on chair 2 being cleared, which shows the reload was handled. 1,999
                // coins are below twice the 1,000 minimum, so the arrow is hidden.
                s.Reply(Room(7), () => !UIGame5Root.GetInstance().IsSelfHavePlayer(2));
                Assert.True(Shown(Seat(6)));
                Assert.False(Shown(Watch(2)));
                Assert.True(Shown(Seat(2) + "mSitdownRootObj"));
                Assert.False(Shown(Seat(2) + "mSitdownRootObj/jiantou"));
            }
        }

        [Fact]
        public void SittingDownTakesInAndTurnsTheTableToTheOwnSeat()
        {
            using (var s = AtTable())
            {
                Sit(s, 2, "9", "Bob");

                // The click asks for chair 3 and records it as mCurSitNum before the server
                // answers.
                s.Do("click " + Seat(3) + "mSitdownRootObj/mSitdownButton");
                Assert.Equal("{\"cmd\":87,\"gameid\":\"5\",\"sitNum\":3}", s.Received(87));
                Assert.Equal("Min/Max: 1,000/100,000", TextOf("DyUIRoot/TakeCoinPageForVertical/mMinMaxText"));
                Assert.Equal(3, UIGame5Root.GetInstance().mCurSitNum);
                s.Frames(1);
                s.Do("click DyUIRoot/TakeCoinPageForVertical/mBuyBtn");
                // The take-in starts at min(12,345, 100,000) = 12,345, so all of Ann's coins are
                // taken in.
                Assert.Equal("{\"cmd\":29,\"body\":{\"chair\":3,\"roomid\":\"1\",\"takeInJetton\":12345}}", s.Received(29));

                Sit(s, 3, "7", "Ann");
                // Chair 3 comes to the bottom seat: it starts at place 3 (top right) and goes
                // clockwise through place 4 home; every seat ends at its own place.
                Assert.Equal("Ann", TextOf(Game(0) + "mNameText"));
                Assert.Equal("Bob", TextOf(Game(4) + "mNameText"));
                // While turning, the bottom seat is still between its start and end positions,
                // within the asserted band. 0.6 s later every seat is at its final position.
                Assert.InRange(ClientSession.Find(Seat(0)).transform.position.y, -150f, 250f);
                PlayerLoop.Run(0.6f);
                Assert.Equal(new Vector3(0, -520, 0), ClientSession.Find(Seat(0)).transform.position);
                Assert.Equal(new Vector3(280, -150, 0), ClientSession.Find(Seat(4)).transform.position);
                // Playing now: empty seats invite instead of offering the chair.
                Assert.True(Shown(Seat(1) + "mInviteRootObj"));
                Assert.False(Shown(Seat(1) + "mSitdownRootObj"));
            }
        }

        [Fact]
        public void SitDownChecksMoneyAndTheChairAndInviteOnlyPlaysASound()
        {
            using (var s = AtTable())
            {
                // 999 coins are below the 1,000 minimum take-in, so only a tip shows.
                LoginManager.GetInstance().SetAllCoin(999);
                s.Do("click " + Seat(1) + "mSitdownRootObj/mSitdownButton");
                Assert.Equal("You need more coins to sit down at this table.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Null(ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical"));

                // Bob takes the chair while Ann chooses her take-in.
                LoginManager.GetInstance().SetAllCoin(12345);
                s.Do("click " + Seat(1) + "mSitdownRootObj/mSitdownButton");
                s.Received(87);
                // Bob's sit-down for chair 1 arrives while Ann's take-in page is open. Pressing
                // buy then shows the taken tip and closes the page.
                Sit(s, 1, "9", "Bob");
                s.Frames(1);
                s.Do("click DyUIRoot/TakeCoinPageForVertical/mBuyBtn");
                s.Frames(1);
                Assert.Equal("This seat is already taken.", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Null(ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical"));

                SitAnn(s, 3);
                // Place 2 is empty in Ann's turned view. The invite only leaves its click clip on
                // the sound root; the check is by clip name and does not require it to still be
                // playing.
                s.Do("click " + Seat(2) + "mInviteRootObj/mInviteButton");
                Assert.Contains(ClientSession.Find("MonoSingletonRoot").GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "DominoClick");
            }
        }

        [Fact]
        public void AHandDealsTakesBetsIntoThePotAndEndsInTheResult()
        {
            using (var s = AtTable())
            {
                Sit(s, 2, "9", "Bob");
                SitAnn(s, 3);
                // Bob (chair 2) is at place 4 while Ann holds chair 3. The start shows his banker
                // mark and the send animation.
                Send(s, UIGame5Root.SUB_GAME_START, "{'banker':2,'chairs':[2,3]}");
                // Bob (chair 2, place 4) is the banker: his mark, but the banker head is the own seat's only.
                Assert.True(Shown(Game(4) + "mBankerObj"));
                Assert.False(Shown(Game(4) + "mBankerHeadObj"));
                Assert.True(Shown(Game(4) + "mSendCardAnimation"));

                // A deal to the own chair lists its cards sorted ascending and stops the
                // animation. Card type 0 shows no type text.
                Send(s, UIGame5Root.SUB_DEAL, "{'chair':3,'cards':[12,3,7],'cardType':0}");
                Assert.Equal("3 7 12", TextOf(Game(0) + "mCardsText"));
                Assert.False(Shown(Game(0) + "mSendCardAnimation"));
                Assert.False(Shown(Game(0) + "mCardTypeText"));

                // The acting seat shows its seconds and the move asked; only the own seat gets the fold button.
                Send(s, UIGame5Root.SUB_TURN, "{'chair':2,'leftTime':15,'betType':2,'minChip':100}");
                // The acting seat shows the seconds left and the move asked with its minimum: Call
                // 100 for betType 2.
                Assert.Equal("15", TextOf(Game(4) + "mPendingText"));
                Assert.Equal("Call 100", TextOf(Game(4) + "mStateText"));
                Assert.False(Shown(Game(4) + "mDismissButton"));
                // Two bets by chair 2 add up within the round (100 + 200 = 300). betType 3 shows
                // as Raise, and the timer hides.
                Send(s, UIGame5Root.SUB_BET, "{'chair':2,'betType':3,'chip':100}");
                Send(s, UIGame5Root.SUB_BET, "{'chair':2,'betType':3,'chip':200}");
                Assert.Equal("300", TextOf(Game(4) + "mBetText"));
                Assert.Equal("Raise", TextOf(Game(4) + "mStateText"));
                Assert.False(Shown(Game(4) + "mPendingText"));
                Send(s, UIGame5Root.SUB_TURN, "{'chair':3,'leftTime':9,'betType':2,'minChip':300}");
                Assert.True(Shown(Game(0) + "mDismissButton"));
                Send(s, UIGame5Root.SUB_BET, "{'chair':3,'betType':2,'chip':300}");

                // Round end moves the bets into the pot (300 + 300 = 600) and clears the seat bet
                // texts.
                Send(s, UIGame5Root.SUB_ROUND_END, "{}");
                Assert.Equal("600", TextOf(Root + "mPotText"));
                Assert.False(Shown(Game(4) + "mBetText"));
                // The next round counts from zero.
                Send(s, UIGame5Root.SUB_BET, "{'chair':2,'betType':2,'chip':50}");
                Assert.Equal("50", TextOf(Game(4) + "mBetText"));

                // Card type 2 shows its name once the cards are dealt.
                Send(s, UIGame5Root.SUB_DEAL, "{'chair':3,'cards':[12,3,7,20],'cardType':2}");
                Assert.Equal("Twin Series", TextOf(Game(0) + "mCardTypeText"));
                // The result reveals every listed hand, sorted, and stops Bob's animation. It
                // shows the pot win on the winner with the verify image, and empties the pot text.
                Send(s, UIGame5Root.SUB_RESULT, "{'players':[{'chair':2,'cards':[14,1,9,5],'cardType':0},{'chair':3,'cards':[20,12,7,3],'cardType':2}],'pots':[{'chair':3,'win':650}]}");
                Assert.Equal("1 5 9 14", TextOf(Game(4) + "mCardsText"));
                Assert.False(Shown(Game(4) + "mSendCardAnimation"));
                Assert.Equal("+650", TextOf(Game(0) + "mWinText"));
                Assert.True(Shown(Game(0) + "mVerifyImage"));
                Assert.Equal("", TextOf(Root + "mPotText"));

                // A new hand clears the last one's marks, cards and chips.
                Send(s, UIGame5Root.SUB_GAME_START, "{'banker':3,'chairs':[2,3]}");
                Assert.False(Shown(Game(0) + "mWinText"));
                Assert.False(Shown(Game(0) + "mCardsText"));
                Assert.False(Shown(Game(4) + "mBankerObj"));
                Assert.False(Shown(Game(4) + "mBetText"));
            }
        }

        [Fact]
        public void BankerKeepsItsCardsAndAFoldHidesThemUntilTheNextHand()
        {
            using (var s = AtTable())
            {
                SitAnn(s, 0);
                // Ann is the banker, so her own seat shows the banker head.
                Send(s, UIGame5Root.SUB_GAME_START, "{'banker':0,'chairs':[0,1]}");
                Assert.True(Shown(Game(0) + "mBankerHeadObj"));
                Send(s, UIGame5Root.SUB_DEAL, "{'chair':0,'cards':[4,2],'cardType':0}");
                Assert.Equal("2 4", TextOf(Game(0) + "mCardsText"));

                Send(s, UIGame5Root.SUB_TURN, "{'chair':0,'leftTime':9,'betType':2,'minChip':100}");
                // A fold on the own chair shows the fold mark and hides the cards and the dismiss
                // button. A later deal to the folded chair keeps the cards hidden.
                Send(s, UIGame5Root.SUB_FOLD, "{'chair':0}");
                Assert.True(Shown(Game(0) + "mFoldObj"));
                Assert.False(Shown(Game(0) + "mCardsText"));
                Assert.False(Shown(Game(0) + "mDismissButton"));
                Send(s, UIGame5Root.SUB_DEAL, "{'chair':0,'cards':[4,2,9],'cardType':0}");
                Assert.False(Shown(Game(0) + "mCardsText"));

                // The next start clears the fold, and a new deal shows its single card.
                Send(s, UIGame5Root.SUB_GAME_START, "{'banker':1,'chairs':[0,1]}");
                Assert.False(Shown(Game(0) + "mFoldObj"));
                Send(s, UIGame5Root.SUB_DEAL, "{'chair':0,'cards':[5],'cardType':0}");
                Assert.Equal("5", TextOf(Game(0) + "mCardsText"));
            }
        }

        [Fact]
        public void LeavingCarriesTheChipsAwayAndMovingChangesTheChair()
        {
            using (var s = AtTable())
            {
                Sit(s, 1, "9", "Bob");
                // A stand-up shows the jetton carried away on the seat's chip, frees the chair and
                // offers it again.
                Send(s, UIGame5Root.SUB_STANDUP, "{'chair':1,'jetton':800}");
                Assert.Equal("800", TextOf(Seat(1) + "mPlayerStartUpChip/mChipText"));
                Assert.False(Shown(Watch(1)));
                Assert.True(Shown(Seat(1) + "mSitdownRootObj"));
                Assert.False(UIGame5Root.GetInstance().IsSelfHavePlayer(1));

                SitAnn(s, 0);
                Sit(s, 2, "11", "Cid");
                // With Ann at chair 0, chair 2 is at place 2. After half a second the move to
                // chair 4 shows at place 4, and place 2 becomes an invite.
                Send(s, UIGame5Root.SUB_SEAT_MOVE, "{'from':2,'to':4}");
                PlayerLoop.Run(0.5f);
                Assert.Equal("Cid", TextOf(Game(4) + "mNameText"));
                Assert.False(Shown(Game(2)));
                Assert.True(Shown(Seat(2) + "mInviteRootObj"));
                Assert.True(UIGame5Root.GetInstance().IsSelfHavePlayer(4));

                // The own chair left: watching again.
                Send(s, UIGame5Root.SUB_STANDUP, "{'chair':0,'jetton':0}");
                Assert.True(Shown(Seat(0) + "mSitdownRootObj"));
                // Back to watching, chair 4 shows on the watch widget at place 4.
                Assert.Equal("Cid", TextOf(Watch(4) + "mNameText"));
            }
        }

        [Fact]
        public void ChatShowsWordsForAWhileAndPhrasesToWatchers()
        {
            using (var s = AtTable())
            {
                Sit(s, 2, "9", "Bob");
                // Free text shows in the seat's talk bubble without the system mark, and is gone
                // within 3.1 s.
                Send(s, UIGame5Root.SUB_CHAT, "{'chair':2,'text':'Good game'}");
                Assert.Equal("Good game", TextOf(Seat(2) + "mTalk/mSayText"));
                Assert.False(Shown(Seat(2) + "mTalk/mSystemObj"));
                PlayerLoop.Run(3.1f);
                Assert.False(Shown(Seat(2) + "mTalk/mSayText"));

                // A phrase id shows its phrase on the watch widget. After Ann sits, a phrase does
                // not show on the seated widget.
                Send(s, UIGame5Root.SUB_CHAT, "{'chair':2,'shortId':2}");
                Assert.Equal("Good luck!", TextOf(Watch(2) + "mMsgText"));
                SitAnn(s, 0);
                Send(s, UIGame5Root.SUB_CHAT, "{'chair':2,'shortId':1}");
                Assert.False(Shown(Game(2) + "mMsgText"));
            }
        }

        [Fact]
        public void TheLastHandsRecordShowsCardsOnlyToSeatedPlayers()
        {
            using (var s = AtTable())
            {
                // The record lists members by chair. An entry with bIsSet false is an empty chair,
                // which shows the invite.
                const string record = "{'members':[{'bIsSet':true,'name':'Ann','cards':[1,2]},{'bIsSet':false},{'bIsSet':true,'name':'Bob','cards':[3,4]},{'bIsSet':false},{'bIsSet':false}]}";
                Send(s, UIGame5Root.SUB_HISTORY, record);
                // While watching, the record shows names but not cards.
                Assert.Equal("Bob", TextOf(Game(2) + "mNameText"));
                Assert.False(Shown(Game(2) + "mCardsText"));
                Assert.True(Shown(Seat(1) + "mInviteRootObj"));
                // Until the next hand starts.
                Send(s, UIGame5Root.SUB_GAME_START, "{'banker':2,'chairs':[2]}");
                // The start clears the record: place 1 offers the chair again and place 2 is
                // hidden.
                Assert.True(Shown(Seat(1) + "mSitdownRootObj"));
                Assert.False(Shown(Game(2)));

                SitAnn(s, 0);
                // Seated at chair 0, the same record shows each hand, sorted, at its own place.
                Send(s, UIGame5Root.SUB_HISTORY, record);
                Assert.Equal("3 4", TextOf(Game(2) + "mCardsText"));
                Assert.Equal("1 2", TextOf(Game(0) + "mCardsText"));
            }
        }
    }
}
