/*
 * Tests the take-in page on which a player picks how many coins to bring to a table: the opening
 * request, the step buttons, the slider, the keypad, the request sent for each open type and the
 * add-chips floor. LoggedIn answers the login with 12,345 coins. Show opens the page through
 * UIPageManager and calls showChips with the account's coins as own money, game "4", room "12" and
 * chair 3, then waits one frame so the page can lay itself out. The assertions read texts by paths
 * under one page prefix.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TakeCoinTests
    {
        const string Page = "DyUIRoot/TakeCoinPageForVertical/";

        static string TextOf(string name) => ClientSession.Find(Page + name).GetComponent<Text>().text;

        /// <summary>
        /// The page counts as open while a UITakeCoinPage can be found under that name.
        /// </summary>
        static bool IsOpen() => ClientSession.Page<UITakeCoinPage>("TakeCoinPageForVertical") != null;

        // Logs in as Ann with 12,345 coins.
        static ClientSession LoggedIn()
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"coin\":12345},\"gameId\":[4,5]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            return s;
        }

        // Opens the take-in page for room 12 of game 4, chair 3, as a table or room list does.
        static void Show(ClientSession s, long min, long max, int openType, long minMoney = 0)
        {
            // The arguments run own money, minimum, maximum, game id, room id, open type, chair, a
            // flag and the caller's floor.
            UIPageManager.OpenPage(UIPageManager.TakeCoinPageForVerticalPath).GetComponent<UITakeCoinPage>()
                .showChips(LoginManager.GetInstance().GetAccountBaseInfo().coin, min, max, "4", "12", openType, 3, true, minMoney);
            s.Frames(1);
        }

        [Fact]
        public void OpeningShowsTheRangeAndOwnMoneyAndTellsTheServer()
        {
            using (var s = LoggedIn())
            {
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_SITDOWN);
                // Opening the page sends cmd 87 with the game id and the seat number.
                Assert.Equal("{\"cmd\":87,\"gameid\":\"4\",\"sitNum\":3}", s.Received(87));
                Assert.Equal("Min/Max: 1,000/100,000", TextOf("mMinMaxText"));
                Assert.Equal("12,345", TextOf("mAllMoneyText"));
                // The starting amount is the player's own 12,345, since it lies inside 1,000 to
                // 100,000.
                Assert.Equal("12,345", TextOf("mTakeMoneyText"));
                // The button reads Take In while the amount is no more than the player owns.
                Assert.Equal("Take In", TextOf("mBuyBtnText"));
                s.Do("click " + Page + "mCloseBtn");
                s.Frames(1);
                Assert.False(IsOpen());
            }
        }

        [Fact]
        public void PlusMinusStepAndTheSliderSnapsToSteps()
        {
            using (var s = LoggedIn())
            {
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_SITDOWN);
                s.Do("click " + Page + "mAddBtn");
                // Plus adds a step of 500: 12,345 becomes 12,845, which is more than the player
                // owns, so the button turns to Buy with the buy sprite.
                Assert.Equal("12,845", TextOf("mTakeMoneyText"));
                Assert.Equal("Buy", TextOf("mBuyBtnText"));
                Assert.Equal("mBuySprite", ClientSession.Find(Page + "mBuyBtn").GetComponent<Image>().sprite.name);
                s.Do("click " + Page + "mSubBtn");
                s.Do("click " + Page + "mSubBtn");
                // Two minus taps give 12,845 − 500 − 500 = 11,845; the buttons step from the
                // current amount, not from a 500 grid.
                Assert.Equal("11,845", TextOf("mTakeMoneyText"));
                Assert.Equal("Take In", TextOf("mBuyBtnText"));
                // The slider sits at (amount − min) / (max − min) = (11,845 − 1,000) / 99,000 =
                // 10,845 / 99,000.
                Assert.Equal(10845f / 99000f, ClientSession.Find(Page + "mTakeScrollBar").GetComponent<Scrollbar>().value, 4);

                // A tap on the track's middle brings the handle there: half of 99,000 is 49,500,
                // a whole number of 500 steps, plus the minimum.
                s.Frames(1);
                s.Do("click " + Page + "mScrollClickBar");
                Assert.Equal("50,500", TextOf("mTakeMoneyText"));
                // A drag takes the handle along with the pointer, to the end of the track.
                s.Do("drag " + Page + "mTakeScrollBar 40 0");
                Assert.Equal("100,000", TextOf("mTakeMoneyText"));
                // With the handle at the end of the track the mark's width is 100.
                Assert.Equal(100f, ClientSession.Find(Page + "mDragMark").GetComponent<RectTransform>().sizeDelta.x, 3);
                s.Do("click " + Page + "mAddBtn");
                // Plus at the maximum leaves the amount at 100,000.
                Assert.Equal("100,000", TextOf("mTakeMoneyText"));

                // A room of 10 to 150 steps by 1: the track's middle is 70 above the minimum.
                Show(s, 10, 150, UITakeCoinPage.OPENTYPE_SITDOWN);
                s.Do("click " + Page + "mScrollClickBar");
                // Half of 150 − 10 is 70, and 10 + 70 = 80.
                Assert.Equal("80", TextOf("mTakeMoneyText"));
                s.Do("click " + Page + "mSubBtn");
                // In this room a step is 1, so minus gives 79.
                Assert.Equal("79", TextOf("mTakeMoneyText"));
            }
        }

        [Fact]
        public void KeypadTypesDeletesAndHandsOnTheClampedAmount()
        {
            using (var s = LoggedIn())
            {
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_SITDOWN);
                s.Do("click " + Page + "mShowInputBtn");
                // The keypad opens with an empty number.
                Assert.Equal("", TextOf("mInputNumPage/mNumText"));
                foreach (string d in new[] { "2", "3", "4", "5", "6" }) s.Do("click " + Page + "mInputNumPage/" + d);
                // Each digit is appended, and the number is shown with thousands separators.
                Assert.Equal("23,456", TextOf("mInputNumPage/mNumText"));
                s.Do("click " + Page + "mInputNumPage/mDeleteBtn");
                // Delete drops the last digit: 23,456 becomes 2,345.
                Assert.Equal("2,345", TextOf("mInputNumPage/mNumText"));
                s.Do("click " + Page + "mInputNumPage/mOkBtn");
                Assert.False(ClientSession.Find(Page + "mInputNumPage").activeInHierarchy);
                // OK hides the keypad and takes the typed 2,345, which is inside the range.
                Assert.Equal("2,345", TextOf("mTakeMoneyText"));

                s.Do("click " + Page + "mShowInputBtn");
                // Opening the keypad again starts from empty, not from the last number.
                Assert.Equal("", TextOf("mInputNumPage/mNumText"));
                foreach (string d in new[] { "9", "9", "9", "9", "9", "9" }) s.Do("click " + Page + "mInputNumPage/" + d);
                s.Do("click " + Page + "mInputNumPage/mOkBtn");
                // 999,999 is above the maximum, so OK sets the amount to 100,000.
                Assert.Equal("100,000", TextOf("mTakeMoneyText"));
            }
        }

        [Fact]
        public void ConfirmSendsTheRequestOfEachOpenTypeAndBuyingOpensTheBank()
        {
            using (var s = LoggedIn())
            {
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_SITDOWN);
                s.Do("click " + Page + "mBuyBtn");
                // Sitting down sends cmd 29 with the chair, the room and the amount as
                // takeInJetton, and the page closes one frame later.
                Assert.Equal("{\"cmd\":29,\"body\":{\"chair\":3,\"roomid\":\"12\",\"takeInJetton\":12345}}", s.Received(29));
                s.Frames(1);
                Assert.False(IsOpen());

                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_ENTER_ROOM);
                s.Do("click " + Page + "mBuyBtn");
                // Entering a room sends cmd 28 with the game, the room and the amount as
                // takeMoney.
                Assert.Equal("{\"cmd\":28,\"body\":{\"gameid\":\"4\",\"roomid\":\"12\",\"takeMoney\":12345}}", s.Received(28));

                s.Frames(1);
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_ADDCHIPS);
                s.Do("click " + Page + "mBuyBtn");
                // Adding chips sends cmd 31 with the game and the amount, but no room.
                Assert.Equal("{\"cmd\":31,\"body\":{\"gameid\":\"4\",\"takeMoney\":12345}}", s.Received(31));

                // More than the player owns: the button buys, through the bank page.
                s.Frames(1);
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_SITDOWN);
                s.Do("click " + Page + "mAddBtn");
                s.Do("click " + Page + "mBuyBtn");
                // The bank page opens over the take-in page.
                Assert.NotNull(ClientSession.Page<UIBankPageForVertical>("BankPageVertical"));
                // The take-in page stays open under the bank page.
                Assert.True(IsOpen());
            }
        }

        [Fact]
        public void AddChipsKeepsTheCallersFloorAndAnEmptyRangeClosesThePage()
        {
            using (var s = LoggedIn())
            {
                // Own money less the caller's 5,000 is shown; the amount stays at or above 5,000.
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_ADDCHIPS, 5000);
                // The own money shown is 12,345 − 5,000 = 7,345.
                Assert.Equal("7,345", TextOf("mAllMoneyText"));
                s.Do("click " + Page + "mShowInputBtn");
                s.Do("click " + Page + "mInputNumPage/1");
                s.Do("click " + Page + "mInputNumPage/mOkBtn");
                // A typed 1 is raised to the caller's 5,000 floor, not only to the room minimum of
                // 1,000.
                Assert.Equal("5,000", TextOf("mTakeMoneyText"));
                s.Do("click " + Page + "mSubBtn");
                // Minus at the floor leaves the amount at 5,000.
                Assert.Equal("5,000", TextOf("mTakeMoneyText"));
                s.Do("click " + Page + "mCloseBtn");
                s.Frames(1);

                // Owning less than the floor leaves nothing to choose: the page closes.
                Show(s, 1000, 100000, UITakeCoinPage.OPENTYPE_ADDCHIPS, 20000);
                // Own money of 12,345 is below the 20,000 floor, so the page does not stay open.
                Assert.False(IsOpen());
            }
        }
    }
}
