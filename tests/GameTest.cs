using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts the game through the host as a user would (scene built by
/// the host, frames, button presses) and ends by checking that nothing logged an error.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected HostConsole host;
    /// <summary>Errors a test expects the game to log.</summary>
    protected int expectedErrors;
    protected readonly StringWriter console = new StringWriter();
    readonly TextWriter originalOut = Console.Out;

    protected GameTest()
    {
        Console.SetOut(console);
        // The game server's address points at this machine, where nothing listens unless a test
        // starts the server stand-in.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort());
        UI_MainMenu.isShown = false;
        UI_PauseMenu.isShown = false;
        UI_GameOverScreen.Reset();
        LevelTransite_UI.isShown = false;
        StoreStandIn.Reset();
    }

    public virtual void Dispose()
    {
        Console.SetOut(originalOut);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Assert.True(Debug.errorCount == expectedErrors, "Errors were logged:\n" + console);
    }

    protected static int FreePort()
    {
        System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Starts a scene; a returning player (consent given, tutorial done, named Ivan)
    /// unless firstPlay. prefs runs before the scene loads.</summary>
    protected void Start(string scene = "Evolution", bool firstPlay = false, bool webgl = false,
        SystemLanguage language = SystemLanguage.English, Action prefs = null, string prefsFile = null)
    {
        host = new HostConsole(console);
        host.Setup(webgl, language, 1, prefsFile);
        if (!firstPlay)
        {
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.SetInt("GDPR_AGREEMENT", 1);
            PlayerPrefs.SetString("Name", "Ivan");
            PlayerPrefs.SetString("DAILY_REWARD_DATE", DateTime.Now.ToString("yyyy-MM-dd"));
        }
        prefs?.Invoke();
        host.Load(scene);
    }

    /// <summary>Starts a run from the main menu.</summary>
    protected void StartRun(Action prefs = null)
    {
        Start(prefs: prefs);
        Click("Menu.Start");
        Frames(2);
    }

    protected void Frames(int count) => host.Frames(count);

    /// <summary>Puts the first bot there with that mass.</summary>
    protected static PlayerControl BotAt(Vector3 position, float mass)
    {
        PlayerControl bot = Bots[0].GetComponent<PlayerControl>();
        bot.mass = mass;
        bot.transform.position = position;
        return bot;
    }

    /// <summary>A big bot eats the player, who had that mass.</summary>
    protected void BeEaten(float mass = 100f)
    {
        Player.mass = mass;
        BotAt(Player.transform.position, 2000f);
        Frames(1);
    }

    protected void Click(string button, int index = 1) => Assert.True(host.Click(button, index), "Can't press " + button);

    protected static bool CanPress(string button) => HostConsole.Pressable().Any(b => b.name == button);

    /// <summary>Active screens and objects, by name.</summary>
    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>The text of an active object's child, as "Object/Child".</summary>
    protected static string TextOf(string path)
    {
        string[] parts = path.Split('/');
        Transform t = GameObject.Find(parts[0]).transform;
        foreach (string part in parts.Skip(1)) t = t.Find(part);
        return t.GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>Presses the buy button of the shop row with that title.</summary>
    protected void Buy(string title)
    {
        var buttons = HostConsole.Pressable().Where(b => b.name == "ShopItem.Buy").ToList();
        int index = buttons.FindIndex(b => b.transform.parent.Find("Title").GetComponent<UnityEngine.UI.Text>().text == title);
        Assert.True(index >= 0, "No shop row " + title);
        Click("ShopItem.Buy", index + 1);
    }

    protected static string[] ShopRows => HostConsole.Pressable().Where(b => b.name == "ShopItem.Buy")
        .Select(b => b.transform.parent.Find("Title").GetComponent<UnityEngine.UI.Text>().text).ToArray();

    protected static GameManager Game => GameManager.instance;

    protected static MoneyManager Money => MoneyManager.instance;

    protected static PlayerControl Player => GameManager.instance.player.GetComponent<PlayerControl>();

    protected static GameObject[] Bots => GameObject.FindGameObjectsWithTag("Bot");

    protected string Printed => console.ToString();
}
