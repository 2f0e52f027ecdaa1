/*
 * Drives a scripted client session through login and the lobby into the store page, then checks
 * the product rows, the buy dialogs, the purchase request and the server's credit by finding UI
 * objects by their hierarchy paths. Every test starts from InStore, which answers the login and
 * lobby commands in order and waits on a condition after each reply. Purchases are completed
 * through UnityPurchasing test hooks, and Received returns the request the client sent for a given
 * command.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Each product row under this path is a child named by its product id, so a row path is
        /// this prefix plus the id.
        /// </summary>
        const string Rows = "DyUIRoot/StorePage/m_ProductContent/";
        const string Box = "DyUIRoot/MessageBoxPageVertical/";

        static string TextOf(string path) => ClientSession.Find(path).GetComponent<Text>().text;

        // Logs in as Ann (12,345 coins), reaches the lobby and opens the store from its button.
        static ClientSession InStore()
        {
            var s = new ClientSession();
            s.Until(() => ClientSession.Page<UILoginPage>("LoginPage") != null);
            s.Do("click DyUIRoot/LoginPage/mLoginButton");
            // The login request (cmd 1) is taken before it is answered, so the reply below matches
            // a request the client already sent.
            s.Received(1);
            s.Reply("{\"cmd\":1,\"body\":{\"result\":true,\"data\":{\"id\":\"7\",\"name\":\"Ann\",\"icon\":\"2\",\"coin\":12345},\"gameId\":[4,5,42]}}",
                () => LoginManager.GetInstance().GetAccountBaseInfo() != null);
            s.Reply("{\"cmd\":3,\"body\":{}}", () => ClientSession.Page<UILobby>("LobbyPage") != null);
            s.Do("click DyUIRoot/LobbyPage/mStoreButton");
            // One frame lets the store page build its rows before any test looks for them.
            s.Frames(1);
            return s;
        }

        [Fact]
        public void StoreListsTheBillingProducts()
        {
            using (var s = InStore())
            {
                Assert.Equal(6, ClientSession.Find("DyUIRoot/StorePage/m_ProductContent").transform.childCount);
                // The chips shown are not the number in the product id: the 10000gold row shows
                // 100,000, with thousands separators.
                Assert.Equal("100,000", TextOf(Rows + "com.alsatro.chi.new.10000gold/m_ChipsText"));
                Assert.Equal("8,000,000", TextOf(Rows + "com.alsatro.chi.new.500000gold/m_ChipsText"));
                // The 500000gold row uses sprite index 5, so each row picks its own chip picture.
                Assert.Equal("m_ChipsImageSprites[5]", ClientSession.Find(Rows + "com.alsatro.chi.new.500000gold/m_ChipsImage").GetComponent<Image>().sprite.name);
            }
        }

        [Fact]
        public void UnpaidBuyEndsInTheFailureBox()
        {
            using (var s = InStore())
            {
                s.Do("click " + Rows + "com.alsatro.chi.new.25000gold/m_BuyButton");
                // The confirm box quotes the row's chips, 275,000 for the 25000gold product.
                Assert.Equal("Do you want to buy 275,000 chips ?", TextOf(Box + "mContentText"));
                s.Do("click " + Box + "mOkButton");
                s.Frames(1);
                // Confirming with no payment completed ends in the failure title in the same box.
                Assert.Equal("Purchase Failed", TextOf(Box + "mTitleText"));
                s.Do("click " + Box + "mOkButton");
                s.Frames(1);
                // The second OK closes the box, and its object is gone after one frame.
                Assert.Null(ClientSession.Find("DyUIRoot/MessageBoxPageVertical"));
            }
        }

        [Fact]
        public void PaidPurchaseAsksTheServerForCredit()
        {
            using (var s = InStore())
            {
                UnityPurchasing.CompletePurchaseForTest("com.alsatro.chi.new.50000gold");
                // Completing the purchase makes the client send cmd 90 carrying the product id and
                // a receipt that holds a transactionID.
                string request = s.Received(90);
                Assert.StartsWith("{\"cmd\":90,\"productId\":\"com.alsatro.chi.new.50000gold\",\"receipt\":", request);
                Assert.Contains("\"transactionID\":\"", request);
            }
        }

        [Fact]
        public void ServerCreditUpdatesTheCoinsAndConfirmsThePurchase()
        {
            using (var s = InStore())
            {
                // The count before the purchase lets the later wait tell when a new confirmation
                // is added.
                int confirmed = UnityPurchasing.ConfirmedProductIds.Count;
                UnityPurchasing.CompletePurchaseForTest("com.alsatro.chi.new.50000gold");
                s.Received(90);
                s.Do("click " + Rows + "com.alsatro.chi.new.10000gold/m_BuyButton");
                // While the credit for the first purchase is pending, another buy click only shows
                // the Purchasing title.
                Assert.Equal("Purchasing", TextOf(Box + "mTitleText"));
                // The cmd 91 reply carries the new total, 12,345 + 650,000 = 662,345, and the
                // amount added; the wait ends once the store has confirmed one more product.
                s.Reply("{\"cmd\":91,\"body\":{\"lGoldAmount\":662345,\"lCountForAdd\":650000}}", () => UnityPurchasing.ConfirmedProductIds.Count > confirmed);
                Assert.Equal("com.alsatro.chi.new.50000gold", UnityPurchasing.ConfirmedProductIds.Last());
                Assert.Equal(662345, LoginManager.GetInstance().GetAccountBaseInfo().coin);
                Assert.Equal("Purchase 650,000 success.", TextOf(Box + "mContentText"));
            }
        }

        [Fact]
        public void UnknownProductGivesTheStoreErrorTip()
        {
            using (var s = InStore())
            {
                // SendMessage calls PurchaseButtonClick directly with an id that has no row, which
                // no button could do.
                ClientSession.Find("DyUIRoot/StorePage").SendMessage("PurchaseButtonClick", "com.example.unknown");
                Assert.Equal("Store error", TextOf("DyUIRoot/TipsPageVertical/mContentText"));
            }
        }

        [Fact]
        public void ClosedStoreRegistersTheProductsAgainWhenReopened()
        {
            using (var s = InStore())
            {
                s.Do("click DyUIRoot/StorePage/m_CloseButton");
                s.Frames(1);
                Assert.Null(ClientSession.Find("DyUIRoot/StorePage"));
                // Closing the store leaves the bank page closed as well.
                Assert.False(UIPageManager.IsPageOpen(UIPageManager.BankPagePath));
                s.Do("click DyUIRoot/LobbyPage/mStoreButton");
                s.Frames(1);
                // Reopening builds the six rows again rather than showing none.
                Assert.Equal(6, ClientSession.Find("DyUIRoot/StorePage/m_ProductContent").transform.childCount);
            }
        }
    }
}
