using UnityEngine;

/// <summary>
/// Reads values stored in PlayerPrefs.
/// </summary>
public static class Loader
{
    /// <summary>
    /// A bool is kept as an int: any nonzero value is true. A missing key gives the default.
    /// </summary>
    public static bool LoadBool(string key, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(key) == false)
        {
            return defaultValue;
        }

        return PlayerPrefs.GetInt(key) != 0;
    }
}
