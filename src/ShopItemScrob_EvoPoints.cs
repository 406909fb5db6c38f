/*
 * Shop item asset naming an evo-points set; UI_ShopItem switches on it when bought.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemEvoPoints", menuName = "ScrObs/ShopItemEvoPoints")]
public class ShopItemScrob_EvoPoints : ShopItemScrOb
{
    [Header("Coins props:")]
    public EvoPointsSetType evoPointsSet;
}
