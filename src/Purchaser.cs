/*
 * Handles one non-consumable remove-ads product through Unity IAP. Awake hides the buy button
 * early if the saved RemoveAds flag is 1. Start begins store initialization unless an earlier
 * instance has already stored a controller in the static fields. When initialization completes,
 * any existing receipt is validated, and ProcessPurchase validates new purchases. validateProduct
 * is the single place that turns a validated Google Play receipt into the saved flag, the button
 * state and hiding the banner ad.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener {

    [SerializeField]
    private GMAds gmAds;
    [SerializeField]
    private GameObject removeAdsButton;

    /// <summary>
    /// Static so the controller survives scene reloads and later instances skip initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// The store-agnostic ID is used with the controller, while receipts are matched against the
    /// Google Play ID.
    /// </summary>
    private static string kProductIDRemoveAds = "removeads";
    private static string kProductNameGooglePlayRemoveAds = "com.dotdodge.removeads";

    public void Awake() {
        //Check if the 'RemoveAds' key has '1'
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1) {
            removeAdsButton.SetActive(false);
        }
    }

    public void Start() {
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs { { kProductNameGooglePlayRemoveAds, GooglePlay.Name } });
        // Initialization runs asynchronously and reports back through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyRemoveAds() {
        BuyProductID(kProductIDRemoveAds);
    }

    /// <summary>
    /// Does nothing if the store is not ready or the product is unavailable, and exceptions thrown
    /// here are caught and dropped.
    /// </summary>
    private void BuyProductID(string productId) {
        try {
            if (IsInitialized()) {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase) {
                    m_StoreController.InitiatePurchase(product);
                }
            }
        } catch (Exception) {
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // If the product is not found, neither the flag nor the button is changed, so the Awake
        // state remains.
        Product removeAdsProduct = m_StoreController.products.WithID(kProductIDRemoveAds);

        if (removeAdsProduct != null) {
            if (removeAdsProduct.hasReceipt) {
                validateProduct(removeAdsProduct.receipt);
            } else {
                //Add/replace 'RemoveAds' key with '0'
                PlayerPrefs.SetInt("RemoveAds", 0);
                PlayerPrefs.Save();

                removeAdsButton.SetActive(true);
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        validateProduct(args.purchasedProduct.receipt);
        // Complete is returned whatever the validation outcome, so the store does not deliver this
        // purchase again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
    }

    private void validateProduct(string inProductReceipt) {
        // Validation runs locally against the Google Play and Apple key data for this app's bundle
        // identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try {
            // An invalid receipt throws IAPSecurityException, caught below with the saved state
            // left as it was.
            IPurchaseReceipt[] result = validator.Validate(inProductReceipt);
            foreach (IPurchaseReceipt productReceipt in result) {
                if (String.Equals(productReceipt.productID, kProductNameGooglePlayRemoveAds, StringComparison.Ordinal)) {
                    // Receipts that are not GooglePlayReceipt give null here and are skipped.
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;

                    if (google != null) {
                        // Any purchase state other than the three handled leaves everything
                        // unchanged.
                        switch (google.purchaseState) {
                            case GooglePurchaseState.Purchased:
                                //Add/replace 'RemoveAds' key with '1'
                                PlayerPrefs.SetInt("RemoveAds", 1);
                                PlayerPrefs.Save();

                                removeAdsButton.SetActive(false);
                                gmAds.hideBannerAd();
                                break;
                            case GooglePurchaseState.Cancelled:
                            case GooglePurchaseState.Refunded:
                                //Add/replace 'RemoveAds' key with '0'
                                PlayerPrefs.SetInt("RemoveAds", 0);
                                PlayerPrefs.Save();

                                removeAdsButton.SetActive(true);
                                break;
                        }
                    }
                }
            }
        } catch (IAPSecurityException) {
        }
    }
}
