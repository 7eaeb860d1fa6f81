/*
 * Wraps Android in-app billing behind static events, allowing one purchase at a time. Init creates
 * the single handler object, initializes billing and requests a support check, and the result of
 * that check sets CanPurchase. PurchaseProduct records the pending product and starts the request.
 * The IAB success, failure and cancel callbacks then raise the matching event and clear the
 * pending slot, as does a new session.
 */
using UnityEngine;
using System;

public class PurchaseManager : StaticScript {
    public static event Action<Purchase> OnProductPurchaseSuccess;
    public static event Action<Purchase> OnProductPurchaseFailed;
    public static event Action OnProductListUpdated;
    
    private static PurchaseManager instance;
    
    /// <summary>
    /// The initializer relies on Purchase converting from a string. An empty id means no purchase
    /// is pending.
    /// </summary>
    private static Purchase currentlyPurchasing = string.Empty;

    /// <summary>
    /// Stays false until the billing-supported callback reports otherwise.
    /// </summary>
    private static bool canMakePayments = false;
    
    public static void Init(string publicKey)
    {
        // Unity's object-to-bool test is false when instance is null or destroyed, so repeated
        // Init calls do nothing while the handler exists.
        if(!instance) {
            instance = new GameObject("PurchaseHandler").AddComponent<PurchaseManager>();
            
            IABAndroid.init(publicKey);
            
            // Billing is initialized with the key before the availability check is requested.
            IABAndroid.startCheckBillingAvailableRequest();
        }
    }
    
    public static bool CanPurchase() {
        return canMakePayments;
    }
    
    void Start() {
        // Create gameobject to receive IAB events.
        new GameObject().AddComponent<IABAndroidManager>().gameObject.AddComponent<StaticScript>();

        // Starts with no pending purchase.
        HandleNewSession();
    }
    
    void OnEnable() {
        SessionHandler.onNewSession += HandleNewSession;
        
        IABAndroidManager.purchaseSucceededEvent += HandleProductPurchaseSuccess;
        IABAndroidManager.billingSupportedEvent += HandleBillingSupportedCheck;
        // Failure and cancellation share one handler, so both raise OnProductPurchaseFailed.
        IABAndroidManager.purchaseFailedEvent += HandlePurchaseCancelled;
        IABAndroidManager.purchaseCancelledEvent += HandlePurchaseCancelled;
    }
    
    void HandleBillingSupportedCheck(bool success) {
        canMakePayments = success;
    }
    
    void OnDisable() {
        SessionHandler.onNewSession -= HandleNewSession;
        
        IABAndroidManager.purchaseSucceededEvent -= HandleProductPurchaseSuccess;
        IABAndroidManager.billingSupportedEvent -= HandleBillingSupportedCheck;
        IABAndroidManager.purchaseFailedEvent -= HandlePurchaseCancelled;
        IABAndroidManager.purchaseCancelledEvent -= HandlePurchaseCancelled;
    }

    /// <summary>
    /// Returns false while another purchase is pending. True only means the request was sent, and
    /// the outcome arrives through the events.
    /// </summary>
    public static bool PurchaseProduct(Purchase type) {
        if(!string.IsNullOrEmpty(currentlyPurchasing.id))
            return false;
        
        currentlyPurchasing = type;
        IABAndroid.purchaseProduct(type.id);

        return true;
    }
    
    void HandlePurchaseCancelled(string error) {
        GeekLog.Log<PurchaseManager>("HandlePurchaseCancelled( " + error + " ) - " + (string)currentlyPurchasing);
        // The event receives the pending product before the slot is cleared.
        RaisePurchaseFailedEvent(currentlyPurchasing);
        currentlyPurchasing = string.Empty;
    }
    
    void HandleProductPurchaseSuccess(string product) {
        GeekLog.Log<PurchaseManager>("HandleProductPurchaseSuccess( " + product + " )");
        // The success path builds the Purchase from the product string reported by billing rather
        // than from currentlyPurchasing.
        FinalisePurchase(new Purchase(product));
    }
    
    void FinalisePurchase(Purchase product) {
        GeekLog.Log<PurchaseManager>("FinalisePurchase( " + product.ToString() + " )");
        RaisePurchaseSuccessEvent(product);
        currentlyPurchasing = string.Empty;
        // This runs after the success handlers, so any PlayerPrefs they changed are written out.
        PlayerPrefs.Save();
    }
    
    void RaisePurchaseSuccessEvent(Purchase iap) {
        if (OnProductPurchaseSuccess != null) {
            OnProductPurchaseSuccess(iap);
        }
    }
    
    void RaisePurchaseFailedEvent(Purchase iap) {
        if (OnProductPurchaseFailed != null) {
            OnProductPurchaseFailed(iap);
        }
    }

    void HandleNewSession() {
        GeekLog.Log<PurchaseManager>("HandleNewSession()");
        // Dropping a pending purchase lets PurchaseProduct accept a new request.
        currentlyPurchasing = string.Empty;
    }
}
