/*
 * Holds the item assets for the shop's three tabs: skills, consumables and bank.
 */
using UnityEngine;

public class ShopBase : MonoBehaviour
{
   public ShopItemScrOb[] skills;
   public ShopItemScrOb[] consumables;
   public ShopItemScrOb[] bankItems;
}
