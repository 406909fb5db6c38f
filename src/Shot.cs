/*
 * Adds a force and a lifeTime to the shared Skill settings.
 */
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Shot : Skill
{
    [Space(10)]
    public float force = 1f;
    public float lifeTime = 1f;
}
