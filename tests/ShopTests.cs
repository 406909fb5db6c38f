/*
 * Exercises the shop, the top bar's plus buttons, rewarded videos, the ad countdown after a
 * continue, saved money and the main menu's buttons by driving the game host through clicks,
 * console commands and frames. Each test begins with Start or StartRun, which can seed PlayerPrefs
 * first, and then checks shop rows, static game state and printed output. Store purchases fail
 * until StoreStandIn.paymentsApproved is set to true, so some tests try the same purchase before
 * and after setting it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Shop, top bar, ads, money and the main menu.</summary>
public class ShopTests : GameTest
{
    [Fact]
    public void ShopSellsForCoinsAndEvoPointsOnlyWhenThePlayerHasThem()
    {
        Start(prefs: () => { PlayerPrefs.SetInt("Coins", 50); PlayerPrefs.SetInt("EvoPoints", 10); });
        Click("Menu.Shop");
        // The shop lists 11 rows, and DOUBLE BOOST is not among them.
        Assert.Equal(11, ShopRows.Length);
        Assert.DoesNotContain("DOUBLE BOOST", ShopRows);
        // 5 SHOTS costs 40 coins: 50 becomes 10 and grants 5 shots, and the second try leaves both
        // values unchanged because 10 is below 40.
        Buy("5 SHOTS");
        Assert.Equal(5, Game.shootCount);
        Assert.Equal(10, Money.coins);
        Buy("5 SHOTS");
        Assert.Equal(5, Game.shootCount);
        Assert.Equal(10, Money.coins);

        Click("Shop.Consumable");
        Buy("600 COINS");
        // The coin pack adds to the balance: 10 + 600 = 610, while the EvoPoints pref of 10 does
        // not show up in Money.evoPoints.
        Assert.Equal(610, Money.coins);
        Assert.Equal(0, Money.evoPoints);
        Buy("1 LIFE FOR AN AD");
        Assert.Contains("Ad shown: rewardedVideo", Printed);

        Click("Shop.Bank");
        Buy("15 EVO POINTS");
        // With payments not approved, the bank purchase is reported as failed and grants nothing.
        Assert.Contains("Purchase failed: evo15", Printed);
        Assert.Equal(0, Money.evoPoints);

        // These GameManager messages, sent through the console, must have no effect: evo points,
        // ads, infinite shots and speed boost all stay at their defaults.
        foreach (string send in new[] { "BuySpeedBoost 2", "BuyRemoveADS", "BuyInfShots", "AddEvoPoints 500" }) host.Execute("send GameManager " + send);
        Assert.Equal(0, Money.evoPoints);
        Assert.True(GameManager.adsEnable && !GameManager.infShots && GameManager.speedBoost == 0);
        // An unknown language passed to Main makes it return 1.
        Assert.Equal(1, GameHost.Program.Main(new[] { "--lang", "Klingon" }));
    }

    [Fact]
    public void ItemsBoughtThroughTheStoreAreHiddenFromTheShop()
    {
        Start();
        // From here on, store purchases succeed.
        StoreStandIn.paymentsApproved = true;
        Click("Menu.Shop");
        Buy("INFINITE SHOTS");
        Assert.True(GameManager.infShots);
        // Once infinite shots are owned, the 5 SHOTS row is hidden while other consumables such as
        // 5 TELEPORTS stay listed.
        Assert.DoesNotContain("5 SHOTS", ShopRows);
        Assert.Contains("5 TELEPORTS", ShopRows);
        // Buying from the shop does not start play.
        Assert.Null(GameObject.Find("PlayScreen"));
    }

    [Fact]
    public void TopBarPlusButtonsOpenAndCloseTheShopOnlyDuringPlay()
    {
        StartRun();
        Click("TopBar.LifesPlus");
        Assert.True(Shown("Shop"));
        Assert.True(Shown("ConsumableBackground"));
        // Opening the shop during a run freezes time, and closing it with the same button sets
        // timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);
        Click("TopBar.LifesPlus");
        Assert.False(Shown("Shop"));
        Assert.Equal(1f, Time.timeScale);
        Click("TopBar.MoneyPlus");
        Assert.True(Shown("BankBackground"));
        Click("TopBar.MoneyPlus");

        Click("Play.Pause");
        Click("TopBar.LifesPlus");
        // While the pause menu is open, the plus buttons do nothing.
        Assert.False(Shown("Shop"));
        Click("Pause.Exit");
        Click("Menu.Shop");
        Click("TopBar.MoneyPlus");
        Assert.True(Shown("Shop"));
        // Opened from the main menu, the shop does not mark the game as paused.
        Assert.False(Game.paused);

        // Left from the skeleton event's transition screen through its pause menu.
        host.Load("SkeletonEvent");
        // Two frames at a mass of 1500 bring the event to the screen that the test leaves through.
        Player.mass = 1500f;
        Frames(2);
        Click("SE.Pause");
        Click("SE.Pause.Menu");
        Click("Menu.Start");
        Click("TopBar.LifesPlus");
        Assert.True(Shown("Shop"));
    }

    [Fact]
    public void FinishedVideosGiveTheirRewardsUntilAdsAreRemoved()
    {
        Start(prefs: () =>
        {
            // With no lives and a life timer set to now, no life has come back by the time the
            // NoLifes popup is checked.
            PlayerPrefs.SetInt("Lifes", 0);
            PlayerPrefs.SetString("LifeTimer", System.DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        });
        Click("Menu.Chest");
        // The chest gives 50 coins and shows the reward label.
        Assert.Equal(50, Money.coins);
        Assert.True(Shown("RewardLable"));
        host.Execute("state");
        // The state command prints the current screen line with the player's name and the reward
        // text.
        Assert.Contains("screen MainMenu: Ivan | REWARD!", Printed);

        StoreStandIn.paymentsApproved = true;
        Click("Menu.Shop");
        Click("Shop.Bank");
        Buy("REMOVE ADS");
        Assert.False(GameManager.adsEnable);
        Click("Shop.Back");
        Click("Menu.Chest");
        // After REMOVE ADS, the chest no longer adds coins, so the balance stays at 50.
        Assert.Equal(50, Money.coins);

        Click("Menu.Start");
        // Watching the ad from the no-lives popup still grants one life and closes the popup.
        Click("NoLifes.WatchAd");
        Assert.Equal(1, Game.lifes);
        Assert.False(Shown("NoLifesPopup"));
    }

    [Fact]
    public void TheAdCountdownAfterContinueStartsTheRunAgainWithTheKeptMass()
    {
        StartRun();
        BeEaten();
        Click("GameOver.Continue");
        // The countdown label starts at 3 and reads 0 after 181 frames.
        Assert.Equal("ADS (3)", TextOf("AdsTimer/Label"));
        GameObject player = Game.player;
        Frames(181);
        Assert.Equal("ADS (0)", TextOf("AdsTimer/Label"));
        // The restarted run replaces the old player object, yet the mass stays at about 100.
        Assert.True(player == null);
        Assert.InRange(Player.mass, 99f, 101f);
        Click("Play.Pause");
        Click("Pause.Exit");
        Click("Menu.Start");
        // A new run from the menu does not show the countdown.
        Assert.False(Shown("AdsTimer"));
    }

    [Fact]
    public void MoneyIsShownSavedAndLoadedAgain()
    {
        string prefs = Path.GetTempFileName();
        // GetTempFileName creates the file, so it is deleted to let the first start begin with no
        // saved prefs.
        File.Delete(prefs);
        Start(prefsFile: prefs, prefs: () => PlayerPrefs.SetInt("Coins", 50));
        Assert.Equal("50", Money.coinsLables[0].text);
        Click("Menu.Shop");
        Buy("5 SHOTS");
        Assert.Equal("10", Money.coinsLables[0].text);
        host.Quit();
        // A second start on the same prefs file loads the 10 coins saved before Quit.
        Start(prefsFile: prefs);
        Assert.Equal(10, Money.coins);
        File.Delete(prefs);
    }

    [Fact]
    public void MainMenuOfferDailyRewardAndEventButtons()
    {
        // With no daily reward date stored, the menu grants the 50-coin daily reward, and coming
        // back from Settings does not grant it again.
        Start(prefs: () => PlayerPrefs.DeleteKey("DAILY_REWARD_DATE"));
        Assert.Equal(50, Money.coins);
        Assert.True(Shown("RewardLable"));
        Click("Menu.Settings");
        Click("Settings.Back");
        Assert.Equal(50, Money.coins);

        Assert.False(Shown("Menu.Soccer"));
        Click("Menu.SkeletonEvent");
        Assert.Contains("OpenURL: https://evo.game-backend.example/skeleton-event", Printed);

        Click("Menu.Offer");
        Click("Offer.Buy");
        // An unapproved purchase leaves the offer button on the menu.
        Assert.True(Shown("Menu.Offer"));
        StoreStandIn.paymentsApproved = true;
        Click("Offer.Buy");
        Assert.Equal(100, Money.evoPoints);
        Assert.False(Shown("Menu.Offer"));
        // An approved offer gives 100 evo points, hides the button and records OFFER100 as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("OFFER100"));
    }
}
