/*
 * Drives the lobby's slot game list through a connected ClientSession. AtSlotList logs in with a
 * given set of open games, jumps the carousel to the slot entry and takes the list request.
 * ListGames feeds the server's list of slot games and waits until the lobby has handled it. The
 * tests then read which entries are clickable, follow a room's download from the prompt to the
 * open room, and count how often the list is asked for again. Game10RuleTests uses the same login
 * to enter a game 10 room and open and close its rules page.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SlotRoomTests
    {
        const string List = "DyUIRoot/UIRoomSlotMachineInLobby/m_GameListRoot/";
        /// <summary>
        /// The order in which Open reports the entries, so index 2 of its result is game 19.
        /// </summary>
        static readonly string[] Games = { "17", "18", "19", "20", "21", "25" };

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        static bool Shown(string path)
        {
            GameObject go = ClientSession.Find(path);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>
        /// An entry counts as open when its button is interactable.
        /// </summary>
        static bool[] Open() => Games.Select(g => ClientSession.Find(List + g).GetComponent<Button>().interactable).ToArray();

        // Logs in as Ann with the games the server opened (the slot list's allow-list) and picks
        // the carousel's slot entry; the list asks for the slot games at once.
        static ClientSession AtSlotList(string openGames, Action before = null)
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            // openGames goes as it is into the gameId array, so "" gives an empty array, which the
            // list treats as having no allow-list.
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[" + openGames + "]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            s.Until(() => ClientSession.Page<UILobby>("LobbyPage") != null);
            PlayerLoop.Run(0.5f);
            // before runs once the lobby is up and before the slot entry is picked, so a test can
            // set state that picking it must leave alone.
            before?.Invoke();
            InfiniteLoopView.Instance.JumpToGame("17");
            // 120 is the list request the slot entry sends at once.
            s.Received(120);
            return s;
        }

        static void ListGames(ClientSession s, params string[] ids)
        {
            bool taken = false;
            // The handler on the slot info event tells when the lobby has handled the reply, and
            // it is removed afterwards so handlers from earlier calls do not stay registered.
            GlobalEventNotify.EventHandler seen = (id, p) => taken = true;
            GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_SLOT_INFO, seen);
            s.Reply("{\"cmd\":120,\"body\":{\"slotInfo\":[" + string.Join(",", ids.Select(i => "{\"gameId\":\"" + i + "\"}")) + "]}}", () => taken);
            GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_SLOT_INFO, seen);
        }

        [Fact]
        public void TheSlotEntryOpensTheListOfTheAllowedGamesTheServerRuns()
        {
            using (var s = AtSlotList("4,17,19,25"))
            {
                Assert.Equal("Pick a game. Win rate 1 in 100!", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                // Nothing is open before the list arrives. Afterwards only games both allowed and
                // listed open, 17, 19 and 25: 18 is listed but not allowed, and 4 is allowed but
                // has no entry.
                Assert.Equal(new[] { false, false, false, false, false, false }, Open());
                ListGames(s, "17", "18", "19", "25");
                Assert.Equal(new[] { true, false, true, false, false, true }, Open());
            }
        }

        [Fact]
        public void TheListLeavesItsTrackPlayingOn()
        {
            AudioSource music = null;
            float started = 0f;
            using (var s = AtSlotList("17", () =>
            {
                music = GameObject.Find("MonoSingletonRoot").GetComponent<AudioSource>();
                SoundManager.GetInstance().PlayBgMusic("FIVEDRAGON_BG_LOBBY");
                started = Time.time;
                PlayerLoop.Run(1f);
            }))
            {
                s.Frames(1);
                Assert.True(music.isPlaying);
                // The track's start time is unchanged, so opening the list neither stopped nor
                // restarted it.
                Assert.Equal(started, (float)typeof(AudioSource).GetField("m_StartedAt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(music));
            }
        }

        [Fact]
        public void ARoomOpensOnceItsDownloadIsDone()
        {
            using (var s = AtSlotList("17,19,25"))
            {
                ListGames(s, "19", "25");
                // Game 19 carries a download mark, so a click first asks, naming the game.
                Assert.True(Shown(List + "19/m_DownloadMark"));
                s.Do("click " + List + "19");
                Assert.Equal("Super Dragon has to be downloaded before you play it. Download it now?", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
                s.Do("click DyUIRoot/MessageBoxPageVertical/mOkButton");
                PlayerLoop.Run(1f);
                // After 1 s the download is at half and its area holds one child; a second click
                // meanwhile shows no new prompt.
                Assert.Equal("50% loading...", TextOf("DyUIRoot/UIDoItemDownPage/m_ProcessTxtH"));
                Assert.Equal(1, ClientSession.Find("DyUIRoot/UIDoItemDownPage/m_DisareaTfH").transform.childCount);
                s.Do("click " + List + "19");
                Assert.Null(ClientSession.Find("DyUIRoot/MessageBoxPageVertical"));
                PlayerLoop.Run(1.5f);
                // After 1.5 s more the download page is gone and the mark hidden, so the next
                // click opens the room and hides the list.
                Assert.Null(ClientSession.Find("DyUIRoot/UIDoItemDownPage"));
                Assert.False(Shown(List + "19/m_DownloadMark"));

                s.Do("click " + List + "19");
                Assert.True(Shown("DyUIRoot/UIRoomSuperDragonForVertical"));
                Assert.False(Shown("DyUIRoot/UIRoomSlotMachineInLobby/m_GameListRoot"));
                // No more asking for the list while a room is open.
                Assert.Throws<TimeoutException>(() => s.Received(120));
            }
        }

        [Fact]
        public void TheListIsAskedForAgainAfterFiveSecondsWithoutAnAnswerAndFortyAfterOne()
        {
            using (var s = AtSlotList("17"))
            {
                // With no answer the request repeats after 5 s, hence the 5.1.
                PlayerLoop.Run(5.1f);
                s.Received(120);
                // Time away from the program does not move the game's clock the list counts on.
                PlayerLoop.Background(30f);
                ListGames(s, "17");
                // After an answer the next request waits 40 s: none has come at 39 s, one has at
                // 40.1 s, and the 30 s in the background before the answer do not count.
                PlayerLoop.Run(39f);
                Assert.Throws<TimeoutException>(() => s.Received(120));
                PlayerLoop.Run(1.1f);
                s.Received(120);
            }
        }

        [Fact]
        public void WithoutAnAllowListEveryGameListedIsOpenAndACancelledDownloadKeepsTheRoomShut()
        {
            using (var s = AtSlotList(""))
            {
                ListGames(s, "18", "20", "21");
                // With an empty allow-list every listed game opens, here 18, 20 and 21.
                Assert.Equal(new[] { false, true, false, true, true, false }, Open());
                s.Do("click " + List + "21");
                // Game 21 is named only as "this game" in the prompt; after Cancel and 3 s there
                // is no download page and no room, and the mark stays.
                Assert.Equal("This game has to be downloaded before you play it. Download it now?", TextOf("DyUIRoot/MessageBoxPageVertical/mContentText"));
                s.Do("click DyUIRoot/MessageBoxPageVertical/mCancelButton");
                PlayerLoop.Run(3f);
                Assert.Null(ClientSession.Find("DyUIRoot/UIDoItemDownPage"));
                Assert.Null(ClientSession.Find("DyUIRoot/UIRoomBirdsPartyForVertical"));
                Assert.True(Shown(List + "21/m_DownloadMark"));
            }
        }
    }

    public class Game10RuleTests
    {
        [Fact]
        public void TheTablesRuleButtonOpensTheRulesAndTheirCloseButtonsShutThem()
        {
            using (var s = new ClientSession())
            {
                s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
                s.Do("click DyUIRoot/LoginPage/mLoginButton");
                s.Received(1);
                s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[10]}}",
                    () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
                s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
                s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"10\",\"roomid\":\"3\",\"roomInfo\":{\"fixRoomPrivate\":\"{}\"}}}",
                    () => ClientSession.Page<UIGame10Root>("UIGame10Root") != null);

                // Both close buttons are tried in turn, each after reopening the rules, and each
                // removes the rules page from the scene.
                foreach (string close in new[] { "close", "close_v" })
                {
                    s.Do("click DyUIRoot/UIGame10Root/m_RuleButton");
                    s.Frames(1);
                    Assert.Equal("Dominoes, four to each player", ClientSession.Find("DyUIRoot/BandarADuQRules/title1").GetComponent<Text>().text);
                    Assert.Equal("Each player gets four dominoes and pairs them into two hands.\nBoth hands must beat the banker's to win.",
                        ClientSession.Find("DyUIRoot/BandarADuQRules/Content").GetComponent<Text>().text);
                    s.Do("click DyUIRoot/BandarADuQRules/" + close);
                    s.Frames(1);
                    Assert.Null(ClientSession.Find("DyUIRoot/BandarADuQRules"));
                }
            }
        }
    }
}
