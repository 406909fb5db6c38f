using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Wrapper of the in-app store. Products are asked for by their index in the products list or by a
/// shop item's inAppCode. A product with evo points in its slot of evoPoints is consumable and
/// gives them; the others are bought once and kept by the store.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public static PurchaseManager instance = null;
    public static bool isInitialized;

    [Tooltip("Коды покупок магазина. Пустые ячейки не используются.")]
    public string[] products;
    [Tooltip("Очки эволюции за покупку, по тем же индексам (0 - покупка навсегда).")]
    public int[] evoPoints;
    [Tooltip("Индекс покупки из спецпредложения (UI_OfferPanel).")]
    public int offerProduct = 13;

    private static IStoreController storeController;

    private void Awake()
    {
        CreateSingleton();
        InitializePurchasing();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
            storeController = null;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < products.Length; i++)
        {
            if (string.IsNullOrEmpty(products[i]))
            {
                continue;
            }

            builder.AddProduct(products[i], evoPoints[i] > 0 ? ProductType.Consumable : ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyConsumable(int index)
    {
        BuyProduct(products[index]);
    }

    public void BuyNonConsumable(int index)
    {
        BuyProduct(products[index]);
    }

    public void BuyNonConsumable(ShopItemScrOb item)
    {
        BuyProduct(item.inAppCode);
    }

    private void BuyProduct(string productId)
    {
        storeController.InitiatePurchase(productId);
    }

    /// <summary>
    /// The store's price text, or an empty string when the store does not know the product.
    /// </summary>
    public string getLocalizedPrice(string productId)
    {
        if (!isInitialized)
        {
            return string.Empty;
        }

        Product product = storeController.products.WithID(productId);
        if (product == null)
        {
            return string.Empty;
        }

        return product.metadata.localizedPriceString;
    }

    /// <summary>
    /// True when the store holds a receipt for that product.
    /// </summary>
    public static bool CheckBuyState(string productId)
    {
        if (!isInitialized)
        {
            return false;
        }

        Product product = storeController.products.WithID(productId);
        return product != null && product.hasReceipt;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        isInitialized = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productId = e.purchasedProduct.definition.id;
        int index = Array.IndexOf(products, productId);

        if (index >= 0 && evoPoints[index] > 0)
        {
            GameLink.moneyManager.AddEvoPoints(evoPoints[index]);

            // The offer is taken once it is paid.
            if (index == offerProduct)
            {
                InterfaceController.instance.mainMenu.DeactivateOffer();
            }
        }

        GameManager gameManager = GameLink.gameManager;
        switch (productId)
        {
            case "ads": gameManager.BuyRemoveADS(); break;
            case "infshots": gameManager.BuyInfShots(); break;
            case "infteleports": gameManager.BuyInfTeleports(); break;
            case "startbigforever": gameManager.BuyBigSizesForever(); break;
            case "speedboost": gameManager.BuySpeedBoost(2); break;
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + (product != null ? product.definition.id : "unknown product") + ", " + reason);
    }
}
