/*
 * Offer button that starts a purchase through each purchase backend reporting itself initialised,
 * possibly both, and always plays sound 0.
 */
using UnityEngine;

public class UI_OfferPanel : UI_Element
{
   public SoundEvent_OtherSource source;
   public void OnBuyOfferBtnClick()
   {
      if(VKPurchaseHandler.isInitialized)
      {
         VKPurchaseHandler.instance.BuyEvoPoints(100);
      }

      if(PurchaseManager.isInitialized)
      {
         PurchaseManager.instance.BuyConsumable(PurchaseManager.instance.offerProduct);
      }

      source.PlaySound(0);
   }
}
