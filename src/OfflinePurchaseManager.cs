/*
 * Sells shop items for coins or evo points from one static instance. Each buy checks the balance,
 * asks Give to hand out the item, and spends the price only when Give returns true, so a refused
 * item costs nothing. Give picks the reward from the item's set type, then from the set field of
 * the matching ShopItemScrOb subclass.
 */
using UnityEngine;

/// <summary>
/// Buys shop items for coins or evo points. The price is charged only when the player has it and
/// the item was really given.
/// </summary>
public class OfflinePurchaseManager : MonoBehaviour
{
    public static OfflinePurchaseManager instance = null;

    private void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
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

    /// <summary>
    /// A balance equal to the price is enough: with 100 coins an item priced 100 passes the check
    /// and leaves 0.
    /// </summary>
    public void BuyByCoins(ShopItemScrOb item)
    {
        MoneyManager money = GameLink.moneyManager;

        if (money.coins < item.price)
        {
            return;
        }

        if (Give(item))
        {
            money.SpendCoins(item.price);
        }
    }

    /// <summary>
    /// Same flow as BuyByCoins but checked against evoPoints; SpendEvoPoints also reports the spend
    /// to the page on WebGL.
    /// </summary>
    public void BuyByEvoPoints(ShopItemScrOb item)
    {
        MoneyManager money = GameLink.moneyManager;

        if (money.evoPoints < item.price)
        {
            return;
        }

        if (Give(item))
        {
            money.SpendEvoPoints(item.price);
        }
    }

    /// <summary>
    /// Gives the item by its set type and set. False when nothing was given.
    /// </summary>
    private bool Give(ShopItemScrOb item)
    {
        GameManager gameManager = GameLink.gameManager;

        // The item's class must match its setType, because the casts below use as, which yields
        // null for any other class.
        switch (item.setType)
        {
            case ShopSetType.Shots:
                switch ((item as ShopItemScrob_Shots).shotSet)
                {
                    // The pack size in each enum name is the count passed on, here 1, 5 or 10
                    // shots.
                    case ShotSetType.OneShot: gameManager.BuyShot(1); return true;
                    case ShotSetType.FiveShot: gameManager.BuyShot(5); return true;
                    case ShotSetType.TenShot: gameManager.BuyShot(10); return true;
                }
                // A set value not listed falls out of the inner switch to the final return false,
                // so nothing is charged.
                break;

            case ShopSetType.Teleports:
                switch ((item as ShopItemScrob_Teleports).teleportSet)
                {
                    case TeleportsSetType.OneTeleport: gameManager.BuyTeleport(1); return true;
                    case TeleportsSetType.FiveTeleport: gameManager.BuyTeleport(5); return true;
                    case TeleportsSetType.TenTeleport: gameManager.BuyTeleport(10); return true;
                }
                break;

            case ShopSetType.Size:
                switch ((item as ShopItemScrob_Sizes).sizesSet)
                {
                    case SizesSetType.BigOnce: gameManager.BuyStartBig(); return true;
                    case SizesSetType.BigForever: gameManager.BuyBigSizesForever(); return true;
                }
                break;

            case ShopSetType.Speed:
                switch ((item as ShopItemScrob_Speed).speedtSet)
                {
                    case SpeedSetType.Boost: gameManager.BuySpeedBoost(1); return true;
                    case SpeedSetType.DoubleBoost: gameManager.BuySpeedBoost(2); return true;
                }
                break;

            case ShopSetType.Lifes:
                switch ((item as ShopItemScrob_Lifes).lifesSet)
                {
                    // Lives return the call's result instead of true: AddLifes returns false when
                    // the lives are already full, so a full player is not charged.
                    case LifesSetType.OneLife: return gameManager.managers.lifeManager.AddLifes(1);
                    case LifesSetType.AllLifes: return gameManager.BuyLifes();
                    case LifesSetType.OneLifePermanent: return gameManager.BuyLifeForever();
                }
                break;

            case ShopSetType.Coins:
                switch ((item as ShopItemScrob_Coins).coinsSet)
                {
                    // Bought through BuyByCoins, a coin pack's coins are added before its price is
                    // spent.
                    case CoinsSetType._600_coins: GameLink.moneyManager.AddCoins(600); return true;
                    case CoinsSetType._1200_coins: GameLink.moneyManager.AddCoins(1200); return true;
                    case CoinsSetType._3000_coins: GameLink.moneyManager.AddCoins(3000); return true;
                }
                break;
        }

        return false;
    }
}
