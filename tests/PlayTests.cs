/*
 * Xunit tests play runs in the Evolution scene. They move by setting a held input axis, change
 * masses and positions directly, and read the results a number of frames later. Areas covered are
 * eating and growth, the arena wall, bots, skills, hazards, stage changes, game over, life
 * regeneration, pause, and what is saved on pause or quit. StartRun, BotAt and BeEaten come from
 * GameTest, and the save test shares one prefs file across three Start calls.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a run in the Evolution scene.</summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Moves the first existing child of Food instead of creating food, so the piece the player
    /// eats is one the scene already owns.
    /// </summary>
    static Transform FoodAt(Vector3 position)
    {
        Transform food = GameObject.Find("Food").transform.GetChild(0);
        food.position = position;
        return food;
    }

    [Fact]
    public void MovingEatingFoodAndGrowing()
    {
        StartRun();
        Vector3 start = Player.transform.position;
        // The axis stays held until it is set back to zero, here for 30 frames.
        host.Execute("axis 1 0");
        Frames(30);
        host.Execute("axis 0 0");
        Assert.True(Player.transform.position.x > start.x + 1f);
        // The camera follows on x and stays no more than 0.1 unit behind the player.
        Assert.InRange(Camera.main.transform.position.x, Player.transform.position.x - 0.1f, Player.transform.position.x);

        Player.mass = 200f;
        Transform food = FoodAt(Player.transform.position);
        Frames(1);
        // Eating one food at 200 mass lands in 209 to 210, and the eaten piece is moved more than
        // 5 units away.
        Assert.InRange(Player.mass, 209f, 210f);
        Assert.True(Vector3.Distance(food.position, Player.transform.position) > 5f);
        // Scale is 1 + mass * 0.004 / 10, so 210 mass gives 1.084. The progress bar is mass /
        // 3000, so 210 mass gives 0.07.
        Assert.Equal(1f + Player.mass * 0.004f / 10f, Player.transform.localScale.x, 3);
        Assert.Equal(Player.mass / 3000f, GameObject.Find("ProgressBar").GetComponent<Slider>().value, 3);

        float mass = Player.mass;
        // Ten frames with nothing to eat lower the mass.
        Frames(10);
        Assert.True(Player.mass < mass);

        GameObject coin = GameObject.FindGameObjectsWithTag("Coin")[0];
        coin.transform.position = Player.transform.position;
        Frames(2);
        Assert.Equal(1, Money.coins);
        Assert.True(coin == null);
    }

    [Fact]
    public void ThePlayerStaysInTheArenaAndTheCameraStopsAtTheWall()
    {
        StartRun();
        // The player starts one unit inside the wall at x = 40 and is pushed right for 60 frames.
        // It ends at 40, to three decimals.
        Player.transform.position = new Vector3(39f, 0f, 0f);
        host.Execute("axis 1 0");
        Frames(60);
        Assert.Equal(40f, Player.transform.position.x, 3);
        // With a 16:9 view, the half width is orthographicSize * 16 / 9. At size 5 that is about
        // 8.89, so the camera centre stays at or below about 31.12 and its edge never passes the
        // wall.
        float halfWidth = Camera.main.orthographicSize * 16f / 9f;
        Assert.True(Camera.main.transform.position.x <= 40f - halfWidth + 0.01f);
        host.Execute("axis -1 0");
        Frames(1);
        Assert.True(Player.transform.position.x < 40f);
    }

    [Fact]
    public void ABiggerCreatureEatsASmallerOneAndTheBotRespawns()
    {
        StartRun();
        Player.mass = 300f;
        PlayerControl bot = BotAt(Player.transform.position, 100f);
        Frames(1);
        // A 300 player eats a 100 bot on the same spot and reaches 399 to 400. The bot respawns
        // more than 3 units away.
        Assert.InRange(Player.mass, 399f, 400f);
        Assert.True(Vector3.Distance(bot.transform.position, Player.transform.position) > 3f);

        // Eaten while it has a part: the part, with its mass, becomes the player.
        host.Execute("axis 1 0");
        Frames(2);
        Click("Play.Divide");
        host.Execute("axis 0 0");
        // The part's mass is read before the death, because the new player is expected to carry
        // that mass.
        float partMass = GameObject.FindGameObjectWithTag("MyPart").GetComponent<PlayerSubpartController>().mass;
        GameObject eaten = Game.player;
        BeEaten(Player.mass);
        Frames(1);
        Assert.NotEqual(eaten, Game.player);
        Assert.InRange(Player.mass, partMass - 1f, partMass);
    }

    [Fact]
    public void BotsHuntSmallerRivalsFleeBiggerOnesAndTakeCooldownsFromTheLevel()
    {
        StartRun();
        // Food and all bots but the first are removed, so the new bot's only targets are the
        // player and itself.
        Game.managers.foodGenerator.DestroyAll();
        foreach (GameObject other in Bots.Skip(1)) Object.Destroy(other);
        PlayerControl bot = BotAt(Player.transform.position + new Vector3(3f, 0f), 200f);
        BotController brain = bot.GetComponentInChildren<BotController>();
        // Bots placed on the default level get skill cooldowns of 4 to 8 seconds.
        Assert.Equal(4f, brain.minSkillCooldown);
        Assert.Equal(8f, brain.maxSkillCooldown);
        Player.mass = 100f;
        Player.immortal = false;
        Frames(30);
        // A 200 bot three units from a mortal 100 player switches to hunting within 30 frames.
        Assert.Equal(ActionType.Hunt, brain.actionType);

        // At 2500 the player outweighs the bot. After 60 frames the bot has turned to run and is
        // more than 5 units away.
        Player.mass = 2500f;
        BotAt(Player.transform.position + new Vector3(5f, 0f), bot.mass);
        Frames(60);
        Assert.Equal(ActionType.Run, brain.actionType);
        Assert.True(Vector3.Distance(bot.transform.position, Player.transform.position) > 5f);
    }

    [Fact]
    public void SkillsSpendTheirCountsAndWaitForTheirCooldowns()
    {
        StartRun(() => { PlayerPrefs.SetInt("Shot", 2); PlayerPrefs.SetInt("Teleport", 1); });
        Player.mass = 400f;
        Click("Play.Shot");
        GameObject shot = GameObject.FindGameObjectWithTag("SubPart");
        Assert.NotNull(shot);
        // A shot from 400 mass becomes a SubPart of half that, 200. It takes one from both the
        // in-memory count and the Shot pref, and the label shows the new count.
        Assert.Equal(200f, shot.GetComponent<PlayerControl>().mass);
        Assert.Equal(1, Game.shootCount);
        Assert.Equal(1, PlayerPrefs.GetInt("Shot"));
        Assert.Equal("1", TextOf("Play.Shot/ShotCount"));
        Assert.False(CanPress("Play.Shot"));
        host.Execute("axis 1 0");
        // After 121 frames the shot cooldown has run out and the button can be pressed again.
        Frames(121);
        Assert.True(CanPress("Play.Shot"));

        Player.mass = 50f;
        // Dividing at 50 makes no part. At 300 it splits, leaving the player with 150.
        Click("Play.Divide");
        Assert.Null(GameObject.FindGameObjectWithTag("MyPart"));
        Player.mass = 300f;
        Click("Play.Divide");
        Assert.NotNull(GameObject.FindGameObjectWithTag("MyPart"));
        Assert.Equal(150f, Player.mass);

        Vector3 before = Player.transform.position;
        Click("Play.Teleport");
        Vector3 spot = Player.transform.position;
        Assert.True(Vector3.Distance(before, spot) > 1f);
        Frames(1);
        host.Execute("axis 0 0");
        // The axis is still held right from earlier, yet one frame after the teleport the player
        // is within a unit of its landing spot.
        Assert.True(Vector3.Distance(spot, Player.transform.position) < 1f);
        Assert.True(Player.immortal);
        Assert.Equal(0, Game.teleportCount);
        // After 300 frames the teleport button can be pressed again, even with the count at 0.
        Frames(300);
        Click("Play.Teleport");
        Assert.True(CanPress("Play.Teleport"));
    }

    [Fact]
    public void HazardsPushOnRandomMoveLevelsSplitOnContactAndWearTheLevelSkin()
    {
        StartRun(() => PlayerPrefs.SetInt("Stage", 3));
        // With Stage 3 saved, Let1 is the hazard that is checked.
        Transform let = GameObject.Find("Let1").transform;
        // A touch on a still level, then the next level moves its hazards.
        Player.transform.position = let.position + new Vector3(1.4f, 0f);
        Frames(1);
        Player.transform.position = let.position + new Vector3(15f, 0f);
        Player.mass = 3000f;
        // The player moves away and, at 3000 mass, reaches the level mass. After 190 frames the
        // game is on level 2 and Let1 shows Skin2 instead of Skin1.
        Frames(190);
        Assert.Equal(2, Game.level);
        Assert.True(let.Find("Skin2").gameObject.activeSelf);
        Assert.False(let.Find("Skin1").gameObject.activeSelf);

        Player.mass = 300f;
        Player.transform.position = let.position + new Vector3(1.4f, 0f);
        Frames(1);
        // When touched from the +x side, the hazard's x velocity turns positive. After the retry a
        // touch from the −x side turns it negative.
        Assert.True(let.GetComponent<Rigidbody2D>().velocity.x > 0f);

        // Eaten in its range: the hazard lets the player go and pushes toward the next one.
        BeEaten();
        Click("GameOver.Retry");
        Frames(1);
        Player.transform.position = let.position - new Vector3(1.4f, 0f);
        Frames(1);
        Assert.True(let.GetComponent<Rigidbody2D>().velocity.x < 0f);

        // Standing on the hazard's centre splits the player, so a MyPart appears.
        Player.transform.position = let.position;
        Frames(1);
        Assert.NotNull(GameObject.FindGameObjectWithTag("MyPart"));
    }

    [Fact]
    public void ReachingTheLevelMassShowsTheTransitionThenTheNextStage()
    {
        StartRun();
        Player.mass = 3000f;
        Frames(2);
        Assert.True(Shown("LevelTransition"));
        // Reaching 3000 shows STAGE 1.2 for under 60 frames, then stage 2 starts.
        Assert.Equal("STAGE 1.2", TextOf("LevelTransition/Title"));
        Frames(60);
        Assert.False(Shown("LevelTransition"));
        Assert.Equal(2, Game.stage);
        Frames(125);
        // After 125 more frames the stage is saved, the run has 5 bots again and is in play mode,
        // and the first ambient is active.
        Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
        Assert.Equal(5, Bots.Length);
        Assert.True(Game.PlayMode);
        Assert.True(Game.levelAmbient[0].activeSelf);
    }

    [Fact]
    public void BeingEatenOpensGameOverTakesALifeAndRetryStartsAgain()
    {
        StartRun();
        // Second managers remove themselves and leave the scene's own in place.
        GameManager game = Game;
        Object.Instantiate(GameObject.Find("Interface"));
        Object.Instantiate(GameObject.Find("Ads"));
        new GameObject("GameManager").AddComponent<GameManager>();
        // Flush processes the new objects. The GameManager read afterwards is still the original
        // one.
        Engine.Flush();
        Assert.Same(game, Game);
        BeEaten();
        Assert.True(Shown("GameOver"));
        // Dying takes a life, 5 to 4, stops time, and keeps GetLife disabled while lives remain.
        Assert.Equal(4, Game.lifes);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(CanPress("GameOver.Retry"));
        Assert.True(CanPress("GameOver.Continue"));
        Assert.False(CanPress("GameOver.GetLife"));

        Click("GameOver.Retry");
        Frames(1);
        Assert.False(Shown("GameOver"));
        Assert.False(Shown("AdsTimer"));
        Assert.Equal(1f, Time.timeScale);
        // Retry restarts time and the run, with a fresh mass of 9.9 to 20 and no ad timer.
        Assert.InRange(Player.mass, 9.9f, 20f);

        // Every third death with lives left shows a video.
        BeEaten();
        Click("GameOver.Retry");
        // The second death prints no ad. The third prints the default video.
        Assert.DoesNotContain("Ad shown", Printed);
        BeEaten();
        Assert.Contains("Ad shown: default", Printed);
    }

    [Fact]
    public void ContinueKeepsTheMassAndMenuReturns()
    {
        StartRun();
        BeEaten();
        Click("GameOver.Continue");
        Frames(1);
        // Continue keeps a mass of 99 to 120, where Retry starts again at 9.9 to 20.
        Assert.InRange(Player.mass, 99f, 120f);

        BeEaten();
        Click("GameOver.Menu");
        Assert.True(Shown("MainMenu"));
        // Going to the menu from game over removes the player and clears the gameOverScreen flag.
        Assert.True(Game.player == null);
        Assert.False(Game.managers.iController.gameOverScreen);
    }

    [Fact]
    public void LivesComeBackOverTimeAndAreRestoredOnTheNextStart()
    {
        // The timer is stamped 75 seconds ago. It is written with InvariantCulture so the stored
        // number does not depend on the machine's culture.
        double saved = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 75;
        Start(prefs: () =>
        {
            PlayerPrefs.SetInt("Lifes", 2);
            PlayerPrefs.SetString("LifeTimer", saved.ToString(System.Globalization.CultureInfo.InvariantCulture));
        });
        // With 2 lives saved, Start already shows 4 of 5 once the elapsed 75 seconds are counted.
        Assert.Equal(4, Game.lifes);
        Assert.Equal("4 / 5", Game.managers.iController.lifesField.text);
        // After 960 more frames the last life is back and saved.
        Frames(16 * 60);
        Assert.Equal(5, Game.lifes);
        Assert.Equal(5, PlayerPrefs.GetInt("Lifes"));
    }

    [Fact]
    public void PauseStopsTimeAndOpensShopAndSettingsThatCloseBack()
    {
        StartRun();
        // A second Interface is added before pausing, and pausing still works with it present.
        Object.Instantiate(GameObject.Find("Interface"));
        Engine.Flush();
        Click("Play.Pause");
        Assert.True(Shown("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        Vector3 bot = Bots[0].transform.position;
        float mass = Player.mass;
        // During 900 frames at time scale 0, lives, mass and bot positions do not change.
        Frames(900);
        Assert.Equal(5, Game.lifes);
        Assert.Equal(mass, Player.mass);
        Assert.Equal(bot, Bots[0].transform.position);
        Click("Pause.Back");
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        Frames(1);
        // One frame after resuming, the bot has moved.
        Assert.NotEqual(bot, Bots[0].transform.position);

        // Escape opens the pause menu and sets the paused flag. A second press closes it.
        host.Execute("key Escape");
        Assert.True(Shown("PauseMenu"));
        Assert.True(Game.paused);
        Assert.Equal(0f, Time.timeScale);
        host.Execute("key Escape");
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);

        Click("Play.Pause");
        Click("Pause.Settings");
        Assert.True(Shown("Settings"));
        Click("Settings.Back");
        Assert.True(Shown("PauseMenu"));
        Click("Pause.Shop");
        Assert.True(Shown("Shop"));
        Click("Shop.Back");
        // Leaving the shop opened from pause resumes play instead of going back to the pause menu.
        Assert.False(Shown("Shop"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LevelStageAndMassAreSavedOnPauseAndQuitAndLoadedOnTheNextStart()
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Start(prefsFile: prefs, prefs: () => { PlayerPrefs.SetInt("Level", 3); PlayerPrefs.SetInt("Stage", 2); });
        Click("Menu.Start");
        Frames(2);
        Player.mass = 200f;
        // The sent pause event alone must save the mass, because the next Start follows with no
        // quit.
        host.Execute("send GameManager OnApplicationPause True");

        // Killed in the background, with no quit.
        Start(prefsFile: prefs);
        Assert.InRange(Game.savedMass, 199f, 200f);
        Click("Menu.Start");
        Frames(2);
        Player.mass = 250f;
        host.Execute("quit");

        // Level and stage come from the first session's prefs, and the mass of 250 comes from the
        // quit.
        Start(prefsFile: prefs);
        Assert.Equal(3, Game.level);
        Assert.Equal(2, Game.stage);
        Assert.InRange(Game.savedMass, 249f, 250f);
        File.Delete(prefs);
    }
}
