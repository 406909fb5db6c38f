/*
 * Shop item asset that also names which size set it offers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemSizes", menuName = "ScrObs/ShopItemSizes")]
public class ShopItemScrob_Sizes : ShopItemScrOb
{
   [Header("Sizes props:")]
   public SizesSetType sizesSet;
}
