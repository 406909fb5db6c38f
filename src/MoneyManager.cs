using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the player's coins and evo points. Off WebGL both are saved in PlayerPrefs. On WebGL the
/// coins come from the game server through VKManager and are saved there, and the evo points come
/// from the web page.
/// </summary>
public class MoneyManager : MonoBehaviour
{
    public static MoneyManager instance = null;

    public int coins;
    public int evoPoints;

    [Space(10)]
    public Text[] coinsLables;
    public Text[] evoPointsLables;

    private void Awake()
    {
        CreateSingleton();
        // Loaded in Awake, so rewards given by other scripts from their OnEnable or Start add to
        // the saved amount.
        Load();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void Load()
    {
        if (GameManager.isWebGL)
        {
            coins = VKManager.UserCoinsLoad;
            evoPoints = VKManager.UserEvoPointsLoad;
        }
        else
        {
            coins = PlayerPrefs.GetInt("Coins", 0);
            evoPoints = PlayerPrefs.GetInt("EvoPoints", 0);
        }

        UpdateCoins();
        UpdateEvoPoints();
    }

    public void AddCoins(int count, int evoCount = 0)
    {
        coins += count;
        SaveCoins();
        UpdateCoins();
    }

    public void SpendCoins(int count)
    {
        coins -= count;
        SaveCoins();
        UpdateCoins();
    }

    public void AddEvoPoints(int count)
    {
        evoPoints += count;
        SaveEvoPoints();
        UpdateEvoPoints();
    }

    /// <summary>
    /// On WebGL the page spends them too, since it keeps the player's evo points.
    /// </summary>
    public void SpendEvoPoints(int count)
    {
        evoPoints -= count;
        SaveEvoPoints();
        UpdateEvoPoints();

        if (GameManager.isWebGL && VKPurchaseHandler.isInitialized)
        {
            VKPurchaseHandler.instance.SpendEvoPoints(count);
        }
    }

    private void SaveCoins()
    {
        if (GameManager.isWebGL)
        {
            VKManager.Instance.SaveCoinsDB(coins);
        }
        else
        {
            PlayerPrefs.SetInt("Coins", coins);
            PlayerPrefs.Save();
        }
    }

    private void SaveEvoPoints()
    {
        PlayerPrefs.SetInt("EvoPoints", evoPoints);
        PlayerPrefs.Save();
    }

    private void UpdateCoins()
    {
        foreach (Text lable in coinsLables)
        {
            lable.text = coins.ToString();
        }
    }

    public void UpdateEvoPoints()
    {
        foreach (Text lable in evoPointsLables)
        {
            lable.text = evoPoints.ToString();
        }
    }
}
