/*
 * Xunit tests drive the Evolution scene through the GameTest helpers. Each test starts the game
 * with chosen PlayerPrefs, clicks UI objects by name, advances frames, and checks what is shown,
 * the static game state and the saved prefs. The tests cover the first start: consent, the
 * tutorial or its skip, asking for a name, and what a normal run spawns. The consent test calls
 * Start twice on one prefs file, so the choice made in the first session is what the second
 * session reads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first start of the Evolution scene: consent, tutorial, name and the start of a run.</summary>
public class MainGameTests : GameTest
{
    [Fact]
    public void ConsentScreenOpensOnFirstStartAndOkKeepsItClosed()
    {
        // The temp path is deleted right away, so the first Start finds no prefs file, as on a
        // fresh install.
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        Start(firstPlay: true, prefsFile: prefs);
        Assert.True(Shown("GDPR.Panel"));
        Assert.True(GameObject.Find("GDPR").GetComponent<Animator>().GetBool("open"));
        Assert.Equal("Your privacy", TextOf("GDPR.Panel/Title"));

        Click("GDPR.Link");
        Assert.Contains("OpenURL: https://evo.game-backend.example/privacy", Printed);
        Click("GDPR.Ok");
        Frames(1);
        Assert.False(Shown("GDPR.Panel"));
        // Quitting ends the first session before the second Start reads the same prefs file.
        host.Quit();

        // firstPlay is true again, yet the panel stays closed, so accepting consent is remembered
        // apart from the first-play flag.
        Start(firstPlay: true, prefsFile: prefs);
        Frames(1);
        Assert.False(Shown("GDPR.Panel"));
        File.Delete(prefs);
    }
}

/// <summary>
/// Covers the tutorial lessons and their skip, name entry, what a run spawns, and starting with no
/// lives.
/// </summary>
public class TutorialAndMenuTests : GameTest
{
    [Fact]
    public void TutorialLessonsCompleteFromPlayThenTheMenuOpens()
    {
        Start(firstPlay: true);
        Frames(2);
        Assert.True(Shown("Tutorial"));
        Assert.False(Shown("MainMenu"));
        Assert.True(Shown("Lesson.Grow(Clone)"));

        // A mass of 650 finishes the grow lesson, and two frames later the Eat lesson's clone
        // exists.
        InputControl.instance.playerControl.mass = 650f;
        Frames(2);
        GameObject eatLesson = GameObject.Find("Lesson.Eat(Clone)");
        Assert.NotNull(eatLesson);

        // The hunter keeps the mass it appeared with. Eaten by it: the lesson starts again.
        PlayerControl player = InputControl.instance.playerControl;
        Transform hunter = eatLesson.transform.Find("Hunter");
        Assert.True(hunter.GetComponent<PlayerControl>().mass > player.mass);
        // At 2000 mass and 0.8 units away, the hunter is big and close enough to eat the player.
        // The lesson object is then destroyed, and Unity's overloaded == reports it as null.
        hunter.GetComponent<PlayerControl>().mass = 2000f;
        hunter.position = player.transform.position + new Vector3(0.8f, 0f);
        Frames(2);
        Assert.True(eatLesson == null);
        eatLesson = GameObject.Find("Lesson.Eat(Clone)");
        Assert.NotNull(eatLesson);

        // The player is read again after the lesson restarts instead of reusing the earlier
        // reference.
        player = InputControl.instance.playerControl;
        eatLesson.transform.Find("Prey").position = player.transform.position;
        Frames(2);
        GameObject hazard = GameObject.Find("Lesson.Hazard(Clone)");
        Assert.NotNull(hazard);

        // Touching the Let ends the last lesson, which opens the menu and stores FirstPlay as 1.
        hazard.transform.Find("Let").position = InputControl.instance.playerControl.transform.position;
        Frames(2);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("[TUTORIAL]"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
    }

    [Fact]
    public void SkipGivesItsRewardsAndLeavesTheTopBarButtonsOff()
    {
        // Today's date is stored under DAILY_REWARD_DATE so that the exact coin and point counts
        // below come from the skip alone.
        Start(firstPlay: true, prefs: () => PlayerPrefs.SetString("DAILY_REWARD_DATE", System.DateTime.Now.ToString("yyyy-MM-dd")));
        Click("GDPR.Ok");
        Click("Tutorial.Skip");
        Frames(1);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("[TUTORIAL]"));
        // Skipping gives 200 coins, 20 evo points, 5 shots and 5 teleports, and the shot label
        // mirrors the count.
        Assert.Equal(200, Money.coins);
        Assert.Equal(20, Money.evoPoints);
        Assert.Equal(5, Game.shootCount);
        Assert.Equal(5, Game.teleportCount);
        Assert.Equal("5", Game.managers.iController.shootCountText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
        // After a skip the top-bar plus buttons stay off. After a normal start they can be
        // pressed, as the spawn test shows.
        Assert.False(UI_TopBar.instance.heartPlusBtn.interactable);
        Assert.False(UI_TopBar.instance.moneyPlusBtn.interactable);
    }

    [Fact]
    public void NameIsAskedOnFirstStartBlankNamesAreIgnoredAndSettingsRename()
    {
        Start(prefs: () => PlayerPrefs.DeleteKey("Name"));
        Click("Menu.Start");
        Assert.True(Shown("NameScreen"));
        // The field gets only spaces. Ok then falls back to PLAYER as the local name.
        host.Execute("type NameField    ");
        Click("Name.Ok");
        Assert.Equal("PLAYER", Game.localName);

        Click("Play.Pause");
        Click("Pause.Exit");
        Click("Menu.Start");
        // The field is typed into again after Menu.Start because the blank entry left no saved
        // Name.
        host.Execute("type NameField Ivan");
        Click("Name.Ok");
        Assert.Equal("Ivan", PlayerPrefs.GetString("Name"));
        Assert.True(Shown("PlayScreen"));

        Click("Play.Pause");
        Click("Pause.Exit");
        Click("Menu.Settings");
        // A rename started from Settings returns to the main menu and updates both the label and
        // the saved Name.
        Click("Settings.Rename");
        host.Execute("type NameField Olga");
        Click("Name.Ok");
        Assert.True(Shown("MainMenu"));
        Assert.Equal("Olga", TextOf("MainMenu/PlayerName"));
        Assert.Equal("Olga", PlayerPrefs.GetString("Name"));
    }

    [Fact]
    public void StartSpawnsThePlayerBotsFoodAndPickups()
    {
        Start(prefs: () => PlayerPrefs.SetFloat("Mass", 120f));
        Click("Menu.Start");
        Frames(1);
        // The range allows for float loss when the 120 stored under Mass becomes the starting
        // mass.
        Assert.InRange(Player.mass, 119.9f, 120f);
        Frames(1);
        // One frame after the player appears, the run has 5 bots with distinct names from
        // botNames, 60 food children, 10 coins and 3 Evo pickups.
        Assert.Equal(5, Bots.Length);
        string[] names = Bots.Select(b => b.GetComponent<PlayerControl>().colorOptions.name.text).ToArray();
        Assert.All(names, n => Assert.Contains(n, Game.managers.botNames.names.Select(x => x.name)));
        Assert.Equal(names.Length, names.Distinct().Count());
        Assert.Equal(60, GameObject.Find("Food").transform.childCount);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Coin").Length);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Evo").Length);
        Assert.True(CanPress("TopBar.LifesPlus"));
        Assert.True(CanPress("TopBar.MoneyPlus"));

        // A bought big start is used up by the run that starts big.
        Start(prefs: () => PlayerPrefs.SetInt("StartBig", 1));
        Click("Menu.Start");
        Frames(1);
        Assert.True(Player.mass > 1900f);
        BeEaten();
        Click("GameOver.Retry");
        Frames(1);
        // Retrying puts the mass back in the ordinary 9.9 to 20 range, and StartBig is cleared to
        // 0.
        Assert.InRange(Player.mass, 9.9f, 20f);
        Assert.Equal(0, PlayerPrefs.GetInt("StartBig"));
    }

    [Fact]
    public void WithoutLivesStartOpensTheNoLivesPopup()
    {
        Start(prefs: () =>
        {
            PlayerPrefs.SetInt("Lifes", 0);
            // The life timer is stamped now, so with 0 lives none has come back yet. Start then
            // opens the popup and creates no player.
            PlayerPrefs.SetString("LifeTimer", (System.DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString());
        });
        Click("Menu.Start");
        Assert.True(Shown("NoLifesPopup"));
        Assert.Null(Game.player);
    }
}
