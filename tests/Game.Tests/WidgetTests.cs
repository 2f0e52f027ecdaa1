/*
 * Unit tests for small UI and engine components. Each test builds fresh GameObjects with
 * EngineTest's Add, sets private fields with Set, and moves time on with Step or PlayerLoop.Run
 * before checking rotation, scale, fill, text, position or pool order. Several tests change global
 * values such as Screen size or SystemInfo.batteryLevel and set them back at the end for the tests
 * that follow.
 */
using System.Text.RegularExpressions;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using Valravik;
using Xunit;

namespace Game.Tests
{
    public class WidgetTests : EngineTest
    {
        [Fact]
        public void RotateTurnsOneDegreeAboutZEachFrame()
        {
            Add<UIRotate>("Loading");
            // Three frames at one degree each give 3 on z.
            Step(3);
            Assert.Equal(3f, GameObject.Find("Loading").transform.localEulerAngles.z, 3);
        }

        [Fact]
        public void AutoLengthScalesHeightByTheScreenRatio()
        {
            Screen.width = 1080;
            Screen.height = 1920;
            var s = Add<UISpriteAutoLength>("Bg");
            s.transform.localScale = new Vector3(2f, 1f, 1f);
            Step();
            // The y scale becomes the x scale times height over width: 2 × 1920 / 1080 ≈ 3.556.
            Assert.Equal(2f * 1920f / 1080f, s.transform.localScale.y, 3);
            // The screen goes back to 1280 × 720 so later tests do not see the portrait size.
            Screen.width = 1280;
            Screen.height = 720;
        }

        [Fact]
        public void BatteryFillsWithTheLevelOnShowAndThenOnceAMinute()
        {
            SystemInfo.batteryLevel = 0.4f;
            var battery = new GameObject("Battery");
            // The object stays inactive while its two images are wired, so the fill made on show
            // finds both fields set.
            battery.SetActive(false);
            var ui = battery.AddComponent<UIGame42ForUIBattery>();
            Image h = Add<Image>("H", battery.transform), v = Add<Image>("V", battery.transform);
            Set(ui, "m_ImgPowerH", h);
            Set(ui, "m_ImgPowerV", v);
            battery.SetActive(true);
            Step();
            Assert.Equal(0.4f, h.fillAmount);
            Assert.Equal(0.4f, v.fillAmount);

            SystemInfo.batteryLevel = 0.9f;
            PlayerLoop.Run(30f);
            // After 30 seconds the level of 0.9 is not shown yet.
            Assert.Equal(0.4f, h.fillAmount);
            PlayerLoop.Run(31f);
            // After 61 seconds in all it is shown, so the next refresh falls between 30 and 61
            // seconds after the show.
            Assert.Equal(0.9f, h.fillAmount);
            // The battery level goes back to full for later tests.
            SystemInfo.batteryLevel = 1f;
        }

        [Fact]
        public void ClockShowsHoursAndMinutes()
        {
            var clock = Add<UIGame42ForUITime>("Clock");
            Step();
            // The text is two digits, a colon and two digits.
            Assert.Matches(new Regex(@"^\d\d:\d\d$"), clock.GetComponent<Text>().text);
        }

