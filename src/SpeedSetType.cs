using UnityEngine;

/// <summary>
/// Boost comes first, so an unset SpeedSetType field reads as a single boost.
/// </summary>
public enum SpeedSetType { Boost, DoubleBoost } //Буст, Двойной буст
