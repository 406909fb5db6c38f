/*
 * Serializable per-level data: bot settings for each skin and a motion type. GetBotOptions returns
 * the first entry whose skin matches, or null if none does.
 */
using UnityEngine;

[System.Serializable]
public class BotOptions {
    public SkinType skinType;
    public float defSpeedCoef;
    public SkillPackage skillPackage;
    public float skillCooldown;
}

[System.Serializable]
public class LevelOptions {
    public BotOptions[] botOptions;
    public LetMotionType letMotionType;

    public BotOptions GetBotOptions  (SkinType type) {
        foreach (BotOptions item in botOptions) {
            if (item.skinType == type) {
                return item;
            }
        }

        return null;
    }
}