        [Fact]
        public void ImageTextShowsDigitsCentredAndHidesSpareSlots()
        {
            var number = Add<UIGame42ImageText>("Number");
            ((RectTransform)number.transform).sizeDelta = new Vector2(100f, 20f);
            var slots = new Image[4];
            for (int i = 0; i < slots.Length; i++) slots[i] = Add<Image>("Digit" + i, number.transform);
            var digits = new Sprite[10];
            for (int i = 0; i < digits.Length; i++) digits[i] = Resources.Load<Sprite>("Game42/num_" + i);
            Set(number, "m_ImgTextAry", slots);
            Set(number, "m_ImgSptAry", digits);

            number.SetText(305);

            // 305 fills the first three slots with its digits in order.
            Assert.Equal(new[] { "num_3", "num_0", "num_5" }, new[] { slots[0].sprite.name, slots[1].sprite.name, slots[2].sprite.name });
            // A slot past the last digit is hidden.
            Assert.False(slots[3].gameObject.activeSelf);
            float width = slots[0].rectTransform.sizeDelta.x;
            // The digits are centred in the 100-wide box: the first starts at (100 − 3 × width) /
            // 2, and each next one sits one width to the right.
            Assert.Equal((100f - 3 * width) / 2, slots[0].rectTransform.anchoredPosition.x);
            Assert.Equal(slots[0].rectTransform.anchoredPosition.x + width, slots[1].rectTransform.anchoredPosition.x);

            number.SetText(-7);
            // For −7 the first slot is left with no sprite and the digit goes in the second, with
            // the third hidden.
            Assert.Null(slots[0].sprite);
            Assert.Equal("num_7", slots[1].sprite.name);
            Assert.False(slots[2].gameObject.activeSelf);
        }

