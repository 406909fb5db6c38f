/*
 * Grants the daily coins through one live instance: the first DailyReward to wake claims the
 * static instance, and later ones remove their component. TryToGetDailyReward compares today's
 * local date with the saved one and pays only when they differ, saving the new date first.
 */
using System;
using UnityEngine;

/// <summary>
/// Gives its coins once a calendar day, when the main menu opens, and marks the chest.
/// </summary>
public class DailyReward : MonoBehaviour
{
    public static DailyReward instance = null;
    public static bool isInitialized;

    public int coins = 50;
    public Chest chest;

    private const string PREF_KEY_LAST_REWARD = "DAILY_REWARD_DATE";

    private void Awake()
    {
        CreateSingleton();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
            isInitialized = true;
        }
        else
        {
            Destroy(this);
        }
    }

    public void TryToGetDailyReward()
    {
        // The date is local, so a new reward becomes possible at the device's midnight, not 24
        // hours after the last one.
        string today = DateTime.Now.ToString("yyyy-MM-dd");

        if (PlayerPrefs.GetString(PREF_KEY_LAST_REWARD, string.Empty) == today)
        {
            return;
        }

        PlayerPrefs.SetString(PREF_KEY_LAST_REWARD, today);
        MoneyManager.instance.AddCoins(coins);
        chest.SetRewardState(true);
    }
}
