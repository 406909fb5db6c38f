/*
 * Shop panel with three tabs, each pairing a background and a content panel with one item list
 * from ShopBase. Skills go to the coins container, consumables to the evo container and bank items
 * to the real-money container. Switching tabs turns every background and content panel off, then
 * turns the chosen pair on with a sound. It then rebuilds that tab's rows from the asset list,
 * skipping items the player no longer needs.
 */
using UnityEngine;

public class UI_ShopScreen : UI_Element
{
    #region FIELDS

    public SoundEvent_OtherSource soundEvent;

    [Space(6f)]
    public GameObject skillsBackground;
    public GameObject consumableBackground;
    public GameObject bankBackground;

    [Space(6f)]
    public GameObject forCoinsContent;
    public Transform forCoinsContainer;

    public GameObject forEvoContent;
    public Transform forEvoContainer;

    public GameObject forRealMoneyContent;
    public Transform forRealContainer;

    [Space(6f)]
    public UI_ShopItem shopItemPref;
    public ShopBase shopBase;

    #endregion

    // Awake runs at the first activation, before a caller such as the top bar picks a tab; Start
    // would run a frame later and switch that tab back to skills.
    private void Awake()
    {
        OnSkillsBtnClick();
    }

   public override void Show()
   {
      base.Show();
      // Each Show resets the shop to the skills tab and rebuilds its rows.
      OnSkillsBtnClick();
   }

    #region ON_BTNS_CLICK

    public void OnSkillsBtnClick()
    {
        TurnOffAllScreens();
        TurnOn(skillsBackground, forCoinsContent);
        Setup(shopBase.skills, forCoinsContainer);
    }

    public void OnConsumableBtnClick()
    {
        TurnOffAllScreens();
        TurnOn(consumableBackground, forEvoContent);
        Setup(shopBase.consumables, forEvoContainer);
    }

    public void OnBankBtnCLick()
    {
        TurnOffAllScreens();
        TurnOn(bankBackground, forRealMoneyContent);
        Setup(shopBase.bankItems, forRealContainer);
    }

    #endregion

    private void TurnOffAllScreens()
    {
        skillsBackground.SetActive(false);
        consumableBackground.SetActive(false);
        bankBackground.SetActive(false);

        forCoinsContent.SetActive(false);
        forEvoContent.SetActive(false);
        forRealMoneyContent.SetActive(false);
    }

    private void TurnOn(GameObject background, GameObject content)
    {
        background.SetActive(true);
        content.SetActive(true);
        // Every tab switch plays this sound, including the automatic switches in Awake and Show.
        soundEvent.PlaySound(0);
    }

    private void Setup(ShopItemScrOb[] items, Transform container)
    {
        // Old rows are destroyed at frame end, so they stay children while the new rows are added
        // this frame.
        foreach(Transform child in container)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < items.Length; i++)
        {
            // Items are skipped when unneeded: shot and teleport sets once they are unlimited, ad
            // removal while adsEnable is false, and size items while alwaysBig is set.
            if (GameManager.infShots && items[i].setType == ShopSetType.Shots)
            {
                continue;
            }

            if (GameManager.infTeleports && items[i].setType == ShopSetType.Teleports)
            {
                continue;
            }

            if(GameManager.adsEnable == false && items[i].setType == ShopSetType.RemoveAds)
            {
                continue;
            }

            if (GameManager.alwaysBig && items[i].setType == ShopSetType.Size)
            {
                continue;
            }

            // Speed is a two-step upgrade: at 0 DoubleBoost is hidden, at 1 Boost is hidden, at 2
            // every speed item is hidden.
            if (items[i].setType == ShopSetType.Speed)
            {
                if(GameManager.speedBoost == 2)
                {
                    continue;
                }

                // The cast requires Speed items to be ShopItemScrob_Speed assets.
                if(GameManager.speedBoost == 0 && (items[i] as ShopItemScrob_Speed).speedtSet == SpeedSetType.DoubleBoost)
                {
                    continue;
                }

                if (GameManager.speedBoost == 1 && (items[i] as ShopItemScrob_Speed).speedtSet == SpeedSetType.Boost)
                {
                    continue;
                }
            }
            
            // Each remaining item gets a new row in the container, in array order, and Setup fills
            // it at once.
            UI_ShopItem shopItem = Instantiate(shopItemPref, container);
            shopItem.Setup(items[i]);
        }
    }
}
