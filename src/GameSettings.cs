using UnityEngine;

/// <summary>
/// Игровые настройки. Held by Managers.settings; nothing reads it yet.
/// </summary>
public class GameSettings : MonoBehaviour
{
}
