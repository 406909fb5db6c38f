using UnityEngine;

/// <summary>
/// Two item kinds: coins and evolution points, valued 0, 1.
/// </summary>
public enum StuffType { Coin, Evo };
