/*
 * Unity IAP listener: Awake builds a configuration with one non-consumable product and initializes
 * UnityPurchasing with this object, and OnInitialized logs each product id. ProcessPurchase
 * reports every purchase as Complete, while OnPurchaseFailed does nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class DonateManagerMono : MonoBehaviour, IStoreListener
{
    public DonateManagerMono()
    {
    }

    private void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
        builder.AddProduct("gold.25", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        Debug.Log("OnInitialized");
        foreach (Product product in _controller.products.all)
        {
            Debug.Log(product.definition.id);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason _error)
    {
        Debug.Log("OnInitializeFailed");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _event)
    {
        // Returning Complete tells Unity IAP the purchase is finished; no currency is credited
        // here.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _item, PurchaseFailureReason _reason)
    {
    }
}
