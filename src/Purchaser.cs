/*
 * Connects the game to Unity IAP. On Awake it registers each configured product's ID and type,
 * then starts initialization with itself as listener. OnInitialized stores the controller and
 * extensions that Purchase and RestorePurchases depend on. Purchase looks up products by their
 * name field and starts the store purchase. ProcessPurchase maps the reported store ID back to its
 * entry and fires that entry's OnSuccess, while failures fire shared events. Until initialization
 * succeeds, Purchase and RestorePurchases fire fail_action instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// One store product. name is what callers pass to Purchase, and ID is what the store registers
    /// and reports back.
    /// </summary>
    [Serializable]
    public class _products_id    {
        public string name;
        public string ID;
        public ProductType P_type;
        public UnityEvent OnSuccess;
        public UnityEvent OnFail;
    }
    [Header("покупки")]
    public _products_id[] products;
    [Header("стандартные действия")]
    public UnityEvent fail_action;
    /// <summary>
    /// Fired when a purchase fails because the user cancelled it.
    /// </summary>
    public UnityEvent cancel_action;
    /// <summary>
    /// Fired for every other purchase failure reason.
    /// </summary>
    public UnityEvent fail_purchase;
    [Header("восстановление покупок")]
    public UnityEvent restore_action;
    /// <summary>
    /// Fired when the Apple restore callback reports false.
    /// </summary>
    public UnityEvent restore_fail_action;
    /// <summary>
    /// Stays null until OnInitialized, and its null state is the readiness test used throughout.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider;    
    void Awake()
    {
       check_initialization();
    }
    public void check_initialization()
    {
        print("////////////check initialization");
        // Builds the configuration only while no controller exists. After a failed initialization,
        // a later call starts a new attempt.
        if (m_StoreController == null)
        {
            print("////////////start initialization");
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            _products_id[] art_p = products;
            foreach (_products_id p in art_p)
            {
                builder.AddProduct(p.ID, p.P_type);
            }
            UnityPurchasing.Initialize(this, builder);
        }
    }
    public bool PurchaseEnable()
    {
        if(m_StoreController!=null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void Purchase(string name)
    {
        if (m_StoreController != null)
        {
            foreach (_products_id p in products)
            {
                // Every entry whose name matches starts a purchase. If the product is unknown to
                // the store or not available, nothing happens and no event fires.
                if (p.name == name)
                {
                    Product product = m_StoreController.products.WithID(p.ID);
                    if (product != null && product.availableToPurchase)
                        { 
                            m_StoreController.InitiatePurchase(product);
                        }
                }
            }
        }
        else
        {
           fail_action.Invoke();
        }
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        // A user cancellation is reported separately from other failures.
        if (failureReason == PurchaseFailureReason.UserCancelled)
        {
            cancel_action.Invoke();
        }
        else
        {
            fail_purchase.Invoke();
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        print("////////////OnInitialized success");
        // From this point, PurchaseEnable returns true and Purchase and RestorePurchases work.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        get_price();
    }
    public void get_price()
    {
    }
    /// <summary>
    /// Only logs the failure, so the controller stays null and later calls fire fail_action.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("////////////OnInitialized failed");
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        print("////////////trying to purchase");
        foreach (_products_id p in products)
        {
            // Uses an exact ordinal ID match, and only the first matching entry's OnSuccess fires.
            if (String.Equals(e.purchasedProduct.definition.id, p.ID, StringComparison.Ordinal))
            {
                Debug.Log("Purchased " + p.name + " [" + p.ID + "]");
                p.OnSuccess.Invoke();

                break;
            }
        }
        // Returns Complete even when no entry matched, which tells the store the transaction is
        // finished.
        return PurchaseProcessingResult.Complete;
    }
  
    public void RestorePurchases()
    {
        if (m_StoreController != null)
        {
            // Restoring is only supported on iOS and macOS players, through the Apple extension,
            // whose callback reports success as a bool.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                
                if (Application.platform == RuntimePlatform.IPhonePlayer || 
                    Application.platform == RuntimePlatform.OSXPlayer)
                {
                    m_StoreExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(
                        (result) =>
                        {
                            if(result){
                                Debug.Log("RestorePurchases Success");
                                restore_action.Invoke();
                            }
                            else{
                                Debug.Log("RestorePurchases FAIL");
                                restore_fail_action.Invoke();
                            }
                        });
                }
            }
            else
            {
                // Other platforms log the current platform and fire fail_action.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                fail_action.Invoke();
            }
        }
        else
        {
            fail_action.Invoke();
        }
    }
}
