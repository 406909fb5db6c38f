/*
 * Runs the web build against a local game server and checks how the page's messages to VKManager
 * fill in the profile, level, tutorial state and evo points. The tests also check the server calls
 * that save coins, lives, max lives and level, the page calls made for purchases, spending and
 * wall posts, and the handling of bad input and a server that does not respond. Each test gets its
 * own server on a free port, whose URL is handed over through GAME_SERVER_URL before the host
 * starts.
 */
using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>The VK web build, with the game-server stand-in on loopback.</summary>
public class WebTests : GameTest
{
    readonly GameServer server;

    public WebTests()
    {
        server = new GameServer(FreePort());
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    /// <summary>
    /// The server is stopped before the base cleanup runs.
    /// </summary>
    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    /// <summary>The page answers the VKManager, then the Evolution scene loads.</summary>
    void StartWeb(string user, string level = "1.1", string tutorial = "1")
    {
        Start("VK", firstPlay: true, webgl: true);
        host.Execute("send [VKManager] Receive_UserData " + user);
        host.Execute("send [VKManager] Receive_LevelInfo " + level);
        host.Execute("send [VKManager] Receive_TutorialInfo " + tutorial);
        Frames(2);
        // Storing consent and today's local date as the daily reward date keeps the consent prompt
        // and the daily reward out of the loaded scene.
        PlayerPrefs.SetInt("GDPR_AGREEMENT", 1);
        PlayerPrefs.SetString("DAILY_REWARD_DATE", DateTime.Now.ToString("yyyy-MM-dd"));
        host.Load("Evolution");
    }

    [Fact]
    public void ThePagesAnswersSetTheProfileAndTheNameOnLoad()
    {
        Start("VK", firstPlay: true, webgl: true);
        Assert.Contains("ExternalCall: GetUserData()", Printed);
        host.Execute("send [VKManager] Receive_UserData Konstantin Konstantinopolsky 777");
        // A ten-letter first name is cut to nine letters plus an ellipsis, and the last word
        // becomes the user id.
        Assert.Equal("Konstanti...", VKManager.UserName);
        Assert.Equal("777", VKManager.UserID);
        host.Execute("send [VKManager] Receive_LevelInfo 3.2");
        // The level info splits at the dot: 3.2 gives level 3 and stage 2, and a tutorial value of
        // NaN leaves the tutorial marked as not complete.
        Assert.Equal(3, VKManager.UserLevel);
        Assert.Equal(2, VKManager.UserStage);
        host.Execute("send [VKManager] Receive_TutorialInfo NaN");
        Assert.False(VKManager.isTutorialComplete);

        host.Load("Evolution");
        Assert.Equal("Konstanti...", Game.localName);
        // After the scene loads, the shortened name appears as the local name and in the first
        // name field, and the tutorial is shown.
        Assert.Equal("Konstanti...", Game.managers.iController.nameFields[0].text);
        Assert.Equal(3, Game.level);
        Assert.True(Shown("Tutorial"));
        host.Execute("send [VKManager] Receive_ActualEvoPoints 30");
        Assert.Equal(30, Money.evoPoints);
    }

    [Fact]
    public void LevelLivesCoinsAndMaxLivesGoToTheServerAndComeBack()
    {
        // A returning user with no lives on the server keeps the device's.
        StartWeb("Ivan Petrov 557");
        Assert.Equal(5, Game.maxLifes);

        StartWeb("Ivan Petrov 12345", tutorial: "NaN");
        Click("Tutorial.Skip");
        host.Execute("send [VKManager] Receive_ActualEvoPoints 40");
        Click("Menu.Shop");
        Click("Shop.Consumable");
        Buy("+1 MAX LIFE");
        // Buying +1 MAX LIFE sends both the coin balance and the new max lives to the server under
        // the user id.
        Assert.Contains("GameServer: SaveCoins id=12345 coins=200", Printed);
        Assert.Contains("GameServer: SaveMaxLifes id=12345 maxLifes=6", Printed);
        Click("Shop.Back");
        Click("Menu.Start");
        Frames(2);
        Game.managers.networkManager.KillPlayer();
        host.Quit();
        // Quitting after the player is killed saves lives, max lives and level to the server.
        Assert.Contains("GameServer: SaveLifes id=12345 lifes=5", Printed);
        Assert.Contains("maxLifes=6", Printed);
        Assert.Contains("GameServer: SaveLevel id=12345 level=1 stage=1", Printed);

        // The README's web example, typed as written, in a new start of the host (no user id yet):
        // the returning user's 200 coins, the daily 50 and the tutorial's 200.
        typeof(VKManager).GetProperty(nameof(VKManager.UserID)).SetValue(null, null);
        Start("VK", firstPlay: true, webgl: true);
        string readme = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../README.md"));
        readme = readme.Substring(readme.IndexOf("    send [VKManager] Receive_UserData"));
        // The commands are taken from the README, from its first Receive_UserData line up to the
        // state line, and run one line at a time.
        foreach (string line in readme.Substring(0, readme.IndexOf("    state")).Split('\n')) host.Execute(line);
        Assert.Equal(450, Money.coins);
        Assert.Equal(5, Game.lifes);
        Assert.Equal(6, Game.maxLifes);

        host.Execute("send [VKManager] Receive_ActualEvoPoints 99999999999");
        // A value too large for the evo points is rejected as a bad command.
        Assert.Contains("Bad command: send [VKManager] Receive_ActualEvoPoints 99999999999", Printed);
        // Pointing the URL at a free port with nothing listening makes the next save fail, and one
        // frame later the failure is printed.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
        host.Quit();
        Frames(1);
        Assert.Contains("Server does not respond", Printed);
    }

    [Fact]
    public void EvoPointsAreBoughtAndSpentThroughThePageAndLevelsArePosted()
    {
        StartWeb("Ivan Petrov 556", "1.2");
        UnityEngine.Object.Instantiate(VKPurchaseHandler.instance.gameObject);
        Engine.Flush();
        host.Execute("send [VKManager] Receive_ActualEvoPoints 15");
        Click("Menu.Shop");
        Click("Shop.Bank");
        Buy("15 EVO POINTS");
        Assert.Contains("ExternalCall: Purchase(15)", Printed);
        host.Execute("send [VKManager] Receive_ActualEvoPoints 30");
        Click("Shop.Back");

        Click("Menu.Start");
        Frames(2);
        Player.mass = 200f;
        Game.WriteResults(Player);
        Game.managers.networkManager.KillPlayer();
        // Killed at a mass of 200, the player cannot use the plain continue and continues for evo
        // points instead: 30 - 10 = 20, and the page is told about the 10 spent.
        Assert.False(CanPress("GameOver.Continue"));
        Click("GameOver.ContinueForEvo");
        Assert.Equal(20, Money.evoPoints);
        Assert.Contains("ExternalCall: SpendEvoPoints(10)", Printed);

        Frames(2);
        Player.mass = 3000f;
        Frames(2);
        // Growing to a mass of 3000 makes the game ask the page for a wall post.
        Assert.Contains("ExternalCall: WallPost(photo-1_1001,https://vk.com/appYOUR_VK_APP_ID", Printed);
    }
}
