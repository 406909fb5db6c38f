using UnityEngine;

/// <summary>
/// Shows the creature's skin. At start a bot takes a random skin of its level's bot options and is
/// tuned by it; the player takes the level's first skin. Parts get their skin from their creator
/// (generateByParent).
/// </summary>
public class SkinController : MonoBehaviour
{
    public SkinType type;
    [Tooltip("Рендерер, порядок отрисовки которого зависит от массы.")]
    public Renderer sort;
    [Tooltip("Скин задаёт создатель.")]
    public bool generateByParent;
    [Tooltip("Скины по порядку SkinType.")]
    public GameObject[] skins;

    private void Start()
    {
        if (generateByParent)
        {
            return;
        }

        GameManager gameManager = GameManager.instance;
        LevelOptions options = gameManager.levelOptions[GetOptionsIndex(gameManager.level)];
        PlayerControl control = GetComponent<PlayerControl>();

        if (control.isBot)
        {
            SkinType botType = options.botOptions[Random.Range(0, options.botOptions.Length)].skinType;
            GenerateSkin(botType);
            control.BotInit(botType);
            GetComponentInChildren<BotController>().SetCooldown(botType);
        }
        else
        {
            GenerateSkin(options.botOptions[0].skinType);
        }
    }

    /// <summary>
    /// Levels cycle through the first five option sets; both events use the sixth.
    /// </summary>
    private int GetOptionsIndex(int level)
    {
        if (SkeletonEvenManager.instance != null || Soccer_EventManager.isInitialized)
        {
            return 5;
        }

        level %= 5;
        if (level == 0)
        {
            level = 5;
        }

        return level - 1;
    }

    public void GenerateSkin(SkinType _type)
    {
        type = _type;

        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == (int)_type);
        }
    }
}
