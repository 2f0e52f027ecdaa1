/*
 * Checks the lobby's main screen through a ClientSession. InLobby logs in with a chosen cashier
 * flag and purchase list. Each test then drives one part, such as the header, the game carousel,
 * the banner, the profile, the announcement or game messaging, and reads the UI by path. Carousel
 * and banner tests run the player loop for fixed times so that movement settles before positions
 * or button states are read. The last two tests use a fresh session and never log in.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LobbyTests
    {
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        // Logs in as Ann (12,345 coins, games 4, 5 and 42 open) and answers with the game list.
        static ClientSession InLobby(bool showCashier = false, string purchased = "null")
        {
            // purchased is pasted in as raw JSON: the default "null" sends a JSON null, and
            // callers pass an array literal such as "[14]".
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            // showCashier becomes a JSON boolean; when it is true the announcement page comes up
            // before the lobby.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"isShowCashier\":" + (showCashier ? "true" : "false") + ",\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":12345},\"gameId\":[4,5,42],\"purchasedList\":" + purchased + "}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            // Waits only for the stored game list, not for the lobby page, so a caller can still
            // see what appears before the lobby.
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            return s;
        }

        [Fact]
        public void LobbyShowsTheHeaderAndOpensTheChosenGame()
        {
            using (var s = InLobby())
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                // Half a second lets the carousel finish moving before buttons and positions are
                // read.
                PlayerLoop.Run(0.5f);
                Assert.Equal("Ann", TextOf("DyUIRoot/LobbyPage/Header/mNameText"));
                Assert.Equal("12,345", TextOf("DyUIRoot/LobbyPage/Header/mChipsText"));
                // Games in the login list are interactable, and games missing from it, such as 6,
                // are not.
                Assert.True(ClientSession.Find("DyUIRoot/LobbyPage/Carousel/42").GetComponent<Button>().interactable);
                Assert.False(ClientSession.Find("DyUIRoot/LobbyPage/Carousel/6").GetComponent<Button>().interactable);

                s.Do("click DyUIRoot/LobbyPage/Carousel/m_RightButton");
                PlayerLoop.Run(0.5f);
                s.Do("click DyUIRoot/LobbyPage/Carousel/5");
                // Joining sends command 28 with the game id, an empty room id and a take money of
                // 0. The reply's roomInfo holds fixRoomPrivate as a JSON string.
                Assert.Equal("{\"cmd\":28,\"body\":{\"gameid\":\"5\",\"roomid\":\"\",\"takeMoney\":0}}", s.Received(28));
                s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"5\",\"roomid\":\"1\",\"roomInfo\":{\"fixRoomPrivate\":\"{}\"}}}",
                    () => ClientSession.Page<UIGame5Root>("UIGame5Root") != null);
            }
        }

        [Fact]
        public void GamesNotPurchasedLeaveTheCarousel()
        {
            // With a purchase list of [14], game 42 is dropped from the carousel while game 4
            // stays.
            using (var s = InLobby(purchased: "[14]"))
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                PlayerLoop.Run(0.5f);
                Assert.Null(ClientSession.Find("DyUIRoot/LobbyPage/Carousel/42"));
                Assert.NotNull(ClientSession.Find("DyUIRoot/LobbyPage/Carousel/4"));
            }
        }

        [Fact]
        public void BannerScrollsTheLobbysAnnouncementsAndSkipsOtherGames()
        {
            using (var s = InLobby())
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                // The banner stays hidden until a message arrives.
                Assert.False(ClientSession.Find("DyUIRoot/LobbyPage/Banner/m_ShowRootV").activeSelf);
                // The game-5 message is dropped in the lobby, so the next one plays at once.
                s.Reply("{\"cmd\":7,\"body\":{\"info\":\"5Domino tables are full\"}}", () => true);
                // The leading character of info is stripped from the shown text, so "0Welcome
                // back" shows as "Welcome back".
                s.Reply("{\"cmd\":7,\"body\":{\"info\":\"0Welcome back\"}}", () => TextOf("DyUIRoot/LobbyPage/Banner/m_ValueTextH") == "Welcome back");
                Assert.True(ClientSession.Find("DyUIRoot/LobbyPage/Banner/m_ShowRootV").activeSelf);
                Transform text = ClientSession.Find("DyUIRoot/LobbyPage/Banner/m_ValueTextH").transform;
                float x = text.localPosition.x;
                // After one second the text has moved left by more than 50 units, so it scrolls
                // rather than sitting still.
                PlayerLoop.Run(1f);
                Assert.True(text.localPosition.x < x - 50f);
            }
        }

        [Fact]
        public void DraggingTheCarouselTurnsItAndSettlesOnAnEntry()
        {
            using (var s = InLobby())
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                PlayerLoop.Run(0.5f);
                Transform four = ClientSession.Find("DyUIRoot/LobbyPage/Carousel/4").transform;
                Transform five = ClientSession.Find("DyUIRoot/LobbyPage/Carousel/5").transform;
                float start = four.localPosition.x;
                // Drags entry 4 left by 230 units. Once it settles, entry 5 stands where 4
                // started, to three decimals, so the carousel snaps by a whole step.
                s.Do("drag DyUIRoot/LobbyPage/Carousel/4 -230 0");
                PlayerLoop.Run(0.5f);
                Assert.NotEqual(start, four.localPosition.x);
                Assert.Equal(start, five.localPosition.x, 3);
            }
        }

        [Fact]
        public void StillInAnotherGameTheCarouselRefusesTheJump()
        {
            using (var s = InLobby())
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                PlayerLoop.Run(0.5f);
                // Marks game 5, room 12 as the current game, so a jump to game 4 is refused with a
                // message naming the game the player is in.
                LobbyManager.GetInstance().SetCurrentGameInfo("5", "12", -1L);
                InfiniteLoopView.Instance.JumpToGame("4");
                Assert.Equal("You are still in Domino. Please leave it first.", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
            }
        }

        [Fact]
        public void HeaderOpensTheProfileAndFollowsCoinChanges()
        {
            using (var s = InLobby())
            {
                s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
                PlayerLoop.Run(0.5f);
                s.Do("click DyUIRoot/LobbyPage/Header/mHeadButton");
                Assert.Equal("Ann", TextOf("DyUIRoot/ProfilePageVertical/mNameText"));
                Assert.Equal("7", TextOf("DyUIRoot/ProfilePageVertical/mIdText"));

                // The coin total is set and notification 18 is raised; after that the header shows
                // 500, with no separator needed.
                LoginManager.GetInstance().SetAllCoin(500);
                GlobalEventNotify.GetInstance().Notify(18, null);
                Assert.Equal("500", TextOf("DyUIRoot/LobbyPage/Header/mChipsText"));
            }
        }

        [Fact]
        public void AnnouncementLeadsToTheLobbyAndTheFixedRoomIsRemembered()
        {
            // With the cashier flag the announcement page comes first, and the state stays
            // CStateLogin until the page is closed.
            using (var s = InLobby(showCashier: true))
            {
                s.Until(() => ClientSession.Page<UIAnnouncementPage>("AnnouncementPage") != null);
                Assert.Equal("CStateLogin", appTopState.GetCurStateName());
                s.Do("click DyUIRoot/AnnouncementPage/mCloseButton");
                Assert.Equal("CStateHome", appTopState.GetCurStateName());
                // Closing moves to CStateHome and sends command 46. A reply placing the player in
                // room 12 of game 5 stores "5" as the current game and 5 as the last game, the
                // latter as a number.
                s.Received(46);
                s.Reply("{\"cmd\":46,\"body\":{\"isInRoom\":true,\"gameid\":\"5\",\"roomid\":\"12\"}}", () => LobbyManager.GetInstance().GetCurrentGameID() != null);
                Assert.Equal("5", LobbyManager.GetInstance().GetCurrentGameID());
                Assert.Equal(5, LoginManager.GetInstance().GetLastGame());
            }
        }

        [Fact]
        public void AdvertisingLinkIsShownAndOpened()
        {
            using (var s = new ClientSession())
            {
                // A new session's first request is command 83; replying with isShow and a url
                // opens the ads page.
                s.Received(83);
                s.Reply("{\"cmd\":83,\"isShow\":true,\"url\":\"http://127.0.0.1/promo\"}", () => ClientSession.Page<UIUrlAds>("urlAdsPage") != null);
                Assert.True(LoginManager.isGetAdUrl);
                Assert.Equal("http://127.0.0.1/promo", TextOf("DyUIRoot/urlAdsPage/mUrlText"));
                s.Do("click DyUIRoot/urlAdsPage/mOpenButton");
                // openedURLs records every link opened, so its last entry is the one the button
                // opened.
                Assert.Equal("http://127.0.0.1/promo", Application.openedURLs[Application.openedURLs.Count - 1]);
            }
        }

        [Fact]
        public void GameMessagesGoToTheServerAsOneJsonMessage()
        {
            using (var s = new ClientSession())
            {
                // The payload goes in as a string and leaves escaped inside privatedata, not as
                // nested JSON.
                UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, "5", 3, "{\"bet\":10}");
                Assert.Equal("{\"cmd\":6,\"gameid\":\"5\",\"subcmd\":3,\"body\":{\"privatedata\":\"{\\\"bet\\\":10}\"}}", s.Received(6));
            }
        }
    }
}
