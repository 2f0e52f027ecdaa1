/*
 * Runs an in-app store page for gold chip packs on top of Unity IAP. Start picks the display
 * amounts and product IDs for the current skin and server, registers them as consumables, and
 * initializes purchasing with this page as the listener. OnInitialized builds one item per
 * product. A buy then goes through a confirmation box, InitiatePurchase, and ProcessPurchase,
 * which sends the receipt to the game server. GoldStoreNotify handles the StoreGoldChanged event:
 * it credits the coins, confirms the pending product and unblocks further purchases, while
 * OnPurchaseFailed unblocks them on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIStorePage : MonoBehaviour, IStoreListener
{
    [SerializeField]
    private Button m_CloseButton;
    [SerializeField]
    private GameObject m_ProductContent;
    [SerializeField]
    private GameObject m_ProductItemPrefab;
    [SerializeField]
    private Sprite[] m_ChipsImageSprites; //from left to right
    /// <summary>
    /// Default store IDs. PurchaseButtonClick matches a clicked id against these by position to
    /// find the chip amount to show.
    /// </summary>
    readonly string[] m_ProductIds = {
            "com.alsatro.chi.new.10000gold",
            "com.alsatro.chi.new.25000gold",
            "com.alsatro.chi.new.50000gold",
            "com.alsatro.chi.new.100000gold",
            "com.alsatro.chi.new.200000gold",
            "com.alsatro.chi.new.500000gold"
        };
    /// <summary>
    /// Start replaces "PF" in these in place with the transferred game name, so the array holds the
    /// final IDs after the first Start.
    /// </summary>
    string[] m_NameChangeProductIds = // for skin5 and skin6
    {
        "PF.new.10000gold",
        "PF.new.25000gold",
        "PF.new.50000gold",
        "PF.new.100000gold",
        "PF.new.200000gold",
        "PF.new.500000gold"
        };
    string[] m_NameChangeProductIds_2 = // for skin2
    {
        "PF.new2.10000gold",
        "PF.new2.25000gold",
        "PF.new2.50000gold",
        "PF.new2.100000gold",
        "PF.new2.200000gold",
        "PF.new2.500000gold"
        };
    readonly string[] m_ProductNames = {
        "10000gold",
         "25000gold",
         "50000gold",
         "100000gold",
         "200000gold",
         "500000gold"
    };

    /// <summary>
    /// The display tables share the ID arrays' order. The skin 6 table holds the other values
    /// divided by 100, e.g. 275,000 becomes 2,750.
    /// </summary>
    readonly string[] m_ProductNamesForShow = {
        "100,000",
        "275,000",
        "650,000",
        "1,400,000",
        "3,000,000",
        "8,000,000"
    };

    readonly string[] m_ProductNamesShowForSkin5AndSkin6 = {
        "100,000",
        "275,000",
        "650,000",
        "1,400,000",
        "3,000,000",
        "8,000,000"
    };

    readonly string[] m_ProductNamesShowForSkin6 = {
        "1,000",
        "2,750",
        "6,500",
        "14,000",
        "30,000",
        "80,000"
    };
    /// <summary>
    /// Static, so it is shared by every instance of this page. Start skips initialization while it
    /// is set, and OnDestroy resets it.
    /// </summary>
    public static IStoreController m_Controller = null;
    private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
    private ITransactionHistoryExtensions m_TransactionHistoryExtensions;
    /// <summary>
    /// Holds the product from ProcessPurchase until GoldStoreNotify confirms it or a failure clears
    /// it. While it is set, PurchaseButtonClick refuses new purchases.
    /// </summary>
    public static Product m_ProductWaitServer = null;
    /// <summary>
    /// Maps a product definition id to its spawned item so ClearProduct can destroy the items.
    /// </summary>
    private Dictionary<string, UIStorePageItem> m_ProductItemsDic = new Dictionary<string, UIStorePageItem>();

    private bool m_IsGooglePlayStoreSelected;
    private bool m_IsCloudMoolahStoreSelected;
    private bool m_FetchReceiptPayloadOnPurchase;
    /// <summary>
    /// True from the OK in the confirmation box until ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    private bool m_PurchaseInProgress = false;
    /// <summary>
    /// The display table chosen in Start. Product i shows entry i.
    /// </summary>
    string[] _realProductNamesForShow;

    /// <summary>
    /// Destroys every spawned item before clearing the map, so no orphaned objects stay under the
    /// content.
    /// </summary>
    private void ClearProduct()
    {
        foreach (var item in m_ProductItemsDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_ProductItemsDic.Clear();
    }

    private void GoldStoreNotify(int eventType, object param)
    {
        // The direct cast throws if the event carries anything other than GoldChanged.
        ClientProto.GoldChanged ChangeCash = (ClientProto.GoldChanged)param;
        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(ChangeCash.lGoldAmount);
        if (LMMonoSingleton<LoginManager>.GetInstance().IsSkin6Server())
        {
            // On a skin 6 server the added count is scaled down to match the skin 6 display table,
            // e.g. 1,400,000 shows as 14,000.
            if (LoginManager.IsSkin6 || LoginManager.IsSkin6_2())
                ChangeCash.lCountForAdd = ChangeCash.lCountForAdd / 100;
        }
        ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK,
            "Purchase Success",
            string.Format("Purchase {0} success.", WriteAllCoinData.coinFomat(ChangeCash.lCountForAdd)),
            delegate (UIMessageBoxPage.CallbackTag _result)
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstance().Notify((int)GlobalEventNotify.EVENT_TYPE.GameCounterInfoChanged, null);
                UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
            });
        // Confirms the product that ProcessPurchase stored, then clears it so the next purchase is
        // allowed.
        m_Controller.ConfirmPendingPurchase(m_ProductWaitServer);
        m_ProductWaitServer = null;
    }

    private void OnCloseButtonClick()
    {
        UIPageManager.PopPage(gameObject.name);
    }

    #region ui call
    public void PurchaseButtonClick(string id)
    {
        // A purchase whose server credit is still pending gets a message box. A purchase that has
        // only been started is just logged and ignored.
        if (m_ProductWaitServer != null)
        {
            ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK, "Purchasing", string.Format("Please wait. Purchasing is in progress."), delegate
            {
                UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
            });
            return;
        }
        if (m_PurchaseInProgress)
        {
            Debug.Log("Please wait, purchase in progress");
            return;
        }

        if (m_Controller == null)
        {
            Debug.LogError("Purchasing is not initialized");
            ShowTipText("Store error");
            return;
        }

        // WithID yields null for an id that was not registered in Start.
        if (m_Controller.products.WithID(id) == null)
        {
            Debug.LogError("No product has id " + id);
            ShowTipText("Store error");
            return;
        }
        string chips = string.Empty;
        // The loop has no break, but it fills chips only on an exact match in m_ProductIds. Any
        // other id leaves chips empty in the prompt.
        for (int i = 0; i < m_ProductIds.Length; i++)
        {
            if (m_ProductIds[i].Equals(id))
            {
                chips = _realProductNamesForShow[i];
            }
        }
        ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK_CANCEL, "BUY", string.Format("Do you want to buy {0} chips ?", chips), delegate (UIMessageBoxPage.CallbackTag _result)
        {
            // Closes the box before acting on OK or Cancel, so a box the purchase opens is not the
            // one closed here.
            UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
            switch (_result)
            {
                case UIMessageBoxPage.CallbackTag.OK:
                    m_PurchaseInProgress = true;
                    // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                    m_Controller.InitiatePurchase(m_Controller.products.WithID(id), "developerPayload");
                    break;
                case UIMessageBoxPage.CallbackTag.CANCEL:
                    break;
            }
        });
    }
    #endregion

    private void OnDestroy()
    {
        // Resetting the static controller makes the next opened page run a full initialization.
        // The event handler added in Start is removed here too.
        _realProductNamesForShow = null;
        m_Controller = null;
        LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEvent((int)GlobalEventNotify.EVENT_TYPE.StoreGoldChanged, GoldStoreNotify);
    }

    void Start()
    {
        // The close listener is wired before the early return, so the button works even when
        // purchasing was already initialized.
        m_CloseButton.onClick.AddListener(OnCloseButtonClick);
        if (m_Controller != null)
        {
            Debug.Log("initialized ok");
            return;
        }

        // Skins 5 and 6 use the skin 5/6 table, and other skins use the default table. On a skin 6
        // server, skin 6 or skin 6_2 switches to the divided-by-100 table.
        if (LoginManager.IsSkin5 || LoginManager.IsSkin6)
        {
            _realProductNamesForShow = m_ProductNamesShowForSkin5AndSkin6;
            if (LMMonoSingleton<LoginManager>.GetInstance().IsSkin6Server() && LoginManager.IsSkin6)
            {
                _realProductNamesForShow = m_ProductNamesShowForSkin6;
            }
        }
        else
        {
            _realProductNamesForShow = m_ProductNamesForShow;
            if (LMMonoSingleton<LoginManager>.GetInstance().IsSkin6Server() && LoginManager.IsSkin6_2())
            {
                _realProductNamesForShow = m_ProductNamesShowForSkin6;
            }
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // True only on Android with the Google Play store selected.
        m_IsGooglePlayStoreSelected = (Application.platform == RuntimePlatform.Android && module.appStore == AppStore.GooglePlay);
        m_IsCloudMoolahStoreSelected = false;

        //game origi name test game to real game title name
        string postfix_ = LMMonoSingleton<LoginManager>.GetInstance().GetTransGameName();
        string[] product_ids_local_ = null;
        // With no transferred name the default IDs are used. Otherwise the skin picks the "PF" or
        // "PF.new2" set, e.g. a name "X" turns "PF.new.10000gold" into "X.new.10000gold".
        if (string.IsNullOrEmpty(postfix_))
        {
            product_ids_local_ = m_ProductIds;
        }
        else if (LoginManager.IsSkin5 || LoginManager.IsSkin6)
        {
            for (int i_ = 0; i_ < m_NameChangeProductIds.Length; i_++)
                m_NameChangeProductIds[i_] = m_NameChangeProductIds[i_].Replace("PF", postfix_);
            product_ids_local_ = m_NameChangeProductIds;
        }
        else
        {
            for (int i_ = 0; i_ < m_NameChangeProductIds_2.Length; i_++)
                m_NameChangeProductIds_2[i_] = m_NameChangeProductIds_2[i_].Replace("PF", postfix_);
            product_ids_local_ = m_NameChangeProductIds_2;
        }

        for (int i = 0; product_ids_local_ != null && i < product_ids_local_.Length; ++i)
        {
            // Each product is registered as a consumable whose Google Play id equals the generic
            // id.
            builder.AddProduct(product_ids_local_[i], ProductType.Consumable, new IDs
            {
                { product_ids_local_[i], GooglePlay.Name },
            });
        }

        // Initialization runs asynchronously and answers through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
        Debug.Log("start initiialize now");

        // Subscribes GoldStoreNotify to the server's gold change. OnDestroy removes it.
        LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().AddEvent((int)GlobalEventNotify.EVENT_TYPE.StoreGoldChanged, GoldStoreNotify);
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // On coming back to the program, a connection lost meanwhile is opened again, the way
            // Boot does when the connection fails.
            if (!ChatNetMgrController.IsBusy && !ChatNetMgrController.isServerLocked)
                ChatNetMgrController.ReconnectToUsefulnessServer(true);
        }
    }

    #region iap and purchase
    /// Called when a purchase fails.
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        Debug.Log("purcase faild" + i.definition.id);
        Debug.Log(p);
        // The transaction history extension is obtained in OnInitialized, so this relies on
        // initialization having succeeded.
        Debug.Log("Store specific error code: " + m_TransactionHistoryExtensions.GetLastStoreSpecificPurchaseErrorCode());
        if (m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription() != null)
        {
            Debug.Log("Purchase failure description message: " + m_TransactionHistoryExtensions.GetLastPurchaseFailureDescription().message);
        }

        ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK, "Purchase Failed", string.Format("Purchase failed"), delegate
        {
            UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
        });

        // Clearing both flags lets the player retry right away.
        m_PurchaseInProgress = false;
        m_ProductWaitServer = null;
    }


    private void OnInit()
    {
        ClearProduct();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
        // Clears any pending product so a later purchase is not blocked after a failed
        // initialization.
        m_ProductWaitServer = null;
    }

    private void ShowTipText(string text)
    {
        // Nothing is shown if the page or its UITipsPage component cannot be found.
        GameObject uiTipsPage = UIPageManager.OpenPage(UIPageManager.TipsPagePath);
        if (uiTipsPage)
        {
            var tipsPage = uiTipsPage.GetComponent<UITipsPage>();
            if (tipsPage != null)
            {
                tipsPage.ShowTipPage(text, 1f);
            }
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("initialized success");
        // Keeps the controller and the extensions used by later purchases. OnInit removes items
        // left from an earlier build.
        m_Controller = controller;
        m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
        m_TransactionHistoryExtensions = extensions.GetExtension<ITransactionHistoryExtensions>();
        OnInit();

        // Iterate through all the available products and prints their details
        Debug.Log("Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join("-",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));
            }
        }

        // Builds the store items in the order the controller lists its products.
        UpdateProductUi(m_Controller.products.all);
        LogProductDefinitions();
        m_ProductWaitServer = null;
    }

    void UpdateProductUi(Product[] products)
    {
        ClearProduct();
        if (products == null)
        {
            Debug.LogError("Have no products form server.");
        }
        // Display names are taken by position, so the controller's product order is expected to
        // follow the display table.
        for (int i = 0; i < products.Length; i++)
        {
            var uiStorePage = Instantiate(m_ProductItemPrefab.gameObject);

            uiStorePage.transform.SetParent(m_ProductContent.transform, false);
            uiStorePage.SetActive(true);
            var uiStoreItem = uiStorePage.GetComponent<UIStorePageItem>();
            // The sprite index is clamped to the last sprite, e.g. with 4 sprites the fifth and
            // sixth products both use sprite 3.
            uiStoreItem.Parse(_realProductNamesForShow[i], products[i], PurchaseButtonClick, m_ChipsImageSprites[i < m_ChipsImageSprites.Length ? i : (m_ChipsImageSprites.Length - 1)]);
            // Keyed by definition id, so a repeated id replaces the earlier map entry.
            m_ProductItemsDic[products[i].definition.id] = uiStoreItem;
        }

    }

    /// <summary>
    /// Logs each product's id, store-specific id, type and enabled state.
    /// </summary>
    private void LogProductDefinitions()
    {
        var products = m_Controller.products.all;
        foreach (var product in products)
        {
            Debug.Log(string.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n", product.definition.id, product.definition.storeSpecificId, product.definition.type.ToString(), product.definition.enabled ? "enabled" : "disabled"));
        }
    }

    /// <summary>
    /// Called when a purchase completes.
    /// 
    /// May be called at any time after OnInitialized().
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // The store has answered, so the in-progress block ends here. The server-wait block starts
        // below.
        m_PurchaseInProgress = false;

        if (e.purchasedProduct.definition.payouts != null)
        {
            Debug.Log("Purchase complete, paying out based on defined payouts");
            foreach (var payout in e.purchasedProduct.definition.payouts)
            {
                Debug.Log(string.Format("Granting {0} {1} {2} {3}", payout.quantity, payout.typeString, payout.subtype, payout.data));
            }
        }

        // Records the product for GoldStoreNotify to confirm once the server has credited it.
        m_ProductWaitServer = e.purchasedProduct;

        // Sends the product id, receipt and transaction ID to the game server as JSON. The
        // server's credit comes back later as the StoreGoldChanged event.
        ClientProto.CS_SUBS_ADD_CHIPS client_subs_add_cachips = new ClientProto.CS_SUBS_ADD_CHIPS
        {
            cmd = (Int32)ClientProto.CS_SUBS_ADD_CHIPS.Command.CS_SUBS_ADD_CHIPS_CODE,
            productId = e.purchasedProduct.definition.id,
            receipt = e.purchasedProduct.receipt,
            transactionID = e.purchasedProduct.transactionID
        };
        string client_subs_add_cachips_json = JsonUtility.ToJson(client_subs_add_cachips);
        g_netMessage.SendMessage(client_subs_add_cachips_json);

        // Complete is returned as soon as the message is sent, without waiting for the server's
        // reply.
        return PurchaseProcessingResult.Complete;
    }

    private void ShowMessageBox(UIMessageBoxPage.enMessageBoxType messageBoxType, string messageTitle, string messageContent, Action<UIMessageBoxPage.CallbackTag> handler)
    {
        // If the page or its UIMessageBoxPage component is missing, no box appears and the handler
        // is never called.
        GameObject uiMessageBoxPage = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
        if (uiMessageBoxPage)
        {
            var messageBox = uiMessageBoxPage.GetComponent<UIMessageBoxPage>();
            if (messageBox != null)
            {
                messageBox.ShowMessageBox(messageBoxType, messageTitle, messageContent, handler);
            }
        }
    }

    #endregion
}
