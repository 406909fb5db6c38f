using UnityEngine;

/// <summary>
/// The game settings, held by Managers.settings; nothing reads them yet.
/// </summary>
public class GameSettings : MonoBehaviour
{
}
