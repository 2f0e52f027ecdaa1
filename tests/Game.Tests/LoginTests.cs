/*
 * Covers login, registration, reconnection, push messages and language choice through a
 * ClientSession that runs the client against a test server. LogIn fills in the login page and
 * clicks login. The test then reads the request with Received and answers with Reply, whose
 * condition holds the test until the client has applied the answer. Timed pages are checked by
 * running the player loop to just before and just after their lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Successful login reply with account id 7, 12345 coins and games 4, 5 and 42, shared by
        /// several tests.
        /// </summary>
        const string LoginOk = "{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":12345},\"gameId\":[4,5,42]}}";

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Waits for the login page first, since input typed earlier would have no target. It reads
        /// no request; the caller does that with Received(1).
        /// </summary>
        static void LogIn(ClientSession s, string account, string password)
        {
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("input DyUIRoot/LoginPage/mAccountInput " + account);
            s.Do("input DyUIRoot/LoginPage/mPasswordInput " + password);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
        }

        [Fact]
        public void StartConnectsToTheListedServerAndShowsTheLoginPage()
        {
            using (var s = new ClientSession())
            {
                // The very first request is command 83 and carries the app id.
                Assert.Contains("\"appId\":\"com.example.app\"", s.Received(83));
                Assert.Equal("CStateLogin", appTopState.GetCurStateName());
                Assert.NotNull(ClientSession.Page<UINetworkPage>("NetTipsPage"));
                // The network tips page shown at start is gone after 3.1 seconds, and by then the
                // login page is up.
                PlayerLoop.Run(3.1f);
                Assert.Null(ClientSession.Find("DyUIRoot/NetTipsPage"));
                Assert.NotNull(ClientSession.Page<UILoginPage>("LoginPage"));
            }
        }

        [Fact]
        public void LoginAndGameListReachTheLobby()
        {
            using (var s = new ClientSession())
            {
                LogIn(s, "ann", "secret");
                string request = s.Received(1);
                // The typed account and password go out with version 220.
                Assert.Contains("\"account\":\"ann\",\"password\":\"secret\",\"version\":220", request);
                s.Reply(LoginOk, () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                Assert.Equal(12345, LoginManager.GetInstance().GetAccountBaseInfo().coin);
                // The game-list reply moves the state to CStateHome and leads to command 46 for
                // game 4; the login page is gone by then.
                s.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");
                Assert.Contains("\"gameid\":\"4\"", s.Received(46));
                Assert.Null(ClientSession.Page<UILoginPage>("LoginPage"));
            }
        }

        [Fact]
        public void FailedLoginShowsTheLocalisedErrorAndVersion329OffersTheDownload()
        {
            using (var s = new ClientSession())
            {
                LogIn(s, "ann", "wrong");
                s.Received(1);
                // errmsg "1" maps to a local text shown in a message box titled Notice.
                s.Reply("{\"cmd\":1,\"body\":{\"result\":false,\"errmsg\":\"1\"}}", () => ClientSession.Page<UIMessageBoxPage>("MessageBoxPageVertical") != null);
                Assert.Equal("Notice", TextOf("DyUIRoot/MessageBoxPageVertical/mTitleText"));
                Assert.Equal("The account or the password is wrong.", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
                s.Do("click DyUIRoot/MessageBoxPageVertical/mOkButton");
                // The box is destroyed at frame end, so one frame runs before it is looked up.
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/MessageBoxPageVertical"));

                LogIn(s, "ann", "secret");
                s.Received(1);
                // errmsg 329 with an updateUrl shows the too-old text, and the OK button then
                // opens that updateUrl.
                s.Reply("{\"cmd\":1,\"body\":{\"result\":false,\"errmsg\":\"329\",\"updateUrl\":\"http://127.0.0.1/new.apk\"}}", () => ClientSession.Page<UIMessageBoxPage>("MessageBoxPageVertical") != null);
                Assert.Equal("Your version is too old. Please download the new version.", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
                s.Do("click DyUIRoot/MessageBoxPageVertical/mOkButton");
                Assert.Equal("http://127.0.0.1/new.apk", Application.openedURLs[Application.openedURLs.Count - 1]);
            }
        }

        [Fact]
        public void RegisteringANewAccountLogsItIn()
        {
            using (var s = new ClientSession())
            {
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                s.Do("click DyUIRoot/LoginPage/mRegisterButton");
                s.Do("input DyUIRoot/RegisterPage/mAccountInput bob");
                s.Do("input DyUIRoot/RegisterPage/mPasswordInput pw1");
                s.Do("input DyUIRoot/RegisterPage/mEmailInput bob@example.com");
                s.Do("input DyUIRoot/RegisterPage/mPhoneInput 555");
                s.Do("click DyUIRoot/RegisterPage/mConfirmButton");
                // Registration sends command 2 with account, password, email and phone in that
                // order.
                Assert.Contains("\"account\":\"bob\",\"password\":\"pw1\",\"email\":\"bob@example.com\",\"phone\":\"555\"", s.Received(2));

                // A successful reply shows a tip and logs in right away with the same account and
                // password. The account name is also stored in PlayerPrefs.
                s.Reply("{\"cmd\":2,\"body\":{\"result\":true}}", () => ClientSession.Page<UITipsPage>("TipsPageVertical") != null);
                Assert.Equal("Registered successfully", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.Contains("\"account\":\"bob\",\"password\":\"pw1\"", s.Received(1));
                Assert.Equal("bob", PlayerPrefs.GetString(Macro.USER_NAME));
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/RegisterPage"));
            }
        }

        [Fact]
        public void ALostConnectionOutsideLoginShowsTheDomainPageAndReconnects()
        {
            using (var s = new ClientSession())
            {
                LogIn(s, "ann", "secret");
                s.Received(1);
                s.Reply(LoginOk, () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                s.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");

                // Dropping the connection after reaching the home state shows the domain page and
                // returns the state to CStateLogin.
                s.Do("drop");
                s.Until(() => ClientSession.Find("DyUIRoot/DomainNamePage") != null);
                Assert.Equal("CStateLogin", appTopState.GetCurStateName());
                // The client then reconnects. The server counts one client, the domain page
                // closes, command 83 is sent again and the login page returns.
                s.Until(() => s.Server.ClientCount == 1 && ClientSession.Find("DyUIRoot/DomainNamePage") == null);
                s.Received(83);
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            }
        }

        [Fact]
        public void PushTokenGoesWithTheLoginAndAPushMessageIsShown()
        {
            using (var s = new ClientSession())
            {
                // A push token given before login is stored on Boot and sent as deviceToken in the
                // login request.
                s.Do("push token tok-123");
                Assert.Equal("tok-123", Boot.GetInstance().deviceToken);
                LogIn(s, "ann", "secret");
                Assert.Contains("\"deviceToken\":\"tok-123\"", s.Received(1));

                // A pushed message's text shows in the top notification page.
                s.Do("push message Tables are open");
                Assert.Equal("Tables are open", TextOf("DyUIRoot/NotificationTopTipsPage/mContentText"));
            }
        }

        [Fact]
        public void LanguageChoiceGoesWithRequestsAndALongAbsenceWaitsForTheServer()
        {
            using (var s = new ClientSession())
            {
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                // Choosing language 2 sends command 102 at once, and clicking the same toggle
                // again leaves it on.
                s.Do("click DyUIRoot/LoginPage/mLanguageToggles[2]");
                Assert.Equal("{\"cmd\":102,\"language\":2}", s.Received(102));
                s.Do("click DyUIRoot/LoginPage/mLanguageToggles[2]");
                Assert.True(ClientSession.Find("DyUIRoot/LoginPage/mLanguageToggles[2]").GetComponent<Toggle>().isOn);
                LogIn(s, "ann", "secret");
                // The chosen language also goes with the login request.
                Assert.Contains("\"language\":2", s.Received(1));
                // A reply holding only a name is still enough to set the account info.
                s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"name\":\"Ann\"}}}", () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                s.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");
                s.Received(46);
                s.Reply("{\"cmd\":46,\"body\":{\"isInRoom\":false}}", () => ClientSession.Find("DyUIRoot/waitTipsPage") == null);

                // A background of 100 brings no wait page, but 250 does, so the limit lies between
                // the two.
                s.Do("background 100");
                Assert.Null(ClientSession.Find("DyUIRoot/waitTipsPage"));
                s.Do("background 250");
                Assert.NotNull(ClientSession.Find("DyUIRoot/waitTipsPage"));
            }
        }

        [Fact]
        public void TheLanguageChosenOnTheLoginPageReachesTheGameTexts()
        {
            using (var s = new ClientSession())
            {
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                // Logs in without typing anything, with language 1 chosen.
                s.Do("click DyUIRoot/LoginPage/mLanguageToggles[1]");
                s.Do("click DyUIRoot/LoginPage/mLoginButton");
                s.Received(1);
                s.Reply(LoginOk, () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                s.Reply("{\"cmd\":3,\"body\":{}}", () => appTopState.GetCurStateName() == "CStateHome");
                // Command 28 arrives without a join request and still opens game 10.
                s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"10\",\"roomid\":\"3\"}}", () => ClientSession.Page<UIGame10Root>("UIGame10Root") != null);
                s.Do("click DyUIRoot/UIGame10Root/m_RuleButton");
                // The rules page is checked after one more frame.
                s.Frames(1);
                Assert.Equal("โดมิโน, คนละสี่ตัว", TextOf("DyUIRoot/BandarADuQRules/title1"));
                // Game 42 opens, and its back button shows a back page whose rule label is in
                // language 1.
                s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"42\",\"roomid\":\"12\",\"roomInfo\":{\"fixRoomPrivate\":\"{}\"}}}",
                    () => Valravik.UIGame42Root.Instance != null);
                s.Frames(1);
                s.Do("click DyUIRoot/UIGame42Root/m_ForUI/m_BackBtnH");
                Assert.Equal("กติกา", TextOf("DyUIRoot/UIGame42BackPage/m_RuleBtn/Label"));

                // After the drop to the login page, the rules and back pages still exist, and they
                // change text as soon as language 2 is chosen.
                s.Do("drop");
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                s.Do("click DyUIRoot/LoginPage/mLanguageToggles[2]");
                Assert.Equal("Domino, empat untuk setiap pemain", TextOf("DyUIRoot/BandarADuQRules/title1"));
                Assert.Equal("Aturan", TextOf("DyUIRoot/UIGame42BackPage/m_RuleBtn/Label"));
            }
        }

        [Fact]
        public void TipAndWaitPagesCloseAfterTheirTimes()
        {
            using (var s = new ClientSession())
            {
                // A tip closes between 0.9 and 1.2 seconds after it shows.
                GameManager.ShowMessage("Saved", GameManager.EnDialogType.enType_Tip);
                Assert.Equal("Saved", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                PlayerLoop.Run(0.9f);
                Assert.NotNull(ClientSession.Find("DyUIRoot/TipsPageVertical"));
                PlayerLoop.Run(0.3f);
                Assert.Null(ClientSession.Find("DyUIRoot/TipsPageVertical"));

                // The waiting page stays past 7.5 seconds and is gone by 8.5.
                g_netMessage.ShowWaiting("CStateLogin");
                PlayerLoop.Run(7.5f);
                Assert.NotNull(ClientSession.Find("DyUIRoot/waitTipsPage"));
                PlayerLoop.Run(1f);
                Assert.Null(ClientSession.Find("DyUIRoot/waitTipsPage"));
            }
        }
    }
}
