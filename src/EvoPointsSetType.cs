using UnityEngine;

/// <summary>
/// Six evolution-point bundle sizes; declaration order, not amount, sets values.
/// </summary>
public enum EvoPointsSetType { _15_evoPoints, _30_evoPoints, _60_evoPoints, _120_evoPoints, _240_evoPoints, _100_evoPoints }
//15, 30, 60, 120, 240, 100
