using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saves the player's lives with the time of saving, and at start gives back the lives that the
/// time passed since then has restored. Off WebGL they are kept in PlayerPrefs, on WebGL on the
/// game server through VKManager.
/// </summary>
public class LifeManager : MonoBehaviour
{
    private GameManager gameManager { get { return GameLink.gameManager; } }

    private void Start()
    {
        Load();
    }

    /// <summary>
    /// Seconds since 1970 (UTC), the form the saving time is kept in.
    /// </summary>
    private double Now()
    {
        return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    private void Load()
    {
        int lifes;
        int maxLifes;
        double saveTime;

        if (GameManager.isWebGL)
        {
            // Nothing came from the server yet: the GameManager's values stay.
            if (VKManager.UserMaxLifesLoad == 0)
            {
                return;
            }
            lifes = VKManager.UserlifesLoad;
            maxLifes = VKManager.UserMaxLifesLoad;
            saveTime = VKManager.UserLifeTimer;
        }
        else
        {
            if (PlayerPrefs.HasKey("Lifes") == false)
            {
                return;
            }
            lifes = PlayerPrefs.GetInt("Lifes");
            maxLifes = PlayerPrefs.GetInt("MaxLifes", gameManager.maxLifes);
            saveTime = double.Parse(PlayerPrefs.GetString("LifeTimer", "0"), CultureInfo.InvariantCulture);
        }

        // One life comes back for every lifeRestablishTime passed, up to the maximum. The part of
        // the time already waited shortens the wait for the next life.
        double passed = Math.Max(0, Now() - saveTime);
        int restored = (int)(passed / gameManager.lifeRestablishTime);

        gameManager.maxLifes = maxLifes;
        gameManager.lifes = Mathf.Min(maxLifes, lifes + restored);
        gameManager.managers.iController.ShowLifes(gameManager.lifes);

        if (gameManager.lifes < gameManager.maxLifes)
        {
            gameManager.TurnOnLifeRestablish((float)(gameManager.lifeRestablishTime - passed % gameManager.lifeRestablishTime));
        }
    }

    public void Save()
    {
        if (GameManager.isWebGL)
        {
            VKManager.Instance.SaveLifesDB(gameManager.lifes, Now(), gameManager.maxLifes);
        }
        else
        {
            PlayerPrefs.SetInt("Lifes", gameManager.lifes);
            PlayerPrefs.SetInt("MaxLifes", gameManager.maxLifes);
            PlayerPrefs.SetString("LifeTimer", Now().ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Adds lives up to the maximum. Returns false when the lives are already full.
    /// </summary>
    public bool AddLifes(int count)
    {
        if (gameManager.lifes >= gameManager.maxLifes)
        {
            return false;
        }

        // Filling up goes through BuyLifes, which also stops the restoration.
        if (gameManager.lifes + count >= gameManager.maxLifes)
        {
            return gameManager.BuyLifes();
        }

        gameManager.lifes += count;
        gameManager.managers.iController.buttons.retry.gameObject.SetActive(true);
        gameManager.managers.iController.buttons.getLifeADS.gameObject.SetActive(false);
        gameManager.managers.iController.ShowLifes(gameManager.lifes);
        Save();

        return true;
    }
}
