/*
 * Shared skill settings (prefab, cooldown, count, hidden UI and availability state); Divide adds
 * divideForce and minMass.
 */
using UnityEngine.UI;
using UnityEngine;

public class Skill
{
    public GameObject pref;
    public float cooldown = 1f;
    public int count = 5;

    [HideInInspector]
    public Button button;
    [HideInInspector]
    public Text countText;

    [HideInInspector]
    public bool isAvailable;
}

[System.Serializable]
public class Divide : Skill
{
    [Space(10)]
    public float divideForce = 1f;
    public float minMass = 100f;
}
