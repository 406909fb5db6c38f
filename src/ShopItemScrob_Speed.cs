using UnityEngine;

/// <summary>
/// Speed item asset. UI_ShopScreen hides the steps already bought by speedtSet.
/// </summary>
[CreateAssetMenu(fileName = "ShopItemSpeed", menuName = "ScrObs/ShopItemSpeed")]
public class ShopItemScrob_Speed : ShopItemScrOb
{
   [Header("Speed props:")]
   public SpeedSetType speedtSet;
}
