using UnityEngine;

/// <summary>
/// Going by the note below, Infinity is a timed unlimited option rather than a teleport count.
/// </summary>
public enum TeleportsSetType { OneTeleport, FiveTeleport, TenTeleport, Infinity }
//1 телепорт, 5 телепортов, 10 телепортов, 10 минут бесконечных телепортов
