/*
 * Handles in-app purchases and keeps the "ads removed" state in step across the store, PlayerPrefs
 * and EndGameAdMobManager.removed. Start first applies the flag cached in PlayerPrefs, so the UI
 * is right before the store answers, then starts store initialization if no controller exists yet.
 * OnInitialized stores the controller and extensions in static fields, and CheckRemovedAds then
 * re-derives the flag from the store receipt, updates the button and writes the cache back.
 * Purchases go out through BuyProductID, and the store reports back through ProcessPurchase, which
 * validates the receipt and records the remove-ads unlock, or through OnPurchaseFailed.
 */
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the controller outlives this instance and scene reloads; later instances see it
    /// set and skip initialization in Start.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public string bundleID = "com.zaldano.zombies";

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDRemoveAds = "remove_ads";
    public static string kAppleProductIDRemoveAds = "com.zaldano.zombies.disable_ads";
    public static string kProductIDSubscription = "subscription";

    public Button removeAdsButton;
    public Button restorePurchasesButton;

    public ConfirmDialog messageDialog;

    private static string
        kProductNameAppleSubscription =
            "com.unity3d.subscription.new", kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Each Start overwrites these with its own scene references, so the callbacks act on the UI of
    /// the most recently started instance.
    /// </summary>
    private static Button activeRemoveAdsButton;
    private static Button activeRestorePurchasesButton;
    private static ConfirmDialog activeMessageDialog;

    // Start is called before the first frame update
    private void Start()
    {
        print("Local checking of remove_ads...");
        bool removed = false;
        // The key holds 1 when ads are removed; a missing key is created as 0, so a first launch
        // shows the remove-ads button.
        if (!PlayerPrefs.HasKey("removed_ads"))
            PlayerPrefs.SetInt("removed_ads", 0);
        else 
            removed = PlayerPrefs.GetInt("removed_ads") == 1;
        EndGameAdMobManager.removed = removed;
        print("Local checking of remove_ads is finished with result " + removed);

        activeRemoveAdsButton = removeAdsButton;
        activeRemoveAdsButton.gameObject.SetActive(!removed);
        activeRestorePurchasesButton = restorePurchasesButton;
        // The restore button is hidden here, and nothing in this class turns it back on.
        activeRestorePurchasesButton.gameObject.SetActive(false);
        // The dialog too: store callbacks reach the listener of the first instance.
        activeMessageDialog = messageDialog;

        // Only an instance that finds no controller starts initialization.
        if (m_StoreController == null)
            InitializePurchasing();

    }

    /// <summary>
    /// Returns true only when the product exists and has a receipt, so an unknown ID or an unowned
    /// product gives false; it reads m_StoreController, which is set only in OnInitialized.
    /// </summary>
    public static bool CheckBuyState(string id)
    {
        print("Checking buy state of " + id);

        var product = m_StoreController.products.WithID(id);
        if (product != null)
            if (product.hasReceipt) return true;

        return false;
    }


    public void InitializePurchasing()
    {
        if (IsInitialized())
            return;

        var builder =
            ConfigurationBuilder.Instance(StandardPurchasingModule.
                Instance());

        // Only remove_ads is registered, as a non-consumable with the same ID on both stores; the
        // consumable and subscription IDs are not added to the builder.
        builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs
        {
            {kProductIDRemoveAds, GooglePlay.Name},
            {kProductIDRemoveAds, AppleAppStore.Name}
        });

        // Initialization is asynchronous, and its result arrives through OnInitialized or
        // OnInitializeFailed on this instance.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized, so checking both marks a finished
        // initialization.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }

    public void BuyNonConsumable(string id)
    {
        BuyProductID(id);
    }

    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }

    /// <summary>
    /// Failures are only logged, and a started purchase finishes later through ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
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

        // Restoring runs only on iOS and macOS players; every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => { Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); });

            // This runs straight away, without waiting for the restore callback, so it only sees
            // receipts the controller already holds.
            CheckRemovedAds();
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
        
        CheckRemovedAds();
    }

    /// <summary>
    /// Проверяет состояние покупки накуп удаления рекламы и т.п. в плэй маркете и записывает в PlayerPrefs итоговый статус
    /// </summary>
    private void CheckRemovedAds()
    {
        // The store receipt overrides the cached flag in both directions; for example, a device
        // cached as 1 whose store has no remove_ads receipt ends up with removed false and the
        // button shown.
        EndGameAdMobManager.removed = false;

        print("Checking of buy state remove_ads...");
        EndGameAdMobManager.removed = CheckBuyState("remove_ads");
        print("remove_ads is checked with result " + EndGameAdMobManager.removed);

        if(activeRemoveAdsButton != null)
            activeRemoveAdsButton.gameObject.SetActive(!EndGameAdMobManager.removed);
        print("removing ads button status is updated");

        // Writes the result back so the next launch's local check in Start matches the store.
        PlayerPrefs.SetInt("removed_ads", EndGameAdMobManager.removed ? 1 : 0);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        bool validPurchase = true;
        // Validate throws IAPSecurityException when the receipt fails against the Google Play and
        // Apple tangle data and bundleID.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), bundleID);
        try
        {
            IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException) {
            Debug.Log("Invalid receipt, not unlocking content");
            // An invalid receipt unlocks nothing and only shows a message.
            activeMessageDialog.Show("Purchase validation failed!", null, null);
            validPurchase = false;
        }

        if (validPurchase)
        {
            // IDs are compared ordinally; only remove_ads changes state, while consumable,
            // subscription and unknown IDs are just logged.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                // Set to 1 first, but CheckRemovedAds then rewrites it from the controller's
                // receipt.
                PlayerPrefs.SetInt("removed_ads", 1);
                activeMessageDialog.Show("Ads are removed!", null, null);
                CheckRemovedAds();

            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
        }

        // Always Complete, including for invalid or unrecognized purchases, which tells the store
        // that the transaction is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific ID, not the generic product ID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        activeMessageDialog.Show("Purchase failed!", null, null);
    }
}
