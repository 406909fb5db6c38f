/*
 * Drives the soccer and skeleton event scenes as a player would. Each test loads a scene with
 * Start, advances frames, sets the player's mass to reach the current goal, and presses named
 * buttons with Click. It then asserts on what is shown, on texts, PlayerPrefs, coins and
 * Time.timeScale. A button that changes scene is already reflected by GetActiveScene right after
 * Click. host.Load reloads a scene within the same test, so prefs and coins from the earlier part
 * are still there.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The event scenes.</summary>
public class EventTests : GameTest
{
    [Fact]
    public void SoccerStageRunsAgainstTheTimerAndNextSavesTheNextStage()
    {
        // With no SOCCER_STAGE saved, the run starts at stage index 0, shown as "STAGE 1".
        Start("SoccerEvent");
        Assert.Equal(1, GameObject.Find("Music").GetComponent<AudioSource>().playCount);
        Frames(1);
        Assert.Equal("01:00", TextOf("PlayScreen/Timer/Time"));
        Assert.Equal("STAGE 1", TextOf("PlayScreen/Timer/Stage"));
        // After 91 frames in all, the display has moved from 01:00 to 00:59.
        Frames(90);
        Assert.Equal("00:59", TextOf("PlayScreen/Timer/Time"));
        // Escape does not pause this scene: the time scale stays 1.
        host.Execute("key Escape");
        Assert.Equal(1f, Time.timeScale);

        // A mass of 300 meets stage 1's goal; two frames later the complete screen shows that mass
        // and time, and the game is frozen at time scale 0.
        Player.mass = 300f;
        Frames(2);
        Assert.True(Shown("StageComplete"));
        Assert.Equal("STAGE 1 COMPLETE!", TextOf("StageComplete/Title"));
        Assert.Equal("300", TextOf("StageComplete/Mass"));
        Assert.Equal("00:59", TextOf("StageComplete/Time"));
        Assert.Equal(0f, Time.timeScale);

        // Repeat keeps stage index 0, so the goal is reached again before Next.
        Click("Stage.Repeat");
        Assert.Equal(0, Soccer_EventManager.stage);
        Frames(1);
        Player.mass = 300f;
        Frames(2);
        // Next reloads SoccerEvent at stage index 1, saves it, unfreezes time and raises the goal
        // to 500.
        Click("Stage.Next");
        Assert.Equal("SoccerEvent", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Soccer_EventManager.stage);
        Assert.Equal(1, PlayerPrefs.GetInt("SOCCER_STAGE"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(500f, Player.nextLevelMass);

        Frames(1);
        Player.mass = 500f;
        Frames(2);
        // Menu after meeting this stage's goal still saves the following stage index, 2, before
        // leaving.
        Click("Stage.Menu");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("SOCCER_STAGE"));
    }

    [Fact]
    public void TheLastStageCompletesTheEventAndRewardsItOnce()
    {
        // Starting from saved stage index 4, meeting its goal of 1600 and pressing Next shows
        // EventComplete instead of a further stage.
        Start("SoccerEvent", prefs: () => PlayerPrefs.SetInt("SOCCER_STAGE", 4));
        Frames(1);
        Player.mass = 1600f;
        Frames(2);
        Click("Stage.Next");
        Assert.True(Shown("EventComplete"));
        Assert.Equal(3000, Money.coins);
        Click("Event.Menu");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        // Leaving the finished event resets the saved stage to 0 and marks the event complete.
        Assert.Equal(0, PlayerPrefs.GetInt("SOCCER_STAGE"));
        Assert.Equal(1, PlayerPrefs.GetInt("SOCCER_EVENT_COMPLETE"));

        // A second run through the last stage with the event already complete leaves coins at 3000
        // and shows no Reward, so the reward is given once.
        PlayerPrefs.SetInt("SOCCER_STAGE", 4);
        host.Load("SoccerEvent");
        Frames(1);
        Player.mass = 1600f;
        Frames(2);
        Click("Stage.Next");
        Assert.Equal(3000, Money.coins);
        Assert.False(Shown("EventComplete/Reward"));
    }

    [Fact]
    public void SoccerCloseAsksAndTimeRunningOutEndsTheRun()
    {
        Start("SoccerEvent");
        Click("Soccer.Close");
        // While the exit popup is open, Close can't be pressed; No dismisses it.
        Assert.True(Shown("ClosePopup"));
        Assert.Equal("EXIT EVENT?", TextOf("ClosePopup/Title"));
        Assert.False(CanPress("Soccer.Close"));
        Click("Popup.No");
        Assert.True(CanPress("Soccer.Close"));

        Game.managers.botNames.DestroyAll();
        // 3601 frames run the one-minute timer out, which shows the game over screen.
        Frames(60 * 60 + 1);
        Assert.True(Shown("SoccerGameOver"));
        Assert.Equal(5, Game.lifes);
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        int played = music.playCount;
        // Each Repeat hides game over, resets the timer and plays the music again; KillPlayer ends
        // that run so the next Repeat can be pressed. Three rounds add three plays and show
        // exactly one ad.
        for (int i = 0; i < 3; i++)
        {
            Click("GameOver.Repeat");
            Assert.False(Shown("SoccerGameOver"));
            Assert.Equal("01:00", Soccer_Timer.instance.GetTime());
            Game.managers.networkManager.KillPlayer();
        }
        Assert.Equal(played + 3, music.playCount);
        Assert.Single(Printed.Split('\n'), l => l.StartsWith("Ad shown"));

        // Exit leaves for Evolution, and Close then Yes leaves a reloaded event the same way.
        Click("GameOver.Exit");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        host.Load("SoccerEvent");
        Click("Soccer.Close");
        Click("Popup.Yes");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// One frame starts the run, then a mass of 1500 meets the skeleton goal and two frames bring
    /// up the transition.
    /// </summary>
    void ReachTheSkeletonMass()
    {
        Frames(1);
        Player.mass = 1500f;
        Frames(2);
    }

    [Fact]
    public void SkeletonEventCompletesAtItsMassOnce()
    {
        Start("SkeletonEvent");
        // Ok on the intro popup saves SKELETON_POPUP as 1; the popup stays hidden when Again
        // reloads the scene.
        Click("SE.Popup.Ok");
        Assert.Equal(1, PlayerPrefs.GetInt("SKELETON_POPUP"));
        Assert.False(Shown("SEPopup"));

        Frames(1);
        Player.mass = 300f;
        // Dividing at mass 300 creates an object tagged MyPart.
        Click("Play.Divide");
        Assert.NotNull(GameObject.FindGameObjectWithTag("MyPart"));

        Player.mass = 1500f;
        Frames(3);
        Assert.True(Shown("SETransite"));
        Assert.True(LevelTransite_UI.isShown);
        // The transition's "enter" trigger is set exactly once, even after further frames.
        Assert.Equal(1, GameObject.Find("SETransite").GetComponent<Animator>().triggerCount("enter"));

        Click("SE.Transite.Again");
        Assert.Equal("SkeletonEvent", SceneManager.GetActiveScene().name);
        Assert.False(Shown("SEPopup"));
        Assert.False(LevelTransite_UI.isShown);
        ReachTheSkeletonMass();
        // Complete pays 250 coins and 10 evo points and marks the event complete.
        Click("SE.Transite.Complete");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        Assert.Equal(250, Money.coins);
        Assert.Equal(10, Money.evoPoints);
        Assert.Equal(1, PlayerPrefs.GetInt("SKELETON_EVENT_COMPLETE"));
    }

    [Fact]
    public void SkeletonStoreLinkPauseAndGameOverLeadBackToEvolution()
    {
        Start("SkeletonEvent");
        ReachTheSkeletonMass();
        // The store link pays double, 500 coins and 20 evo points, and its market URL is printed
        // to the console.
        Click("SE.Transite.Store");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        Assert.Equal(500, Money.coins);
        Assert.Equal(20, Money.evoPoints);
        Assert.Contains("OpenURL: market://details?id=", Printed);

        host.Load("SkeletonEvent");
        // Pause freezes time; Menu leaves for Evolution and restores time scale 1.
        Click("SE.Pause");
        Assert.Equal(0f, Time.timeScale);
        Click("SE.Pause.Menu");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);

        host.Load("SkeletonEvent");
        Frames(1);
        // Killing the player shows SEGameOver, whose Exit also returns to Evolution.
        Game.managers.networkManager.KillPlayer();
        Assert.True(Shown("SEGameOver"));
        Click("SE.GameOver.Exit");
        Assert.Equal("Evolution", SceneManager.GetActiveScene().name);
    }
}
