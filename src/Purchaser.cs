/*
 * Connects the game's shop to Unity Purchasing: it registers seven consumable products, starts
 * purchases, and grants in-game rewards when the store confirms one. Start calls
 * InitializePurchasing once per process, because the controller and extension provider are static
 * and shared by every instance. Buy methods call BuyProductID, which hands the product to the
 * store. The store then calls back either ProcessPurchase, which credits bux, flour or the
 * starting package and shows a "+N" effect, or OnPurchaseFailed, which only logs. Every call made
 * before OnInitialized has stored the controller is refused with a log message.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Static so that any Purchaser in any scene sees the same initialized store; null until
    /// OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    // these are the names() of the products for the purchases.
    public static string buy10Bux = "com.aldara.bake.android.10bux";
    public static string buy55Bux = "com.aldara.bake.android.55bux";
    public static string buy120Bux = "com.aldara.bake.android.120bux";
    public static string buy150Bux = "com.aldara.bake.android.150bux";
    public static string buy700Bux = "com.aldara.bake.android.700bux";
    public static string buy1kFlour = "com.aldara.bake.android.1kflour";
    public static string startingPackage = "com.aldara.bake.android.startingpackage";


    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.aldara.bake.android";

    /// <summary>
    /// Resource key for the bux reward effect; it resolves to the sprite
    /// "LevelPopupIcons/BuxForEffect".
    /// </summary>
    static String buxAddedEffect = "BuxForEffect";


    private static Action<bool> oe;

    void Start()
    {
        // Skips initialization when an earlier instance already has a controller, since the field
        // is static.
        if (m_StoreController == null)
        {
            this.InitializePurchasing();
        }
    }


    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }


        // Every product below is Consumable, so it can be bought again after each purchase
        // completes.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(buy10Bux, ProductType.Consumable);
        builder.AddProduct(buy55Bux, ProductType.Consumable);
        builder.AddProduct(buy120Bux, ProductType.Consumable);
        builder.AddProduct(buy150Bux, ProductType.Consumable);
        builder.AddProduct(buy700Bux, ProductType.Consumable);
        builder.AddProduct(buy1kFlour, ProductType.Consumable);
        builder.AddProduct(startingPackage, ProductType.Consumable);


        // Initialization is asynchronous; the result arrives later in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized. If initialization fails they stay
        // null, and purchases and restores are refused.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void Buy10Bux()
    {
        BuyProductID(buy10Bux);
    }

    public void Buy55Bux()
    {
        BuyProductID(buy55Bux);
    }

    public void Buy120Bux()
    {
        BuyProductID(buy120Bux);
    }

    /// <summary>
    /// Requests the buy150Bux product, which ProcessPurchase credits as 250 bux.
    /// </summary>
    public void Buy250Bux()
    {
        BuyProductID(buy150Bux);
    }

    public void Buy700Bux()
    {
        BuyProductID(buy700Bux);
    }

    public void Buy1kFlour()
    {
        // Closes the not-enough-resources popup and every window before opening the store purchase
        // flow.
        HomeSceneController.Instance().NotEnoughResourcesPopup.Close();
        HomeSceneController.Instance().CloseAllWindows();
        BuyProductID(buy1kFlour);
    }


    public void BuyStartingPackage()
    {
        BuyProductID(startingPackage);
    }


    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // Returns null when the ID was not registered in InitializePurchasing; the null check
            // below covers that case.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The purchase continues asynchronously; the outcome comes back through
                // ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is attempted only on iOS and macOS players; every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
    Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only reports whether the restore request succeeded; restored
            // transactions themselves are delivered through ProcessPurchase.
            apple.RestoreTransactions(result =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs the reason; no retry is scheduled here.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Product IDs are compared ordinally, so matching is exact and case-sensitive. Each branch
        // grants its fixed reward, for example buy55Bux adds 55 bux and shows "+55".
        if (String.Equals(args.purchasedProduct.definition.id, buy10Bux, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            SaveLoadController.AddBux(10);
            ShowResourcesAddedEffect(10, buxAddedEffect);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_10BUX);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy55Bux, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            SaveLoadController.AddBux(55);
            ShowResourcesAddedEffect(55, buxAddedEffect);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_55BUX);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy120Bux, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            SaveLoadController.AddBux(120);
            ShowResourcesAddedEffect(120, buxAddedEffect);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_120BUX);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy150Bux, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            SaveLoadController.AddBux(250);
            ShowResourcesAddedEffect(250, buxAddedEffect);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_150BUX);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy700Bux, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            SaveLoadController.AddBux(700);
            ShowResourcesAddedEffect(700, buxAddedEffect);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_700BUX);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, buy1kFlour, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Flour is credited as 1000 of the WheatResource resource, and the effect uses the
            // WheatResource icon.
            SaveLoadController.IncreaseResource("WheatResource", 1000);
            ShowResourcesAddedEffect(1000, "WheatResource");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_FLOUR);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, startingPackage, StringComparison.Ordinal))
        { 
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
         
            // The starting package grants 1000 wheat, 55 bux and 50 lives, stops the running sale
            // and closes its popup, without showing a reward effect.
            SaveLoadController.IncreaseResource("WheatResource", 1000);
            SaveLoadController.AddBux(55);
            HomeSceneController.Instance().AddLife(50);
            HomeSceneController.Instance().SaleControllerInstance.StopSale();
            StartingPackagePopup.Instance().Close();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(AnalyticsEvents.SHOP + AnalyticsEvents.BUY_STARTING_PACK);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Runs for every product, recognized or not, so the shop closes after any delivered
        // purchase.
        ShopPopup.Instance().Close();
        // Returning Complete tells Unity Purchasing that the purchase has been handled, so it is
        // not delivered again, even for an unrecognized product.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        // Logs the store-specific ID rather than the generic product ID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    private void ShowResourcesAddedEffect(int count, string resKey)
    {
        // Loads the effect prefab from Resources on each call; no reference to it is kept between
        // calls.
        var collectedEffect = (GameObject)Resources.Load("ResourcesAddEffect", typeof(GameObject));
        // Placed at this object's x and y but at the prefab's own z, so it keeps the prefab's
        // depth.
        var effect = Instantiate(collectedEffect, new Vector3(transform.position.x, transform.position.y, collectedEffect.transform.position.z), Quaternion.identity);
        effect.GetComponent<CollectedValueTextEffect>().EffectTime = 2f;
        effect.GetComponentInChildren<SpriteRenderer>().sprite = Resources.Load<Sprite>("LevelPopupIcons/" + resKey);
        effect.GetComponentInChildren<UnityEngine.UI.Text>().color = Color.white;
        effect.GetComponentInChildren<UnityEngine.UI.Text>().fontSize = 96;
        // For example, count 120 displays "+120".
        effect.GetComponentInChildren<UnityEngine.UI.Text>().text = "+" + count;
    }
}
