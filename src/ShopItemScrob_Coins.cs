/*
 * Shop item asset that also names which coin set it grants.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemCoins", menuName = "ScrObs/ShopItemCoins")]
public class ShopItemScrob_Coins : ShopItemScrOb
{
    [Header("Coins props:")]
    public CoinsSetType coinsSet;
}
