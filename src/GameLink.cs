using UnityEngine;

/// <summary>
/// Static links to the scene's GameManager and MoneyManager, for scripts that have no inspector
/// reference to them.
/// </summary>
public static class GameLink
{
    public static GameManager gameManager { get { return GameManager.instance; } }
    public static MoneyManager moneyManager { get { return MoneyManager.instance; } }
}
