/*
 * Xunit tests pin down specific rules and edge cases across the Evolution, SoccerEvent and VK
 * scenes. They cover equal masses, parts rejoining, bullets, level cycling, life limits, shop
 * prices and stock, rewarded video results, game-over choices, unreadable messages to VKManager,
 * the soccer timer, language fallback, and where bots respawn. Where a test expects logged errors,
 * it sets expectedErrors before the step that logs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Removes all food and waits a frame so that food eaten by chance cannot change the masses
    /// checked next.
    /// </summary>
    void ClearFood()
    {
        Game.managers.foodGenerator.DestroyAll();
        Frames(1);
    }

    [Fact]
    public void EqualMassesEatNothingWhileOwnPartsAndShotsAlwaysRejoin()
    {
        StartRun();
        ClearFood();
        Player.mass = 200f;
        PlayerControl bot = BotAt(Player.transform.position, 200f);
        Frames(1);
        // At equal masses of 200 neither side eats the other.
        Assert.InRange(Player.mass, 199f, 200f);
        Assert.InRange(bot.mass, 199f, 200f);
        // The bot is moved 20 units away so it takes no part in the rejoin checks.
        bot.transform.position = Player.transform.position + new Vector3(20f, 0f);

        Player.mass = 300f;
        Player.moveDirection = Vector3.right;
        Player.Divide();
        PlayerSubpartController part = GameObject.FindGameObjectWithTag("MyPart").GetComponent<PlayerSubpartController>();
        part.mass = 1000f;
        part.transform.position = Player.transform.position;
        Frames(1);
        Assert.True(part == null);
        // Divide halves 300 to 150, and the rejoined 1000 part brings it to 1150. The range allows
        // for mass lost over the frame.
        Assert.InRange(Player.mass, 1140f, 1150f);

        // A bot's own part, bigger than the bot, rejoins it where the bot is.
        BotAt(Player.transform.position + new Vector3(0f, 4f), 300f).Divide();
        PlayerSubpartController botPart = bot.partOfMe.GetComponent<PlayerSubpartController>();
        botPart.mass = 1000f;
        Frames(1);
        Vector3 place = bot.transform.position;
        botPart.transform.position = place + new Vector3(0.75f, 0f);
        Frames(1);
        Assert.True(botPart == null);
        Assert.InRange(bot.mass, 1140f, 1150f);
        // The part rejoins, and the bot ends within 0.3 of where it was instead of moving to the
        // part.
        Assert.True(Vector3.Distance(place, bot.transform.position) < 0.3f);

        PlayerPrefs.SetInt("Shot", 1);
        Game.shootCount = 1;
        Player.mass = 400f;
        Click("Play.Shot");
        Frames(300);
        Assert.Null(GameObject.FindGameObjectWithTag("SubPart"));
        // After 300 frames no SubPart remains and the player is back above 300, so the 200 shot
        // taken from 400 has rejoined.
        Assert.True(Player.mass > 300f);
    }

    [Fact]
    public void BulletsHalveEveryoneButThePlayer()
    {
        Start("SoccerEvent", prefs: () => PlayerPrefs.SetInt("Shot", 1));
        Frames(2);
        ClearFood();
        Player.mass = 100f;
        Click("Play.Shot");
        GameObject bullet = GameObject.FindGameObjectWithTag("Bullet");
        Assert.NotNull(bullet);
        PlayerControl bot = BotAt(bullet.transform.position + new Vector3(0f, 5f), 80f);
        Frames(1);
        bullet.transform.position = bot.transform.position;
        Frames(1);
        // A bullet halves a bot from 80 to 40 but leaves the 100 player as it was.
        Assert.InRange(bot.mass, 39f, 40f);
        bullet.transform.position = Player.transform.position;
        Frames(1);
        Assert.InRange(Player.mass, 99f, 100f);
    }

    [Fact]
    public void LevelsCycleThroughFiveSlotsAndTheLastStageMovesToTheNextLevel()
    {
        StartRun(() => { PlayerPrefs.SetInt("Level", 7); PlayerPrefs.SetInt("Stage", 2); });
        // Level 7, stage 2 needs 10000 mass and has 8 bots. It wears ambient index 1 and Skin2,
        // which fits five slots where 7 falls on slot 2.
        Assert.Equal(10000f, Player.nextLevelMass);
        Assert.Equal(8, Bots.Length);
        Assert.True(Game.levelAmbient[1].activeSelf);
        Assert.True(GameObject.Find("Let1").transform.Find("Skin2").gameObject.activeSelf);
        Player.mass = 10000f;
        Frames(2);
        // From the last stage the transition reads LEVEL 8, and the game moves to level 8, stage
        // 1.
        Assert.Equal("LEVEL 8", TextOf("LevelTransition/Title"));
        Frames(60);
        Assert.Equal(8, Game.level);
        Assert.Equal(1, Game.stage);
    }

    [Fact]
    public void RestoredLivesStopAtTheMaximumAndFullLivesTakeNoMore()
    {
        Start(prefs: () =>
        {
            PlayerPrefs.SetInt("Lifes", 1);
            PlayerPrefs.SetInt("EvoPoints", 100);
            PlayerPrefs.SetString("LifeTimer", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1000).ToString());
        });
        // One life plus the time since a timer stamped 1000 seconds ago restores lives up to 5 and
        // no further.
        Assert.Equal(5, Game.lifes);
        Click("Menu.Shop");
        Click("Shop.Consumable");
        Buy("1 LIFE");
        Buy("ALL LIVES");
        // At full lives, buying one life or all lives costs nothing.
        Assert.Equal(100, Money.evoPoints);
        Assert.Equal(5, Game.lifes);
        Game.maxLifes = 10;
        Buy("+1 MAX LIFE");
        // Even with the maximum raised to 10, buying an extra max life still leaves evo points at
        // 100.
        Assert.Equal(100, Money.evoPoints);
    }

    [Fact]
    public void CoinItemsGiveTheirUpgradesAndTheShopHidesTheStepsTaken()
    {
        Start(prefs: () => PlayerPrefs.SetInt("Coins", 1000));
        Click("Menu.Shop");
        Buy("BIG START");
        Buy("SPEED BOOST");
        Buy("10 TELEPORTS");
        // The prices are 100, 150 and 70, so 1000 coins leave 680.
        Assert.Equal(1000 - 100 - 150 - 70, Money.coins);
        Assert.Equal(10, Game.teleportCount);
        Assert.Equal(1, GameManager.speedBoost);
        // Once bought, the speed boost row is replaced by the double boost row.
        Assert.DoesNotContain("SPEED BOOST", ShopRows);
        Assert.Contains("DOUBLE BOOST", ShopRows);
        Buy("DOUBLE BOOST");
        // The failed double boost changes neither the boost level nor the coins.
        Assert.Contains("Purchase failed: speedboost", Printed);
        Assert.Equal(1, GameManager.speedBoost);
        Assert.Equal(1000 - 100 - 150 - 70, Money.coins);

        Click("Shop.Back");
        Click("Menu.Start");
        Frames(2);
        // The big start bought earlier is applied to the next run, which starts above 1900 mass.
        Assert.True(Player.mass > 1900f);
    }

    [Fact]
    public void OnlyAFinishedVideoIsRewarded()
    {
        Start();
        // Sets the count of logged errors the test expects, here one, from the failed video.
        expectedErrors = 1;
        ADSManager.instance.ShowRewardedVideo(ADSResult.Add50Coins);
        Assert.Equal(50, Money.coins);
        ADSManager.instance.HandleShowResult(ShowResult.Skipped);
        ADSManager.instance.HandleShowResult(ShowResult.Failed);
        // Skipped and failed results pay nothing more than the 50 coins already given, and the
        // failure is printed.
        Assert.Equal(50, Money.coins);
        Assert.Contains("Video failed to show", Printed);
    }

    [Fact]
    public void GameOverOffersContinueOnlyForAKeptMassAndAnAdLifeWithoutLives()
    {
        StartRun(() =>
        {
            PlayerPrefs.SetInt("Lifes", 2);
            PlayerPrefs.SetString("LifeTimer", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        });
        Player.mass = 10f;
        Game.WriteResults(Player);
        Game.managers.networkManager.KillPlayer();
        // A kept mass of only 10 leaves Continue disabled.
        Assert.False(CanPress("GameOver.Continue"));
        host.Execute("key Escape");
        // Escape does not open the pause menu while game over is shown.
        Assert.False(Shown("PauseMenu"));
        Click("GameOver.Retry");
        Frames(2);

        Game.managers.networkManager.KillPlayer();
        Assert.Equal(0, Game.lifes);
        Assert.False(CanPress("GameOver.Retry"));
        // With no lives left, Retry is disabled until a rewarded video, shown exactly once, gives
        // back one life.
        Click("GameOver.GetLife");
        Assert.Equal(1, Game.lifes);
        Assert.True(CanPress("GameOver.Retry"));
        Assert.Single(Printed.Split('\n'), l => l.StartsWith("Ad shown: rewardedVideo"));
    }

    [Fact]
    public void WebGameOverContinuesForEvoPointsOnlyWithTenAndWithoutLivesOpensTheShop()
    {
        Start("VK", firstPlay: true, webgl: true);
        // VKManager gets a tutorial answer and a 1.1 level before Evolution is loaded on the web
        // build.
        host.Execute("send [VKManager] Receive_TutorialInfo NaN");
        host.Execute("send [VKManager] Receive_LevelInfo 1.1");
        host.Load("Evolution");
        Click("GDPR.Ok");
        Click("Tutorial.Skip");
        Click("Menu.Start");
        Frames(2);
        Game.lifes = 1;
        Money.evoPoints = 9;
        Player.mass = 200f;
        Game.WriteResults(Player);
        Game.managers.networkManager.KillPlayer();
        // Continuing costs 10 evo points, so 9 are not enough. With the last life gone the shop
        // opens on its consumables.
        Assert.False(CanPress("GameOver.ContinueForEvo"));
        Assert.False(CanPress("GameOver.GetLife"));
        Assert.True(Shown("Shop"));
        Assert.True(Shown("ConsumableBackground"));
    }

    [Fact]
    public void VkAnswersThatCantBeReadKeepOrResetTheProfile()
    {
        Start("VK", firstPlay: true, webgl: true);
        expectedErrors = 1;
        host.Execute("send [VKManager] Receive_UserData Ivan Petrov 42");
        host.Execute("send [VKManager] Receive_UserData Ivan");
        // The full user answer sets the name, and the one-word answer that follows does not change
        // it.
        Assert.Equal("Ivan Petrov", VKManager.UserName);
        host.Execute("send [VKManager] Receive_LevelInfo 4.3");
        host.Execute("send [VKManager] Receive_LevelInfo level");
        // After 4.3 is accepted, an unreadable level answer resets both level and stage to 1.
        Assert.Equal(1, VKManager.UserLevel);
        Assert.Equal(1, VKManager.UserStage);
        host.Execute("send [VKManager] Receive_TutorialInfo 1");
        Assert.True(VKManager.isTutorialComplete);
    }

    [Fact]
    public void TimerTextAndStageCompletionAreTakenOnce()
    {
        Start("SoccerEvent", prefs: () => PlayerPrefs.SetInt("SOCCER_STAGE", 4));
        Frames(1);
        Soccer_Timer.instance.StartTimer(125.2f);
        // Time is shown rounded up to whole seconds, so 125.2 becomes 126, which reads 02:06.
        Assert.Equal("02:06", Soccer_Timer.instance.GetTime());
        Player.mass = 1600f;
        Frames(2);
        // Reaching 1600 completes the stage and records the time.
        Assert.Equal("02:06", TextOf("StageComplete/Time"));
        Soccer_Timer.instance.StartTimer(30f);
        Soccer_EventManager.instance.CompleteStage();
        // A second completion with a new timer keeps the first recorded time, and the saved soccer
        // stage stays at 4.
        Assert.Equal("02:06", TextOf("StageComplete/Time"));
        Click("Stage.Menu");
        Assert.Equal(4, PlayerPrefs.GetInt("SOCCER_STAGE"));
    }

    [Fact]
    public void TextsFollowTheDeviceLanguageWithEnglishAsFallback()
    {
        Start("SoccerEvent", firstPlay: true, language: SystemLanguage.Russian);
        Frames(1);
        Assert.Equal("ЭТАП 1", TextOf("PlayScreen/Timer/Stage"));
        Click("Soccer.Close");
        Assert.Equal("ВЫЙТИ ИЗ СОБЫТИЯ?", TextOf("ClosePopup/Title"));
        // A word with no Russian entry comes back as the English key.
        Assert.Equal("1 LIFE", LanguageManager.instance.GetWord("1 LIFE"));

        host.Load("Evolution");
        // The language chosen in one scene stays in effect after loading Evolution. French has no
        // texts, so it shows English.
        Assert.Equal("Конфиденциальность", TextOf("GDPR.Panel/Title"));
        Start(firstPlay: true, language: SystemLanguage.French);
        Assert.Equal("Your privacy", TextOf("GDPR.Panel/Title"));
    }

    [Fact]
    public void TheTutorialsEatingMassCountsOnlyInItsLesson()
    {
        Start(firstPlay: true);
        Frames(2);
        InputControl.instance.playerControl.mass = 650f;
        Frames(3);
        // The 700 mass set once the Eat lesson is running does not skip that lesson.
        InputControl.instance.playerControl.mass = 700f;
        Frames(2);
        Assert.True(Shown("Lesson.Eat(Clone)"));
    }

    [Fact]
    public void NewBotPlacesLieOutsideTheView()
    {
        StartRun();
        Player.transform.position = Vector3.zero;
        Frames(1);
        BotSquare square = GameObject.FindGameObjectWithTag("BotSquare").GetComponent<BotSquare>();
        HashSet<Vector2> places = new HashSet<Vector2>();
        for (int i = 0; i < 40; i++)
        {
            Vector2 place = square.CalculateNewPosition();
            // With the player at the origin, each new place must lie outside the rectangle with
            // |x| ≤ 8.8 and |y| ≤ 4.9.
            Assert.True(Mathf.Abs(place.x) > 8.8f || Mathf.Abs(place.y) > 4.9f, "Inside the view: " + place);
            places.Add(place);
        }
        // All 40 places drawn must differ.
        Assert.Equal(40, places.Count);
    }
}
