/*
 * Drives the shop screen. One instance is kept in a static field, and each purchase button
 * forwards a fixed amount or product index to whichever purchase services report initialized, then
 * plays a click sound. On WebGL the ad-reward item is hidden and the layout shifted.
 * ActivateReactor lets other code trigger a Reactor by index.
 */
using UnityEngine;

public class ShopInterfaceController : MonoBehaviour {
    /// <summary>
    /// Set in Awake by the first instance and cleared in OnDestroy.
    /// </summary>
    public static ShopInterfaceController instance = null;

    public SoundEvent_OtherSource source;
    public Reactor[] reactor;
    public GameObject getLifeAdsItem;

    [Space(10)]
    public RectTransform mask;
    public RectTransform[] itemsToOffset;
    public float offset;

    void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroys only this component, leaving the duplicate's GameObject alive; its
            // OnDestroy then leaves instance alone because it isn't the stored one.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ActivateReactor(int index)
    {
        // index must lie within reactor; DoReact always receives false.
        reactor[index].DoReact(false);
    }

    void Start()
    {
        if (GameManager.isWebGL)
        {
            SetupShopWindow();
            Offset();
        }
    }

    void SetupShopWindow()
    {
        getLifeAdsItem.SetActive(false);
        Vector3 resolution = mask.sizeDelta;
        // Shrinks the mask's height by offset, so 600 with an offset of 100 becomes 500; Offset
        // then lifts each listed item by the same amount.
        resolution.y -= offset;
        mask.sizeDelta = resolution;
    }

    void Offset()
    {
        foreach (var item in itemsToOffset)
        {
            Vector3 itemPosition = item.localPosition;
            itemPosition.y += offset;
            item.localPosition = itemPosition;
        }
    }

    public void On15EvoBtnClick()
    {
        // The two services are checked separately, so when both report initialized one click
        // starts a purchase in each.
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(15);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(8);
        }
        source.PlaySound(0);
    }

    public void On100EvoBtnClick()
    {
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(100);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(13);
        }
        source.PlaySound(0);
    }

    public void On30EvoBtnClick()
    {
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(30);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(9);
        }
        source.PlaySound(0);
    }

    public void On60EvoBtnClick()
    {
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(60);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(10);
        }
        source.PlaySound(0);
    }

    public void On120EvoBtnClick()
    {
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(120);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(11);
        }
        source.PlaySound(0);
    }

    public void On240EvoBtnClick()
    {
        if (VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.BuyEvoPoints(240);
        }
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyConsumable(12);
        }
        source.PlaySound(0);
    }

    public void OnRemoveAdBtnClick()
    {
        // Only PurchaseManager handles ad removal; the click sound plays even when it isn't
        // initialized.
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyNonConsumable(0);
        }
        source.PlaySound(0);
    }
}
