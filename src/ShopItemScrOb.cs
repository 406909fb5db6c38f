/*
 * Asset describing one shop entry: its display data, the shop set it belongs to and how it is paid
 * for. GetPrice returns the store's localized price for real-money items and the plain integer
 * price otherwise.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "ShopItem", menuName = "ScrObs/ShopItem")]
public class ShopItemScrOb : ScriptableObject
{
   public ShopSetType setType;
   public PurchaseType purchaseType;

   [Space(6f)]
   public Sprite mainIcon;
   public Sprite currencyIcon;

   [Space(6f)]
   public string title;
   public string description;
   public int price;

   [Space(6f)]
   public string inAppCode;

   public string GetPrice()
   {
      if(purchaseType == PurchaseType.ForRealMoney)
      {
         return PurchaseManager.instance.getLocalizedPrice(inAppCode);
      }

      return price.ToString();
   }
}
