using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LobbyPageTests
    {
        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        static bool Shown(string path) => ClientSession.Find(path) != null && ClientSession.Find(path).activeInHierarchy;

        // The lobby after a login with an empty game list.
        static ClientSession InLobby()
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":5000},\"gameId\":[4,5]}}", () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => ClientSession.Page<UILobby>("LobbyPage") != null);
            return s;
        }

        [Fact]
        public void JackpotWinnersListNewestFirstPerHandAndGame()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mJackpotButton");
                Assert.Equal("{\"cmd\":60,\"gameid\":\"4\"}", s.Received(60));
                Assert.True(Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                s.Reply("{\"cmd\":60,\"body\":{\"jackpotGroupList\":[{\"jackPotType\":1,\"nextSaveIndex\":1,\"itemList\":[" +
                        "{\"date\":\"05-01\",\"name\":\"Ann\",\"win\":900,\"roomId\":3},{\"date\":\"04-30\",\"name\":\"Bob\",\"win\":700,\"roomId\":8}]}," +
                        "{\"jackPotType\":2,\"nextSaveIndex\":0,\"itemList\":[]}]}}", () => !Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                Assert.Equal("Ann", TextOf("DyUIRoot/JackpotPage/mContent[0]/name"));
                Assert.Equal("Bob", TextOf("DyUIRoot/JackpotPage/mContent[1]/name"));
                Assert.Equal("Royal Flush", TextOf("DyUIRoot/JackpotPage/mContent[1]/prize"));
                Assert.False(Shown("DyUIRoot/JackpotPage/mContent[2]"));

                s.Do("click DyUIRoot/JackpotPage/mTapBar[1]");
                Assert.False(Shown("DyUIRoot/JackpotPage/mContent[0]"));

                s.Do("click DyUIRoot/JackpotPage/mDuominoButton");
                Assert.Equal("{\"cmd\":60,\"gameid\":\"5\"}", s.Received(60));
                s.Reply("{\"cmd\":60,\"body\":{\"jackpotGroupList\":[]}}", () => !Shown("DyUIRoot/JackpotPage/mWaitCircle"));
                Assert.Equal("Six Gods", TextOf("DyUIRoot/JackpotPage/mTapBar[0]/Text"));
                s.Do("click DyUIRoot/JackpotPage/mBackButton");
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/JackpotPage"));
            }
        }

        [Fact]
        public void QuickSeatOffersOnlyOpenTablesAndSearchesTheChoice()
        {
            using (var s = InLobby())
            {
                UIQuickSeatPage.sTableLimitIndex = 0;
                UIQuickSeatPage.sPlayerLimitIndex = 0;
                UIQuickSeatPage.sSpeedLimitIndex = 0;
                s.Do("click DyUIRoot/LobbyPage/mQuickSeatButton");
                Assert.Equal("{\"cmd\":61,\"gameid\":\"4\"}", s.Received(61));
                Assert.Equal("{\"cmd\":62,\"gameid\":\"4\"}", s.Received(62));
                s.Reply("{\"cmd\":61,\"body\":{\"gameid\":\"4\",\"openThings\":[{\"roomType\":2,\"maxPlayer\":6,\"isFast\":true},{\"roomType\":2,\"maxPlayer\":9,\"isFast\":false},{\"roomType\":3,\"maxPlayer\":5,\"isFast\":false}]}}",
                    () => !Shown("DyUIRoot/QuickSeatPage/Players/0"));
                Assert.True(Shown("DyUIRoot/QuickSeatPage/Players/4") && Shown("DyUIRoot/QuickSeatPage/Players/7"));
                Assert.False(Shown("DyUIRoot/QuickSeatPage/Players/3"));
                Assert.Equal(4, UIQuickSeatPage.sPlayerLimitIndex);
                Assert.Equal(1, UIQuickSeatPage.sSpeedLimitIndex);
                Assert.False(Shown("DyUIRoot/QuickSeatPage/Speed/0"));

                s.Do("click DyUIRoot/QuickSeatPage/mSearchBtn");
                Assert.Equal("{\"cmd\":63,\"gameid\":\"4\",\"roomType\":2,\"maxPlayer\":6,\"isFast\":1}", s.Received(63));
                Assert.False(ClientSession.Find("DyUIRoot/QuickSeatPage/mSearchBtn").GetComponent<Button>().enabled);

                s.Do("click DyUIRoot/QuickSeatPage/Table/1");
                Assert.Equal(3, UIQuickSeatPage.sPlayerLimitIndex);
                Assert.Equal(0, UIQuickSeatPage.sSpeedLimitIndex);
            }
        }

        [Fact]
        public void BankRecordsListTheDaysAndADayShowsItsRecords()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mBankRecordButton");
                Assert.Equal("{\"cmd\":67,\"date\":\"\",\"page\":1}", s.Received(67));
                s.Reply("{\"cmd\":67,\"body\":{\"records\":[{\"time\":\"2024-05-01 13:20\",\"amount\":1500},{\"time\":\"2024-04-30 09:00\",\"amount\":-200}]}}",
                    () => Shown("DyUIRoot/BankRecordPageVertical/Rows/0"));
                Assert.Equal("1,500", TextOf("DyUIRoot/BankRecordPageVertical/Rows/0/amount"));
                Assert.False(Shown("DyUIRoot/BankRecordPageVertical/Rows/2"));
                s.Do("click DyUIRoot/BankRecordPageVertical/Rows/0/detail");
                Assert.Equal("{\"cmd\":67,\"date\":\"2024-05-01\",\"page\":1}", s.Received(67));
            }
        }

        [Fact]
        public void BonusPageOpensFromTheLobbyAndCloses()
        {
            using (var s = InLobby())
            {
                s.Do("click DyUIRoot/LobbyPage/mBonusButton");
                Assert.True(Shown("DyUIRoot/BonusPage"));
                s.Do("click DyUIRoot/BonusPage/mBackButton");
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/BonusPage"));
            }
        }

        [Fact]
        public void DownloadOverlayShowsTheItemAndItsProgress()
        {
            using (var s = new ClientSession(connect: false))
            {
                var lobby = new GameObject("Lobby_v", typeof(RectTransform));
                var item = new GameObject("17", typeof(RectTransform));
                item.transform.SetParent(lobby.transform, false);
                var display = new GameObject("Display", typeof(RectTransform));
                display.transform.SetParent(item.transform, false);
                new GameObject("Frame", typeof(RectTransform)).transform.SetParent(display.transform, false);
                display.AddComponent<UIDoItemDownpageDispayItem>();

                UIDoItemDownPageScp.GShow(item);
                UIDoItemDownPageScp.GShow(item);
                Transform area = ClientSession.Find("DyUIRoot/UIDoItemDownPage/m_DisareaTfV").transform;
                Assert.Equal(1, area.childCount);
                Assert.True(area.GetChild(0).GetChild(0).gameObject.activeSelf);
                UIDoItemDownPageScp.SetProgress(0.456f);
                Assert.Equal("45% loading...", TextOf("DyUIRoot/UIDoItemDownPage/m_ProcessTxtV"));
                UIDoItemDownPageScp.SetProgress(3f);
                Assert.Equal(1f, ClientSession.Find("DyUIRoot/UIDoItemDownPage/m_SliderH").GetComponent<Slider>().value);
                UIDoItemDownPageScp.Dispose();
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/UIDoItemDownPage"));
            }
        }
    }
}
