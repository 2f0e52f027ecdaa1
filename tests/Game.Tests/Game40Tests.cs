using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class Game40Tests
    {
        /// <summary>
        /// Every path below hangs off this lottery root.
        /// </summary>
        const string Root = "DyUIRoot/UIGame40Root/";

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        static bool Shown(string path) => ClientSession.Find(path).activeInHierarchy;

        // The room's odds ('quotes' stand for "): 701-704 pay 2-5, 601-602 pay 2-3, 901-904 pay
        // 6-9 and 1001-1006 pay 11-16.
        static string Odds()
        {
            // Each tuple is (bet code, category, odds). The range adds codes 1001-1006 in category
            // 12, so code 1000 + i pays 10 + i.
            var odds = new[] { (701, 9, 2), (702, 9, 3), (703, 9, 4), (704, 9, 5), (601, 8, 2), (602, 8, 3), (901, 11, 6), (902, 11, 7), (903, 11, 8), (904, 11, 9) }
                .Concat(Enumerable.Range(1, 6).Select(i => (1000 + i, 12, 10 + i)));
            // The JSON is built with single quotes. The caller turns them into escaped quotes so
            // the whole text can sit inside the string value of fixRoomPrivate.
            return "{'odds':[" + string.Join(",", odds.Select(o => "{'betType':" + o.Item1 + ",'category':" + o.Item2 + ",'odds':" + o.Item3 + "}")) + "]}";
        }

        // Logs in as Ann and enters room 1 of the lottery.
        static ClientSession AtLottery()
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            // Waits for the login request (command 1) before answering. The replies then go out in
            // order: account, game list, room enter.
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[40]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => LoginManager.GetInstance().GetGameListBody() != null);
            // This reply is awaited only until the lottery root exists, so every test starts
            // before any draw has been sent.
            s.Reply("{\"cmd\":28,\"body\":{\"result\":true,\"gameid\":\"40\",\"roomid\":\"1\",\"roomInfo\":{\"fixRoomPrivate\":\"" + Odds().Replace("'", "\\\"") + "\"}}}",
                () => UIGame40Root.GetIns() != null);
            return s;
        }

        static void Send(ClientSession s, int subcmd, string data) => s.GameMessage("40", subcmd, data);

        // The codes of the next bet slip the client sent.
        static int[] Slip(ClientSession s)
        {
            // Reads only the next outgoing command 6. Its privatedata is itself a JSON string, so
            // it is parsed a second time.
            var msg = JsonUtility.FromJson<ClientProto.CS_CMD_GAME_MESSAGE>(s.Received(6));
            // A game message with any other sub-command fails the test rather than being skipped.
            Assert.Equal(UIGame40Root.SUB_BET, msg.subcmd);
            return JsonUtility.FromJson<LotteryProto.CS_BET>(msg.body.privatedata).bets.Select(b => b.betType).ToArray();
        }

        /// <summary>
        /// The four digit texts of the draw counter, left to right.
        /// </summary>
        static string[] Counter() => Enumerable.Range(0, 4).Select(i => TextOf(Root + "m_LastAmount/localBouns[" + i + "]/mTargetText")).ToArray();

        [Fact]
        public void EachPanelButtonSendsItsBetCode()
        {
            using (var s = AtLottery())
            {
                // Panel5050 holds 703, 704, 701, 702 in that order, so its odds read 4, 5, 2, 3.
                // The button list below follows the same order.
                Assert.Equal(new[] { "4", "5", "2", "3" }, Enumerable.Range(0, 4).Select(i => TextOf(Root + "Panel5050/oddsT[" + i + "]")));
                // Second row of m_Item4, second column: 904, which pays 9.
                Assert.Equal("9", TextOf(Root + "m_Item4[1]/oddsT[1]"));
                var buttons = new (string, int)[]
                {
                    ("Panel5050/toogleType[0]", 703), ("Panel5050/toogleType[1]", 704), ("Panel5050/toogleType[2]", 701), ("Panel5050/toogleType[3]", 702),
                    ("PanelDasar/toogleType[0]", 601), ("PanelDasar/toogleType[1]", 602),
                    ("m_Item4[0]/toogleType[0]", 901), ("m_Item4[1]/toogleType[1]", 904),
                    ("m_Item5[0]/toogleType[2]", 1003), ("m_Item5[1]/toogleType[0]", 1004),
                };
                // Each click starts from an empty slip because the previous success reply cleared
                // it, so each slip holds only the code just clicked.
                foreach (var (button, code) in buttons)
                {
                    Assert.False(Shown(Root + button + "/Image"));
                    s.Do("click " + Root + button);
                    Assert.Equal(new[] { code }, Slip(s));
                    // The highlight stays while the bet is pending and goes once the server
                    // accepts it.
                    Assert.True(Shown(Root + button + "/Image"));
                    Send(s, UIGame40Root.SUB_BET, "{'result':true}");
                    Assert.False(Shown(Root + button + "/Image"));
                }
                // The last pick was in row 1, whose animation plays.
                Assert.StartsWith("SpriteFrames", ClientSession.Find(Root + "m_ItemAnis[1]").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void ADrawRollsTheCounterAndFlipsTheCalendarToIt()
        {
            using (var s = AtLottery())
            {
                // The mask covers the table while the draw runs. Four seconds is enough for all
                // four digits and the calendar to finish.
                Send(s, UIGame40Root.SUB_DRAW, "{'number':4821,'lucky':7}");
                Assert.True(Shown(Root + "imageMask"));
                PlayerLoop.Run(4f);
                Assert.Equal(new[] { "4", "8", "2", "1" }, Counter());
                // A settled digit sits at y = 20, checked to 3 decimal places.
                Assert.Equal(20f, ClientSession.Find(Root + "m_LastAmount/localBouns[0]/mTargetText").GetComponent<RectTransform>().anchoredPosition.y, 3);
                // Lucky digit 7 shows the betNums[7] sprite.
                Assert.Equal("betNums[7]", ClientSession.Find(Root + "m_Calendar/iamgeUp").GetComponent<Image>().sprite.name);
                Assert.False(Shown(Root + "imageMask"));

                // A flip stopped short hands its digit to the root, which shows it and ends the draw.
                Send(s, UIGame40Root.SUB_DRAW, "{'number':4821,'lucky':3}");
                // Stopped at once, with no frames run in between.
                Object.FindObjectOfType<CalendarAni>().stopAni();
                Assert.Equal("3", TextOf(Root + "m_TargetText"));
                Assert.False(Shown(Root + "imageMask"));
            }
        }

        [Fact]
        public void PicksMakeTheSlipAndASecondClickTakesOneBack()
        {
            using (var s = AtLottery())
            {
                // Each pick resends the whole slip, newest first.
                s.Do("click " + Root + "PanelDasar/toogleType[0]");
                Assert.Equal(new[] { 601 }, Slip(s));
                s.Do("click " + Root + "Panel5050/toogleType[3]");
                Assert.Equal(new[] { 702, 601 }, Slip(s));
                // One line per pick as code x odds: 702 pays 3, 601 pays 2.
                Assert.Equal("702 x3\n601 x2", TextOf(Root + "m_BetText"));

                // A second click on a pending pick takes it back. The next slip shows 601 gone.
                s.Do("click " + Root + "PanelDasar/toogleType[0]");
                Assert.False(Shown(Root + "PanelDasar/toogleType[0]/Image"));
                s.Do("click " + Root + "PanelDasar/toogleType[1]");
                Assert.Equal(new[] { 702, 602 }, Slip(s));

                // A refused bet shows the server's errmsg and keeps the picks lit. Only the later
                // success reply clears them.
                Send(s, UIGame40Root.SUB_BET, "{'result':false,'errmsg':'Betting is closed'}");
                Assert.Equal("Betting is closed", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
                Assert.True(Shown(Root + "PanelDasar/toogleType[1]/Image"));
                Send(s, UIGame40Root.SUB_BET, "{'result':true}");
                Assert.False(Shown(Root + "PanelDasar/toogleType[1]/Image"));
                Assert.False(Shown(Root + "Panel5050/toogleType[3]/Image"));
            }
        }

        [Fact]
        public void NoBetGoesOutUntilBothWidgetsHaveArrived()
        {
            using (var s = AtLottery())
            {
                Send(s, UIGame40Root.SUB_DRAW, "{'number':4821,'lucky':7}");
                PlayerLoop.Run(4f);
                // The first two digits and the lucky digit stay: only the last two digits roll,
                // and the calendar arrives at once.
                Send(s, UIGame40Root.SUB_DRAW, "{'number':4835,'lucky':7}");
                // Clicked while the counter still rolls. The pick is dropped, since the next slip
                // holds 602 alone.
                s.Do("click " + Root + "PanelDasar/toogleType[0]");
                PlayerLoop.Run(1f);
                Assert.Equal(new[] { "4", "8", "3", "5" }, Counter());
                Assert.False(Shown(Root + "PanelDasar/toogleType[0]/Image"));
                s.Do("click " + Root + "PanelDasar/toogleType[1]");
                Assert.Equal(new[] { 602 }, Slip(s));

                // The calendar counts up through 9 and 0.
                Send(s, UIGame40Root.SUB_DRAW, "{'number':4835,'lucky':2}");
                PlayerLoop.Run(1f);
                Assert.True(Shown(Root + "imageMask"));
                PlayerLoop.Run(2f);
                Assert.Equal("betNums[2]", ClientSession.Find(Root + "m_Calendar/iamgeUp").GetComponent<Image>().sprite.name);
                Assert.False(Shown(Root + "imageMask"));
            }
        }
    }
}
