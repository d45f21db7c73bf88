/*
 * Registers every Gems.All id as a consumable product and starts Unity Purchasing with itself as
 * listener. The store controller arrives only in OnInitialized, so product lookups and purchases
 * need initialization first. Each processed purchase adds that gem's diamonds to the
 * DiamondManager on the same object.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up the store with the six gem products and adds the diamonds of each completed purchase.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    /// <summary>
    /// Stays null until OnInitialized runs.
    /// </summary>
    IStoreController controller;

    void Awake()
    {
        Instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in Gems.All)
            builder.AddProduct(id, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public Product GetProductWithId(string id)
    {
        return controller.products.WithID(id);
    }

    public void OnPurchaseClicked(string id)
    {
        controller.InitiatePurchase(id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // For example, "red_gem" adds 25 diamonds before the purchase is reported as Complete.
        GetComponent<DiamondManager>().Diamond += Gems.Diamonds(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
    }
}
