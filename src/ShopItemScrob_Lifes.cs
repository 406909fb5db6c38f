/*
 * Shop item asset that also names which lives set it grants.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemLifes", menuName = "ScrObs/ShopItemLifes")]
public class ShopItemScrob_Lifes : ShopItemScrOb
{
   [Header("Lifes props:")]
   public LifesSetType lifesSet;
}
