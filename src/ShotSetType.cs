using UnityEngine;

/// <summary>
/// Going by the note below, Infinity is a timed unlimited option rather than a shot count.
/// </summary>
public enum ShotSetType { OneShot, FiveShot, TenShot, Infinity }
//1 выстрел, 5 выстрелов, 10 выстрелов, 10 минут бесконечных выстрелов
