/*
 * Extends the shared Skill settings with immortalTime, 5 by default.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Teleport : Skill
{
    [Space(10)]
    public float immortalTime = 5f;
}
