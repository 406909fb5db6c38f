/*
 * Shop item asset naming a shot set; the Infinity set is bought through the store.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItemShots", menuName = "ScrObs/ShopItemShots")]
public class ShopItemScrob_Shots : ShopItemScrOb
{
   [Header("Shot props:")]
   public ShotSetType shotSet;
}
