using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Game14Tests
    {
        const string Root = "DyUIRoot/UIGame14Root/";
        const string Take = "DyUIRoot/TakeCoinPageForVertical/";
        const string Plain = "{'minGold':1000,'maxGold':20000}";
        // Ann's thirteen cards as the server deals them: 0,1 make a pair of threes.
        const string AnnCards = "[51,0,1,4,5,8,12,16,20,24,28,33,40]";

        static string Seat(int place) => Root + "Seat" + place + "/";
        static string Card(int card) => Root + "cardManager/" + card;
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;
        static string SpriteOf(string path) => ClientSession.Find(path).GetComponent<Image>().sprite?.name;
        static float FillOf(string path) => ClientSession.Find(path).GetComponent<Image>().fillAmount;
        static Vector3 Local(string path) => ClientSession.Find(path).transform.localPosition;
        static bool Shown(string path) => ClientSession.Find(path) != null && ClientSession.Find(path).activeInHierarchy;
        static UIGame14Root Table => UIGame14Root.GetInstance();

        static bool Played(string clip) => GameObject.Find("MonoSingletonRoot").GetComponents<AudioSource>()
            .Any(a => a.isPlaying && a.clip != null && a.clip.name == clip);

        static string Member(string id, string name, int icon, long jetton) =>
            "{'id':'" + id + "','name':'" + name + "','icon':'" + icon + "','jetton':" + jetton + "}";

        // Logs in as Ann (id 7, head 2, 12,345 coins) and enters room 1 of game 14 ('quotes' stand for ").
        static ClientSession AtTable(string room = Plain)
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":12345},\"gameId\":[14]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            string text = room.Replace("'", "\\\"");
            s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"14\",\"roomid\":\"1\",\"roomInfo\":{\"fixRoomPrivate\":\"" + text + "\"}}}",
                () => Table != null);
            s.Frames(2);
            return s;
        }

        // A game-14 message of the server, taken by the table.
        static void Send(ClientSession s, int subcmd, string data) => s.GameMessage("14", subcmd, data);

        static void Sit(ClientSession s, int chair, string id, string name, int icon, long jetton) =>
            Send(s, UIGame14Root.SUB_SITDOWN, "{'chair':" + chair + ",'member':" + Member(id, name, icon, jetton) + "}");

        // Bob at chair 1, Cid at chair 3, Ann at chair 2: Ann at the bottom seat, Cid on seat 1, Bob on seat 3.
        static ClientSession Seated()
        {
            var s = AtTable();
            Sit(s, 1, "9", "Bob", 3, 5000);
            Sit(s, 3, "11", "Cid", 4, 8000);
            Sit(s, 2, "7", "Ann", 2, 12345);
            PlayerLoop.Run(1.2f);
            return s;
        }

        static void Deal(ClientSession s, string chairs = "[1,2,3]", string cards = AnnCards)
        {
            Send(s, UIGame14Root.SUB_GAME_START, "{'chairs':" + chairs + ",'cards':" + cards + "}");
            PlayerLoop.Run(2f);
        }

        static void Turn(ClientSession s, int chair, int max = 20000, int left = 20000) =>
            Send(s, UIGame14Root.SUB_TURN, "{'chair':" + chair + ",'maxTime':" + max + ",'leftTime':" + left + "}");

        static void Play(ClientSession s, int chair, string cards, int left) =>
            Send(s, UIGame14Root.SUB_PLAY, "{'chair':" + chair + ",'cards':" + cards + ",'cardCount':" + left + "}");

        static void Raise(ClientSession s, params int[] cards)
        {
            foreach (int card in cards)
            {
                s.Do("click " + Card(card));
                PlayerLoop.Run(0.4f);
            }
        }

        [Fact]
        public void EmptyChairsShowTheirNumbersAndPlayersShowAsTheySitAndLeave()
        {
            using (var s = AtTable())
            {
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal("SitNum[" + (i + 1) + "]", SpriteOf(Seat(i) + "SitPlate/sitTableNum"));
                    Assert.True(Shown(Seat(i) + "sit"));
                    Assert.False(Shown(Seat(i) + "head"));
                }
                Assert.False(Shown(Root + "mPlayButton"));

                Sit(s, 1, "9", "Bob", 3, 5000);
                Assert.Equal("Bob", TextOf(Seat(1) + "seatParent/myDataOBj/playerName"));
                Assert.Equal("5,000", TextOf(Seat(1) + "seatParent/myDataOBj/coin"));
                Assert.Equal("actor_head_3", SpriteOf(Seat(1) + "head"));
                Assert.Equal("SitNum[2]", SpriteOf(Seat(1) + "seatParent/myDataOBj/sitNameNum"));
                Assert.False(Shown(Seat(1) + "sit"));
                Assert.False(Shown(Seat(1) + "SitPlate"));
                // Between hands a seated player waits for the next one.
                Assert.True(Shown(Seat(1) + "waitImg"));

                Send(s, UIGame14Root.SUB_STANDUP, "{'chair':1}");
                Assert.False(Shown(Seat(1) + "head"));
                Assert.False(Shown(Seat(1) + "seatParent"));
                Assert.True(Shown(Seat(1) + "sit"));
                Assert.True(Shown(Seat(1) + "SitPlate/sitTableNum"));
            }
        }

        [Fact]
        public void TheSitButtonOpensTheTakeInForItsChair()
        {
            using (var s = AtTable())
            {
                s.Do("click " + Seat(2) + "sit");
                Assert.Equal("{\"cmd\":87,\"gameid\":\"14\",\"sitNum\":2}", s.Received(87));
                Assert.Equal("Min/Max: 1,000/20,000", TextOf(Take + "mMinMaxText"));
                Assert.Equal("12,345", TextOf(Take + "mTakeMoneyText"));
                // The page takes taps from its first frame on.
                s.Frames(1);
                s.Do("click " + Take + "mBuyBtn");
                Assert.Equal("{\"cmd\":29,\"body\":{\"chair\":2,\"roomid\":\"1\",\"takeInJetton\":12345}}", s.Received(29));
            }
        }

        [Fact]
        public void SittingDownWalksTheSeatsRoundUntilTheOwnChairIsAtTheBottom()
        {
            using (var s = AtTable())
            {
                Sit(s, 1, "9", "Bob", 3, 5000);
                Sit(s, 2, "7", "Ann", 2, 12345);
                Assert.Equal(2, Table.mCurSitNum);
                // Seat 0 now shows chair 2: it starts at place 2 (top) and goes on through 3 (left) to 0.
                Assert.Equal("Ann", TextOf(Seat(0) + "seatParent/myDataOBj/playerName"));
                Assert.Equal("Bob", TextOf(Seat(3) + "seatParent/myDataOBj/playerName"));
                Assert.InRange(ClientSession.Find(Seat(0)).transform.position.y, 200f, 250f);
                Assert.False(Shown(Seat(0) + "seatParent"));
                PlayerLoop.Run(0.2f);
                Assert.InRange(ClientSession.Find(Seat(0)).transform.position.x, -519f, -1f);
                PlayerLoop.Run(0.6f);
                Assert.Equal(new Vector3(-520, 40, 0), ClientSession.Find(Seat(3)).transform.position);
                Assert.Equal(new Vector3(0, 250, 0), ClientSession.Find(Seat(2)).transform.position);
                Assert.True(Shown(Seat(3) + "seatParent"));
                Assert.Equal("SitNum[1]", SpriteOf(Seat(2) + "SitPlate/sitTableNum"));
                // The own seat goes on to the player's corner.
                PlayerLoop.Run(0.5f);
                Assert.Equal(new Vector3(480, 8, 0), Local(Seat(0)));
                Assert.True(Shown(Seat(0) + "seatParent"));
            }
        }

        [Fact]
        public void TheHeadOpensTheSeatedPlayersProfile()
        {
            using (var s = AtTable())
            {
                Sit(s, 1, "9", "Bob", 3, 5000);
                s.Do("click " + Seat(1) + "head");
                Assert.True(Played(SoundManager.EFFECT_CTRL));
                const string Page = "DyUIRoot/Game14ProfilePage/";
                Assert.Equal("Bob", TextOf(Page + "mNameText"));
                Assert.Equal("5,000", TextOf(Page + "mChipsText"));
                Assert.Equal("actor_head_3", SpriteOf(Page + "mHeadImage"));
                s.Do("click " + Page + "mCloseButton");
                s.Frames(1);
                Assert.Null(ClientSession.Page<Game14.UIGame14ProfilePage>("Game14ProfilePage"));
            }
        }

        [Fact]
        public void PressingACardRaisesOrLowersItAndDraggingRaisesTheCardsPassedOver()
        {
            using (var s = Seated())
            {
                Deal(s);
                Assert.Equal(new[] { 0, 1, 4, 5, 8, 12, 16, 20, 24, 28, 33, 40, 51 },
                    Enumerable.Range(0, 13).Select(i => int.Parse(ClientSession.Find(Root + "cardManager").transform.GetChild(i).name)));

                Raise(s, 51);
                Assert.Equal(34f, Local(Card(51)).y, 3);
                Raise(s, 51);
                Assert.Equal(0f, Local(Card(51)).y, 3);

                // The cards lie 100 apart: a drag of 200 from 12 passes over 16 and ends on 20.
                s.Do("drag " + Card(12) + " 200 0");
                PlayerLoop.Run(0.4f);
                Assert.Equal(new List<int> { 12, 16, 20 }, Table.GetRaisedCards());
                // A new gesture over raised cards lowers them.
                s.Do("drag " + Card(16) + " 100 0");
                PlayerLoop.Run(0.4f);
                Assert.Equal(new List<int> { 12 }, Table.GetRaisedCards());
            }
        }

        [Fact]
        public void ACardIsLitWhileTheTouchIsOnItAndAPressAloneDoesNotPickIt()
        {
            using (var s = Seated())
            {
                Deal(s);
                GameObject card = ClientSession.Find(Card(8));
                var data = new PointerEventData(EventSystem.current);
                // A press without a drag picks nothing; the finger entering the card does.
                ExecuteEvents.Execute(card, data, ExecuteEvents.pointerDownHandler);
                Assert.False(Shown(Card(8) + "/select"));
                ExecuteEvents.Execute(card, data, ExecuteEvents.pointerEnterHandler);
                Assert.True(Shown(Card(8) + "/select"));
                Input.SetTouches(new Touch { phase = TouchPhase.Ended });
                PlayerLoop.Run(0.4f);
                Assert.False(Shown(Card(8) + "/select"));
                Assert.Equal(new List<int> { 8 }, Table.GetRaisedCards());
            }
        }

        [Fact]
        public void ThePlayerPlaysTheRaisedCardsOnlyWhenTheyMakeAPlay()
        {
            using (var s = Seated())
            {
                Deal(s);
                Assert.False(Shown(Root + "mPlayButton"));
                Turn(s, 2);
                Assert.True(Shown(Root + "mPlayButton"));
                Assert.True(Shown(Seat(0) + "arrow"));

                // A three and a four go out as they are: the server judges the play.
                Raise(s, 0, 4);
                s.Do("click " + Root + "mPlayButton");
                Assert.Equal("{\"cmd\":6,\"gameid\":\"14\",\"subcmd\":5,\"body\":{\"privatedata\":\"{\\\"cards\\\":[0,4]}\"}}", s.Received(6));
                Assert.False(Shown(Root + "mPlayButton"));

                Turn(s, 2);
                Raise(s, 4, 1);
                s.Do("click " + Root + "mPlayButton");
                Assert.Equal("{\"cmd\":6,\"gameid\":\"14\",\"subcmd\":5,\"body\":{\"privatedata\":\"{\\\"cards\\\":[0,1]}\"}}", s.Received(6));

                Play(s, 2, "[0,1]", 11);
                Assert.Equal(new[] { 4, 5, 8 }, Enumerable.Range(0, 3).Select(i => int.Parse(ClientSession.Find(Root + "cardManager").transform.GetChild(i).name)));
                Assert.Equal(-500f, Local(Card(4)).x, 3);
                Turn(s, 2);
                s.Do("click " + Root + "mPassButton");
                Assert.Equal("{\"cmd\":6,\"gameid\":\"14\",\"subcmd\":5,\"body\":{\"privatedata\":\"{\\\"cards\\\":[]}\"}}", s.Received(6));
            }
        }

        [Fact]
        public void TheTurnRingEmptiesOverTheServersTimeAndStopsAtZero()
        {
            using (var s = AtTable())
            {
                Sit(s, 1, "9", "Bob", 3, 5000);
                Turn(s, 1, 20000, 15000);
                Assert.True(Shown(Seat(1) + "arrow"));
                Assert.Equal(0.75f, FillOf(Seat(1) + "time"), 2);
                PlayerLoop.Run(5f);
                Assert.Equal(0.5f, FillOf(Seat(1) + "time"), 2);
                PlayerLoop.Run(12f);
                Assert.Equal(0f, FillOf(Seat(1) + "time"), 2);
                PlayerLoop.Run(1f);
                Assert.Equal(0f, FillOf(Seat(1) + "time"), 2);
                Play(s, 1, "[]", 13);
                Assert.False(Shown(Seat(1) + "arrow"));
                Assert.False(Shown(Seat(1) + "time"));
            }
        }

        [Fact]
        public void PlaysShowOnTheirSeatsWithTheCardsLeft()
        {
            using (var s = AtTable())
            {
                Sit(s, 0, "9", "Bob", 3, 5000);
                Sit(s, 1, "11", "Cid", 4, 8000);
                Sit(s, 3, "12", "Dan", 5, 9000);
                Deal(s, "[0,1,3]", "[]");
                Play(s, 0, "[8,9]", 11);
                Assert.Equal(new[] { "card_8", "card_9" }, new[] { 0, 1 }.Select(i => SpriteOf(Seat(0) + "fiveCard/" + i)));
                Assert.False(Shown(Seat(0) + "fiveCard/2"));
                Assert.Equal("numImg[1]", SpriteOf(Seat(0) + "CardNum/doubleCard"));
                Assert.Equal("numImg[1]", SpriteOf(Seat(0) + "CardNum/doubleCard/Card"));
                PlayerLoop.Run(0.2f);
                Assert.True(Played("Game14PlayCard"));

                // The seat on the right lays its cards out from the right end.
                Play(s, 1, "[12,13,14]", 1);
                Assert.Equal(new[] { "card_12", "card_13", "card_14" }, new[] { 4, 3, 2 }.Select(i => SpriteOf(Seat(1) + "fiveCard/" + i)));
                Assert.False(Shown(Seat(1) + "fiveCard/1"));
                Assert.False(Shown(Seat(1) + "CardNum/doubleCard"));
                Assert.Equal("numImg[10]", SpriteOf(Seat(1) + "CardNum/singleCard"));

                Play(s, 3, "[]", 13);
                Assert.True(Shown(Seat(3) + "pass"));
                Play(s, 0, "[20,21,22,23,30]", 6);
                Assert.Equal("numImg[6]", SpriteOf(Seat(0) + "CardNum/singleCard"));

                // The seat's next turn clears its last move.
                Turn(s, 3);
                Assert.False(Shown(Seat(3) + "pass"));

                // Players who leave take their marks along: no pass, cards or count.
                Play(s, 3, "[]", 13);
                Send(s, UIGame14Root.SUB_STANDUP, "{'chair':3}");
                Send(s, UIGame14Root.SUB_STANDUP, "{'chair':0}");
                Assert.False(Shown(Seat(3) + "pass"));
                Assert.False(Shown(Seat(3) + "CardNum"));
                Assert.False(Shown(Seat(0) + "fiveCard/0"));
                Assert.False(Shown(Seat(0) + "CardNum"));
            }
        }

        [Fact]
        public void TheDealFliesThirteenCardsToTheOtherSeatsAndStartsEverySeatOver()
        {
            using (var s = Seated())
            {
                Send(s, UIGame14Root.SUB_PLAY, "{'chair':1,'cards':[],'cardCount':13}");
                Assert.True(Shown(Seat(3) + "pass"));
                Send(s, UIGame14Root.SUB_GAME_START, "{'chairs':[1,2,3],'cards':" + AnnCards + "}");
                Assert.False(Shown(Seat(3) + "pass"));
                Assert.False(Shown(Seat(3) + "waitImg"));
                PlayerLoop.Run(0.3f);
                Assert.True(Shown(Seat(3) + "cardNormal/0"));
                Assert.False(Shown(Seat(0) + "cardNormal/0"));
                Assert.Equal(0, ClientSession.Find(Root + "cardManager").transform.childCount);
                PlayerLoop.Run(1.5f);
                Assert.False(Shown(Seat(3) + "cardNormal/0"));
                Assert.Equal("numImg[3]", SpriteOf(Seat(3) + "CardNum/doubleCard"));
                Assert.Equal(13, ClientSession.Find(Root + "cardManager").transform.childCount);
                Assert.Equal("card_51", SpriteOf(Card(51)));
                Assert.Equal(600f, Local(Card(51)).x, 3);
            }
        }

        [Fact]
        public void TheResultShowsEachSeatsWinAndCountsItsChips()
        {
            using (var s = Seated())
            {
                Deal(s);
                Send(s, UIGame14Root.SUB_RESULT, "{'results':[{'chair':3,'win':300,'jetton':8300},{'chair':1,'win':-100,'jetton':4900},{'chair':2,'win':-200,'jetton':12145}]}");
                Assert.Empty(Table.GetRaisedCards());
                Assert.True(Shown(Seat(1) + "winEffect"));
                Assert.False(Shown(Seat(3) + "winEffect"));
                PlayerLoop.Run(1.6f);
                Assert.Equal("300", TextOf(Seat(1) + "ImgCoin/myBet"));
                Assert.Equal("Arrows[0]", SpriteOf(Seat(1) + "ImgCoin/ImgArrow"));
                Assert.Equal("-100", TextOf(Seat(3) + "ImgCoin/myBet"));
                Assert.Equal("Arrows[1]", SpriteOf(Seat(3) + "ImgCoin/ImgArrow"));
                Assert.Equal(40f, Local(Seat(3) + "ImgCoin").y, 3);
                Assert.Equal("8,300", TextOf(Seat(1) + "seatParent/myDataOBj/coin"));
                Assert.Equal("12,145", TextOf(Seat(0) + "seatParent/myDataOBj/coin"));
                Assert.Equal(0, ClientSession.Find(Root + "cardManager").transform.childCount);

                // Bob takes 2,000 more to the table.
                Send(s, UIGame14Root.SUB_ADD_CHIPS, "{'chair':1,'add':2000,'jetton':6900}");
                Assert.Equal("2,000", TextOf(Seat(3) + "ImgCoin/myBet"));
                Assert.Equal("Arrows[0]", SpriteOf(Seat(3) + "ImgCoin/ImgArrow"));
                Assert.Equal("6,900", TextOf(Seat(3) + "seatParent/myDataOBj/coin"));
            }
        }

        [Fact]
        public void EnteringInTheMiddleOfAHandRestoresTheSeatsAndTheOwnCards()
        {
            string chairs = "'chairs':[{'chair':1,'member':" + Member("9", "Bob", 3, 5000) + ",'isPlaying':true,'playerAction':1,'playCardList':[8,9],'cardCount':11},"
                + "{'chair':3,'member':" + Member("11", "Cid", 4, 8000) + ",'isPlaying':true,'playerAction':1,'cardCount':13},"
                + "{'chair':2,'member':" + Member("7", "Ann", 2, 12345) + ",'isPlaying':true,'cardCount':13}]";
            using (var s = AtTable("{'minGold':1000,'maxGold':20000,'gameStatus':{'isPlaying':true," + chairs + ",'handCards':" + AnnCards + "}}"))
            {
                Assert.Equal(2, Table.mCurSitNum);
                Assert.Equal("Bob", TextOf(Seat(3) + "seatParent/myDataOBj/playerName"));
                Assert.Equal(new[] { "card_8", "card_9" }, new[] { 0, 1 }.Select(i => SpriteOf(Seat(3) + "fiveCard/" + i)));
                Assert.Equal("numImg[1]", SpriteOf(Seat(3) + "CardNum/doubleCard"));
                Assert.True(Shown(Seat(1) + "pass"));
                Assert.Equal("numImg[3]", SpriteOf(Seat(1) + "CardNum/doubleCard"));
                Assert.False(Shown(Seat(0) + "pass"));
                Assert.False(Shown(Seat(1) + "waitImg"));
                // The own seat reaches the player's corner, then the own cards are back.
                PlayerLoop.Run(1.2f);
                Assert.Equal(13, ClientSession.Find(Root + "cardManager").transform.childCount);
            }
            using (var s = AtTable("{'minGold':1000,'maxGold':20000,'gameStatus':{'isPlaying':true," + chairs.Replace("'id':'7'", "'id':'8'") + ",'handCards':[]}}"))
            {
                Assert.Equal(-1, Table.mCurSitNum);
                Assert.Equal("Ann", TextOf(Seat(2) + "seatParent/myDataOBj/playerName"));
                PlayerLoop.Run(1.2f);
                Assert.Equal(0, ClientSession.Find(Root + "cardManager").transform.childCount);
            }
        }

        [Fact]
        public void ChatShowsWordsOrAPictureForAWhile()
        {
            using (var s = AtTable())
            {
                Sit(s, 1, "9", "Bob", 3, 5000);
                Send(s, UIGame14Root.SUB_CHAT, "{'chair':1,'isEmotion':false,'content':'Nice!'}");
                Assert.Equal("Nice!", TextOf(Seat(1) + "mTalk/mWordsText"));
                Assert.False(Shown(Seat(1) + "mTalk/mFaceImage"));
                Send(s, UIGame14Root.SUB_CHAT, "{'chair':1,'isEmotion':true,'content':'2'}");
                Assert.False(Shown(Seat(1) + "mTalk/mWordsText"));
                Assert.Equal("mTalkSprites[2]", SpriteOf(Seat(1) + "mTalk/mFaceImage"));
                PlayerLoop.Run(3.1f);
                Assert.False(Shown(Seat(1) + "mTalk/mFaceImage"));
            }
        }

        [Fact]
        public void StandingUpTurnsTheTableBackToWatching()
        {
            using (var s = Seated())
            {
                Deal(s);
                Send(s, UIGame14Root.SUB_STANDUP, "{'chair':2}");
                Assert.Equal(-1, Table.mCurSitNum);
                Assert.Empty(Table.GetRaisedCards());
                Assert.Equal("Bob", TextOf(Seat(1) + "seatParent/myDataOBj/playerName"));
                Assert.Equal("Cid", TextOf(Seat(3) + "seatParent/myDataOBj/playerName"));
                Assert.True(Shown(Seat(2) + "sit"));
                Assert.True(Shown(Seat(0) + "sit"));
                Assert.False(Shown(Seat(1) + "sit"));
                PlayerLoop.Run(1.2f);
                Assert.Equal(new Vector3(0, -230, 0), Local(Seat(0)));
                Assert.Equal(0, ClientSession.Find(Root + "cardManager").transform.childCount);
            }
        }
    }
}