        [Fact]
        public void DownloadCopyShowsTheSourceTextsShortlyAfterItIsShown()
        {
            var copy = new GameObject("Copy", typeof(RectTransform));
            copy.SetActive(false);
            var item = copy.AddComponent<UIDoItemDownpageDispayItem>();
            Add<Image>("Frame", copy.transform);
            Text name = Add<Text>("Name"), price = Add<Text>("Price");
            name.text = "Lucky Seven";
            price.text = "100";
            // The price source is inactive, which the copy reflects in its second shown text.
            price.gameObject.SetActive(false);
            var shown = new[] { Add<Text>("S0", copy.transform), Add<Text>("S1", copy.transform), Add<Text>("S2", copy.transform) };
            Set(item, "m_TxtFrom", new[] { name, price });
            Set(item, "m_TxtShow", shown);

            copy.SetActive(true);
            Step();
            // On show the copy hides its first child, the frame.
            Assert.False(copy.transform.GetChild(0).gameObject.activeSelf);
            // The texts are not copied in the frame of the show.
            Assert.Equal("", shown[0].text);
            PlayerLoop.Run(0.2f);
            // About 0.2 seconds later the first source text has been copied.
            Assert.Equal("Lucky Seven", shown[0].text);
            Assert.Equal("", shown[1].text);
            // The slot for the inactive source stays active but empty.
            Assert.True(shown[1].gameObject.activeSelf);
            // A shown text with no source to match is hidden.
            Assert.False(shown[2].gameObject.activeSelf);

            copy.transform.localScale = new Vector3(2f, 2f, 2f);
            // InToPage shows the frame again and sets the scale back to one.
            item.InToPage();
            Assert.True(copy.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(Vector3.one, copy.transform.localScale);
        }

        [Fact]
        public void LotteryPoolHandsItemsBackInTheOrderTheyWerePut()
        {
            var pool = Add<LotteryItemPool>("Pool");
            // initPool runs before any item is put.
            pool.initPool();
            GameObject a = new GameObject("a"), b = new GameObject("b");
            pool.putItem(a, LotteryItemPool.ItemType.SHIO);
            pool.putItem(b, LotteryItemPool.ItemType.SHIO);
            // A type with nothing put returns null.
            Assert.Null(pool.getItem(LotteryItemPool.ItemType.DASAR));
            Assert.Same(a, pool.getItem(LotteryItemPool.ItemType.SHIO));
            Assert.Same(b, pool.takeItem(LotteryItemPool.ItemType.SHIO));
            // getItem and takeItem both remove an item, in the order put: a, then b, then nothing.
            Assert.Null(pool.getItem(LotteryItemPool.ItemType.SHIO));
        }

        [Fact]
        public void AudioOutputsActTogetherOnlyWhenEveryOneHasASource()
        {
            // Builds an output whose GameObject has an AudioSource with a clip only when
            // withSource is set.
            AudioOutput Output(string name, bool withSource)
            {
                var go = new GameObject(name);
                if (withSource) go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Video/track");
                return go.AddComponent<AudioOutput>();
            }

            var left = Output("Left", true);
            var right = Output("Right", true);
            var holder = new AudioOutputHolder(new[] { left, right });
            Assert.True(holder.TrySetData(right.Id, new float[4]));
            // An id that matches no output is refused.
            Assert.False(holder.TrySetData(-1, new float[4]));
            // HasData is still false after these writes.
            Assert.False(holder.HasData);
            holder.Play();
            // Play starts every source together.
            Assert.True(left.AudioSource.isPlaying && right.AudioSource.isPlaying);
            holder.Stop();
            Assert.False(left.AudioSource.isPlaying);

            var broken = new AudioOutputHolder(new[] { Output("A", true), Output("B", false) });
            broken.Play();
            Assert.False(GameObject.Find("A").GetComponent<AudioSource>().isPlaying);
            // With one output lacking a source, Play starts none and the holder keeps no sources.
            Assert.Empty(broken.Sources);
        }

        [Fact]
        public void RollingDigitStepsToTheTargetAndSaysWhenItArrives()
        {
            var digit = Add<LastAmountAni>("Digit");
            Text cur = Add<Text>("Cur", digit.transform), target = Add<Text>("Target", digit.transform);
            Set(digit, "mCurText", cur);
            Set(digit, "mTargetText", target);
            int ends = 0;
            digit.AniEnd += () => ends++;

            digit.refresh(2, 5);
            // Rolling from 2 to 5, after 0.3 seconds the current text shows 3 and the end has not
            // been raised.
            PlayerLoop.Run(0.3f);
            Assert.Equal(0, ends);
            Assert.Equal("3", cur.text);
            PlayerLoop.Run(0.6f);
            // By 0.9 seconds the end is raised exactly once.
            Assert.Equal(1, ends);
            Assert.Equal("5", target.text);
            Assert.Equal(20f, target.rectTransform.anchoredPosition.y, 3);
            // At rest the target text sits at y 20 and the current text at y 140.
            Assert.Equal(140f, cur.rectTransform.anchoredPosition.y, 3);

            digit.refresh(5, 4);
            // Rolling down, from 5 to 4, also ends and raises the event a second time.
            PlayerLoop.Run(1f);
            Assert.Equal(2, ends);
            Assert.Equal("4", target.text);
        }

        [Fact]
        public void DealtCardsFlyIntoTheirSlotsAndTheLastIsTakenBack()
        {
            var deck = Add<UIGame42ForUICardStart>("CardStart");
            var row = Add<RectTransform>("Row", deck.transform);
            row.sizeDelta = new Vector2(500f, 50f);
            var cards = new Image[6];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = Add<Image>("Card" + i, row);
                cards[i].rectTransform.sizeDelta = new Vector2(30f, 40f);
            }
            Set(deck, "m_ContentH", row);
            Step();
            // The row is hidden after the first frame, before any deal.
            Assert.False(row.gameObject.activeSelf);

            deck.StartCoroutine(deck.SendAnim());
            // The row is shown as soon as the coroutine starts.
            Assert.True(row.gameObject.activeSelf);
            PlayerLoop.Run(0.5f);
            for (int i = 0; i < cards.Length; i++)
            {
                // Cards land in pairs: x = 55 + (i / 2) × 30, with odd cards raised by 4; card 3,
                // for example, ends at (85, 4), scaled to one and fully opaque.
                Assert.Equal(new Vector2(55f + i / 2 * 30f, i % 2 == 0 ? 0f : 4f), cards[i].rectTransform.anchoredPosition);
                Assert.Equal(Vector3.one, cards[i].rectTransform.localScale);
                Assert.Equal(1f, cards[i].color.a);
            }

            Transform[] last = deck.PopLastCards();
            Assert.Same(cards[5].transform, last[0]);
            // The array's second entry is null; only the last card is returned.
            Assert.Null(last[1]);
            Assert.False(cards[5].gameObject.activeSelf);
            // The next call returns card 4, so each call takes the last card still shown.
            Assert.Same(cards[4].transform, deck.PopLastCards()[0]);
        }
    }
}
