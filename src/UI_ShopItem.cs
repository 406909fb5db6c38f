/*
 * One row of the shop list. Setup copies an item asset's icons and translated texts into the row,
 * and the buy button routes the purchase by the item's set type. Store purchases through
 * PurchaseManager happen only when it is initialised. Coin and evo-point purchases go through
 * OfflinePurchaseManager, lives may instead be bought by watching an ad, and evo-point packs go to
 * ShopInterfaceController. Setup must run before the buy button is pressed, since every handler
 * reads the stored item.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopItem : MonoBehaviour
{
    #region FIELDS

    public Image mainIcon;
    public Image currencyIcon;

    [Space(6f)]
    public Text title;
    public Text description;
    public Text price;

    private ShopItemScrOb shopItem;
    private SoundEvent_OtherSource soundEvent;


    #endregion

    private void Awake()
    {
        // Takes the sound source from InterfaceController's GameObject, so that controller must
        // exist before this row is created.
        soundEvent = InterfaceController.instance.GetComponent<SoundEvent_OtherSource>();
    }

    public void Setup(ShopItemScrOb _shopItem)
    {
        shopItem = _shopItem;
        mainIcon.sprite = shopItem.mainIcon;
        currencyIcon.sprite = shopItem.currencyIcon;
        title.text = LanguageManager.instance.GetWord(shopItem.title);
        description.text = LanguageManager.instance.GetWord(shopItem.description);

        // Real-money and ad items hide the currency icon, because their price text is a localized
        // store string or a watch label.
        if(shopItem.purchaseType == PurchaseType.ForRealMoney || shopItem.purchaseType == PurchaseType.ForWatchAD)
        {
            currencyIcon.gameObject.SetActive(false);
        }

        // Ad items show the translated "WATCH" word instead of a price and skip GetPrice.
        if (shopItem.purchaseType == PurchaseType.ForWatchAD)
        {
            price.text = LanguageManager.instance.GetWord("WATCH");
            return;
        }

        price.text = shopItem.GetPrice();
    }

    public void OnBuyBtnClick()
    {
        // Set types without a case do nothing.
        switch (shopItem.setType)
        {
            case ShopSetType.Shots:
                OnShotsBuyed();
                break;

            case ShopSetType.Teleports:
                OnTeleportsBuyed();
                break;

            case ShopSetType.Size:
                OnSizeBuyed();
                break;

            case ShopSetType.Speed:
                OnSpeedBuyed();
                break;

            case ShopSetType.Lifes:
                OnLifesBuyed();
                break;

            case ShopSetType.Coins:
                OnCoinsBuyed();
                break;

            case ShopSetType.EvoPoints:
                OnEvoPointsBuyed();
                break;

            case ShopSetType.RemoveAds:
                OnRemoveAdsBuyed();
                break;
        }

    }

    #region BUY_METHODS

    private void OnShotsBuyed()
    {
        // A Shots item must be a ShopItemScrob_Shots asset, because the set is read through this
        // cast.
        ShotSetType shotSetType = (shopItem as ShopItemScrob_Shots).shotSet;

        // Infinity shots are a store purchase and do nothing if the store is not initialised;
        // every other shot set is bought with coins.
        if (shotSetType == ShotSetType.Infinity)
        {
            if (PurchaseManager.isInitialized)
            {
                PurchaseManager.instance.BuyNonConsumable(shopItem);
            }
            return;
        }

        OfflinePurchaseManager.instance.BuyByCoins(shopItem);
    }

    private void OnTeleportsBuyed()
    {
        TeleportsSetType setType = (shopItem as ShopItemScrob_Teleports).teleportSet;

        if (setType == TeleportsSetType.Infinity)
        {
            if (PurchaseManager.isInitialized)
            {
                PurchaseManager.instance.BuyNonConsumable(shopItem);
            }
            return;
        }

        OfflinePurchaseManager.instance.BuyByCoins(shopItem);
    }

    private void OnSizeBuyed()
    {
        // Size and speed go by payment type rather than by set: real money uses the store, and
        // anything else uses coins.
        if (shopItem.purchaseType == PurchaseType.ForRealMoney)
        {
            if (PurchaseManager.isInitialized)
            {
                PurchaseManager.instance.BuyNonConsumable(shopItem);
            }
            return;
        }

        OfflinePurchaseManager.instance.BuyByCoins(shopItem);
    }

    private void OnSpeedBuyed()
    {
        if (shopItem.purchaseType == PurchaseType.ForRealMoney)
        {
            if (PurchaseManager.isInitialized)
            {
                PurchaseManager.instance.BuyNonConsumable(shopItem);
            }
            return;
        }

        OfflinePurchaseManager.instance.BuyByCoins(shopItem);
    }

    private void OnLifesBuyed()
    {
        // Ad lives only request the video, with the same "addlife" tag as the game-over screen;
        // other lives cost evo points.
        if (shopItem.purchaseType == PurchaseType.ForWatchAD)
        {
            ADSManager.instance.ShowUnskippedVideo("addlife");
            return;
        }

        OfflinePurchaseManager.instance.BuyByEvoPoints(shopItem);
    }

    private void OnCoinsBuyed()
    {
        OfflinePurchaseManager.instance.BuyByEvoPoints(shopItem);
    }

    private void OnEvoPointsBuyed()
    {
        EvoPointsSetType evoSet = (shopItem as ShopItemScrob_EvoPoints).evoPointsSet;

        // Each pack size has its own ShopInterfaceController handler; an unlisted set does
        // nothing.
        switch (evoSet)
        {
            case EvoPointsSetType._15_evoPoints:
                ShopInterfaceController.instance.On15EvoBtnClick();
                break;

            case EvoPointsSetType._30_evoPoints:
                ShopInterfaceController.instance.On30EvoBtnClick();
                break;

            case EvoPointsSetType._60_evoPoints:
                ShopInterfaceController.instance.On60EvoBtnClick();
                break;

            case EvoPointsSetType._120_evoPoints:
                ShopInterfaceController.instance.On120EvoBtnClick();
                break;

            case EvoPointsSetType._240_evoPoints:
                ShopInterfaceController.instance.On240EvoBtnClick();
                break;
        }
    }

    private void OnRemoveAdsBuyed()
    {
        // Ad removal has only a store path, so nothing happens when the store is not initialised.
        if (PurchaseManager.isInitialized)
        {
            PurchaseManager.instance.BuyNonConsumable(shopItem);
        }
    }

    #endregion

    private void ClickSound()
    {
        if(soundEvent != null)
        {
            soundEvent.PlaySound(0);
        }
    }
}
