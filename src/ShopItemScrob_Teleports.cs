using UnityEngine;

/// <summary>
/// A teleportSet of Infinity routes to a store purchase; other values are bought with coins.
/// </summary>
[CreateAssetMenu(fileName = "ShopItemTeleports", menuName = "ScrObs/ShopItemTeleports")]
public class ShopItemScrob_Teleports : ShopItemScrOb
{
   [Header("Teleport props:")]
   public TeleportsSetType teleportSet;
}
