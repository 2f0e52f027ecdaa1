/*
 * Exercises the client's shared managers and small UI components, each test inside its own
 * ClientSession created with connect: false. A test drives a manager through its static or
 * singleton entry points and reads the result back from the Unity objects it touched: audio
 * sources, page canvases, Text components and sprites. Global settings that a test changes, such
 * as the PlayerPrefs sound keys and the screen size, are set back before the test ends so later
 * tests start from the same values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ManagerTests
    {
        [Fact]
        public void SoundsUseTheirSlotsAndFollowTheMuteSettings()
        {
            using (var s = new ClientSession(connect: false))
            {
                SoundManager sound = SoundManager.GetInstance();
                // The singleton root carries the audio sources as slots: index 0 holds the
                // background track, and indexes 1 and 2 take effects and voice loops in turn, as
                // the asserts below show.
                AudioSource[] slots = GameObject.Find("MonoSingletonRoot").GetComponents<AudioSource>();

                sound.PlayBgMusic("ButtonClick");
                Assert.True(slots[0].isPlaying && slots[0].loop && !slots[0].mute);
                // A BgmKey of 1 is read on the next PlayBgMusic, which then leaves slot 0 muted.
                PlayerPrefs.SetInt(SoundConfig.BgmKey, 1);
                sound.PlayBgMusic("ButtonClick");
                Assert.True(slots[0].mute);

                // Two effects in a row land in slots 1 and 2, so the second does not cut off the
                // first, and effects do not loop.
                sound.PlayEffect("ButtonClick");
                sound.PlayEffect("ButtonClick");
                Assert.True(slots[1].isPlaying && slots[2].isPlaying && !slots[1].loop);
                sound.StopAllVoice();
                // With SeKey at 1 an effect does not play at all; the key goes back to 0 at once
                // so the voice loops below can play.
                PlayerPrefs.SetInt(SoundConfig.SeKey, 1);
                sound.PlayEffect("ButtonClick");
                Assert.False(slots[1].isPlaying);
                PlayerPrefs.SetInt(SoundConfig.SeKey, 0);

                sound.PlayVoiceLoop("ButtonClick");
                sound.PlayVoiceLoop("ButtonClick");
                // Two loops started and one stop leaves slot 1 playing, so each StopVoiceLoop ends
                // one loop and a second call is needed to silence both slots.
                sound.StopVoiceLoop();
                Assert.True(slots[1].isPlaying);
                sound.StopVoiceLoop();
                Assert.False(slots[1].isPlaying || slots[2].isPlaying);

                // Unmutes the background track so the clip swaps below play in slot 0.
                PlayerPrefs.SetInt(SoundConfig.BgmKey, 0);
                sound.PlayBgMusic("ButtonClick");
                // Changing the clip keeps the play state: a playing track goes on with LobbyBg,
                // and after the pause the new clip is set but not started.
                sound.ChangeBgmClip("LobbyBg");
                Assert.Equal("LobbyBg", slots[0].clip.name);
                Assert.True(slots[0].isPlaying);
                sound.PauseBgMusci();
                sound.ChangeBgmClip("SevenPoker_BG");
                Assert.Equal("SevenPoker_BG", slots[0].clip.name);
                Assert.False(slots[0].isPlaying);
            }
        }

        [Fact]
        public void MessageCodesAreLocalisedAndPlainTextPassesThrough()
        {
            using (var s = new ClientSession(connect: false))
            {
                // Null and "0" both give an empty string, a numeric code such as "2" is looked up
                // as a message, and text that is not a code comes back unchanged.
                Assert.Equal("", GameManager.GetLocalizedMessage(null));
                Assert.Equal("", GameManager.GetLocalizedMessage("0"));
                Assert.Equal("This account already exists.", GameManager.GetLocalizedMessage("2"));
                Assert.Equal("Table closed", GameManager.GetLocalizedMessage("Table closed"));

                // The third argument is put in front of the localised message of code "1" in the
                // message box text.
                GameManager.ShowMessage("1", GameManager.EnDialogType.enType_Box, "Login: ");
                Assert.Equal("Login: The account or the password is wrong.", ClientSession.Find("DyUIRoot/MessageBoxPageVertical/mContentText").GetComponent<Text>().text);
            }
        }

        [Fact]
        public void PagesStackAboveTheTopPageAndCloseByName()
        {
            using (var s = new ClientSession(connect: false))
            {
                // Each opened page goes on the page stack above the current top, with a sorting
                // order two above it: if the box had order 10, the tips page would get 12.
                GameObject box = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
                GameObject tip = UIPageManager.OpenPage(UIPageManager.TipsPagePath);
                int below = box.GetComponent<Canvas>().sortingOrder;
                Assert.Equal(below + 2, tip.GetComponent<Canvas>().sortingOrder);
                Assert.Equal("TipsPageVertical", UIPageManager.GetCurrentPageName());
                // Opening a page already on the stack returns the existing instance instead of a
                // second copy.
                Assert.Same(tip, UIPageManager.OpenPage(UIPageManager.TipsPagePath));

                // Popping by path removes only that page, and the box becomes the top page again.
                UIPageManager.PopPage(UIPageManager.TipsPagePath);
                Assert.False(UIPageManager.IsPageInPageStackByName("TipsPageVertical"));
                Assert.Same(box, UIPageManager.GetTopPage());

                // A page whose name ends with a lower page's name closes itself, not the lower one.
                UIPageManager.OpenPage(UIPageManager.HistoryPagePath);
                UIPageManager.LoadPage(UIPageManager.HistoryPage, "Game42");
                UIPageManager.PopPage(UIPageManager.HistoryPage);
                Assert.True(UIPageManager.IsPageInPageStackByName("HistoryPage"));
                Assert.False(UIPageManager.IsPageInPageStackByName("Game14HistoryPage"));
                Assert.Equal("actor_head_3", UIPageManager.getHeadSprite(3).name);

                // Names are looked up by a numeric game id and page type, with an index for extra
                // pages; index 3 of the extra pages and the root page of 1016 both give an empty
                // string.
                Assert.Equal("UIRoomFiveDragonNewForVertical", UIPageManager.GetPageName(1017, UIPageManager.PageType.RoomPage));
                Assert.Equal("UIGame17NewBigWinPage", UIPageManager.GetPageName(1017, UIPageManager.PageType.ExtraPage, 2));
                Assert.Equal("", UIPageManager.GetPageName(1017, UIPageManager.PageType.ExtraPage, 3));
                Assert.Equal("", UIPageManager.GetPageName(1016, UIPageManager.PageType.RootPage));
            }
        }

        [Fact]
        public void CanvasScalersMatchTheWiderSideOnWideScreens()
        {
            // The wide 2400×1080 screen is set before the session starts, and the finally block
            // puts back 1280×720 so a failing assert does not leave later tests on the wide
            // screen.
            Screen.width = 2400;
            Screen.height = 1080;
            try
            {
                using (var s = new ClientSession(connect: false))
                {
                    var scaler = ClientSession.Find("DyUIRoot").GetComponent<CanvasScaler>();
                    scaler.referenceResolution = new Vector2(1280f, 720f);
                    // Three frames pass before each read. On the 2400×1080 screen a landscape
                    // 1280×720 reference gives a match of 1, and a portrait 720×1280 reference
                    // gives 0.
                    s.Frames(3);
                    Assert.Equal(1f, scaler.matchWidthOrHeight);
                    scaler.referenceResolution = new Vector2(720f, 1280f);
                    s.Frames(3);
                    Assert.Equal(0f, scaler.matchWidthOrHeight);
                }
            }
            finally
            {
                Screen.width = 1280;
                Screen.height = 720;
            }
            Assert.Equal("comexampleapp", Boot.appIDString());
        }

        [Fact]
        public void SignalIconFollowsThePing()
        {
            using (var s = new ClientSession(connect: false))
            {
                var go = new GameObject("Ping", typeof(RectTransform));
                // The object stays inactive while the component is added, so Unity runs none of
                // its Awake or OnEnable code before the private sprite array and image are set by
                // reflection.
                go.SetActive(false);
                var ping = go.AddComponent<UINetPing>();
                var sprites = new Sprite[5];
                for (int i = 0; i < 5; i++) sprites[i] = Resources.Load<Sprite>("UI/signal_" + i);
                var image = new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>();
                typeof(UINetPing).GetField("mSpriteArray", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ping, sprites);
                typeof(UINetPing).GetField("mNetImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ping, image);

                // Lower pings pick higher signal sprites: 100 gives signal_4, 221 gives signal_2
                // and 900 gives signal_1.
                ping.SetImageByPing(100);
                Assert.Equal("signal_4", image.sprite.name);
                ping.SetImageByPing(221);
                Assert.Equal("signal_2", image.sprite.name);
                ping.SetImageByPing(900);
                Assert.Equal("signal_1", image.sprite.name);
            }
        }

        [Fact]
        public void LabelsShowTheirTextsWithLineBreaks()
        {
            using (var s = new ClientSession(connect: false))
            {
                var label = new GameObject("Label", typeof(RectTransform));
                // The label gets its text when it becomes active, so locID is set while the object
                // is still inactive and the text is read after SetActive(true); the {GAMENAME}
                // placeholder is left as it is.
                label.SetActive(false);
                label.AddComponent<Text>();
                var loc = label.AddComponent<UGUILocText>();
                loc.locID = (int)LocKey.KEY_STILL_AT_GAME;
                label.SetActive(true);
                Assert.Equal("You are still in {GAMENAME}. Please leave it first.", label.GetComponent<Text>().text);

                var game10 = new GameObject("Game10Label", typeof(RectTransform));
                game10.AddComponent<Text>();
                game10.AddComponent<UGUIGame10LocText>().SetLocId(7);
                Assert.Equal("7", game10.GetComponent<Text>().text);
            }
        }

        [Fact]
        public void GapleTextsFitTheirBoxAndNameTheRoomTier()
        {
            using (var s = new ClientSession(connect: false))
            {
                var text = new GameObject("Money", typeof(RectTransform)).AddComponent<Text>();
                text.rectTransform.sizeDelta = new Vector2(60f, 30f);
                // SetFitText writes the number with thousands separators, 1234567 as 1,234,567,
                // and shrinks the font from 26 until the text fits the 60-wide box.
                text.SetFitText(1234567L, true, 26);
                Assert.Equal("1,234,567", text.text);
                Assert.True(text.preferredWidth <= 60f);
                // FitFontSize returns how many points were taken off the given size, so it equals
                // 26 minus the fitted font size.
                Assert.Equal(26 - text.fontSize, GapleAPIUtil.FitFontSize(text, 26));
                Assert.Equal("VIP", GapleAPIUtil.GetRoomTypeName(GAPLEProto.RoomType.enRoomType_VIP));
                // Milliseconds become seconds: 1500 gives 1.5.
                Assert.Equal(1.5f, GapleAPIUtil.ToSeconds(1500));

                // Within 0.3 seconds of play the tween from 0 has reached its end value, formatted
                // as 1,000.
                text.TweenNumber(0, 1000, true);
                PlayerLoop.Run(0.3f);
                Assert.Equal("1,000", text.text);

                var room = new GameObject("Room", typeof(RectTransform)).AddComponent<GameIDManager>();
                Text c = new GameObject("c", typeof(RectTransform)).AddComponent<Text>(), p = new GameObject("p", typeof(RectTransform)).AddComponent<Text>(), d = new GameObject("d", typeof(RectTransform)).AddComponent<Text>();
                room.ctry = c;
                room.pId = p;
                room.dTimee = d;
                // The award number is formatted like the money text, 98765 as 98,765, and the time
                // text is moved to an x of -50.
                room.refreshAward(98765, "P1", "12:00");
                Assert.Equal(new[] { "98,765", "P1", "12:00" }, new[] { c.text, p.text, d.text });
                Assert.Equal(-50f, d.rectTransform.anchoredPosition.x);
            }
        }
    }
}
