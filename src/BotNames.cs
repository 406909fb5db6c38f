/*
 * Hands out bot names from the inspector list names and keeps freeNames as the entries not yet
 * taken. It also spawns, destroys and pauses the bot objects under parent. Taking a name marks its
 * entry isBusy and removes it from freeNames; SetFreeName and SetNameFree reverse that, and Reset
 * frees every name. The bot count comes from the current game level, and spawn positions come from
 * botSquare.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BotNames : MonoBehaviour
{
    public static BotNames instance;

    [Tooltip("Префаб бота.")]
    public GameObject botPref;
    [Tooltip("Родительский объект, куда будут складываться все боты.")]
    public Transform parent;
    public BotSquare botSquare;

    [Space(10)]
    public NamesMassive[] names;
    [Serializable]
    public class NamesMassive
    {
        [Tooltip("Random bot name, that can be assigned to player.")]
        public string name;
        [Tooltip("Name is busy.")]
        public bool isBusy;
    }
    [Tooltip("Количество ботов.")]
    public int[] botCountPerLevel = new int[5];
    /// <summary>
    /// Holds the same entry objects as names, so the busy flag and list membership are kept in step
    /// by reference.
    /// </summary>
    private List<NamesMassive> freeNames = new List<NamesMassive>();
    /// <summary>
    /// Last name returned by GetRandomName. CreateBot reads it right after that call to name the
    /// GameObject.
    /// </summary>
    private string helpName;
    private int rIndex;
    private bool initialized;
    private GameObject helpBot;
    private GameManager gameManager;
    private bool paused;

    void Start ()
    {
        Init();
    }

    public void Init()
    {
        // The guard makes repeated calls harmless. Reset clears it so that freeNames is rebuilt.
        if(!initialized)
        {
            foreach (NamesMassive x in names)
            {
                freeNames.Add(x);
            }

            gameManager = GetComponent<GameManager>();
            initialized = true;
        }
    }

    public string GetRandomName()
    {
        // freeNames must not be empty: Random.Range(0, 0) gives 0, and indexing an empty list
        // throws.
        rIndex = UnityEngine.Random.Range(0, freeNames.Count);
        helpName = freeNames[rIndex].name;
        foreach (NamesMassive x in names)
        {
            if (x == freeNames[rIndex])
            {
                x.isBusy = true;
                break;
            }
        }
        freeNames.Remove(freeNames[rIndex]);

        return helpName;
    }

    public string GetName(int _index)
    {
        // A free requested entry is claimed directly, and a busy one falls back to a random free
        // name. _index must be a valid index into names.
        if(!names[_index].isBusy)
        {
            names[_index].isBusy = true;
            freeNames.Remove(names[_index]);

            return names[_index].name;
        }

        return GetRandomName();
    }

    /// <summary>
    /// Frees the first entry with a matching name. An entry that is already free is not added to
    /// freeNames again.
    /// </summary>
    public bool SetFreeName(string name)
    {
        foreach(NamesMassive x in names)
        {
            if (x.name == name)
            {
                x.isBusy = false;
                if (!freeNames.Contains(x))
                {
                    freeNames.Add(x);
                }
                return true;
            }
        }
        return false;
    }

    public void GenerateBots()
    {
        int _number;

        // Levels 1 to 4 read botCountPerLevel[level - 1]; for example, level 3 uses entry 2. Level
        // 5 and above all use entry 4, and level must be at least 1.
        if (gameManager.level < 5)
        {
            _number = botCountPerLevel[gameManager.level - 1];
        }
        else
        {
            _number = botCountPerLevel[4];
        }

        for (int i = 0; i < _number; i++)
        {
            CreateBot();
        }
    }

    private void CreateBot()
    {
        helpBot = Instantiate(botPref);
        helpBot.GetComponent<PlayerControl>().defMassAppearance = false;
        helpBot.GetComponent<PlayerControl>().colorOptions.name.text = GetRandomName();
        helpBot.name = helpName;
        helpBot.transform.parent = parent;
        helpBot.transform.position = botSquare.CalculateNewPosition();
    }

    public void Reset()
    {
        freeNames.Clear();

        foreach (NamesMassive x in names)
        {
            x.isBusy = false;
        }

        initialized = false;
        Init();
    }

    public void DestroyAll()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child is removed.
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    public void SetNameFree(string _name)
    {
        foreach(NamesMassive x in names)
        {
            if (x.name == _name)
            {
                x.isBusy = false;
                if (!freeNames.Contains(x))
                {
                    freeNames.Add(x);
                }
                break;
            }
        }
    }

    public GameObject CreateBot(Vector3 position)
    {
        helpBot = Instantiate(botPref);
        helpBot.GetComponent<PlayerControl>().startInRandomPos = false;
        helpBot.GetComponent<PlayerControl>().colorOptions.name.text = GetRandomName();
        helpBot.name = helpName;
        helpBot.transform.parent = parent;
        helpBot.transform.position = position;

        return helpBot;
    }

    public void Paused()
    {
        // While the game-over screen is up the call does nothing, and the pause flag is not
        // flipped.
        if (gameManager.managers.iController.gameOverScreen)
        {
            return;
        }

        //Botcontroller останавливается по старому, без дополнительных указаний, а вот player_control нет
        //Так как существуют возможность остановок в сцене, то будем контролировать остановку
        foreach (Transform bot in parent)
        {
            // paused starts false, so the first call disables each bot's PlayerControl and
            // BotController, and the next call enables them again.
            bot.GetComponent<PlayerControl>().enabled = paused;
            bot.GetComponentInChildren<BotController>().enabled = paused;
        }

        paused = !paused;
    }
}
