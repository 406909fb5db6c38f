using UnityEngine;

/// <summary>
/// BigOnce comes first, so an unset field means a one-time size increase.
/// </summary>
public enum SizesSetType { BigOnce, BigForever } //Увеличиться однократно, навсегда
