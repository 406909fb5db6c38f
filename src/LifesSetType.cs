using UnityEngine;

/// <summary>
/// Going by the note below, the third member grants timed unlimited lives rather than a count.
/// </summary>
public enum LifesSetType { OneLife, AllLifes, OneLifePermanent }
//1 жизнь, 5 жизней, 10 минут бесконечных жизней
