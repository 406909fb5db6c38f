using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translates interface words. English words are the keys themselves; Russian ones come from the
/// table below. A key missing from the table is shown as it is.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance = null;

    public Language language = Language.ENG;

    // Русские слова интерфейса
    private static readonly Dictionary<string, string> russianWords = new Dictionary<string, string>
    {
        { "STAGE", "ЭТАП" },
        { "LEVEL", "УРОВЕНЬ" },
        { "COMPLETE", "ПРОЙДЕН" },
        { "MENU", "МЕНЮ" },
        { "REPEAT", "ПОВТОР" },
        { "NEXT", "ДАЛЕЕ" },
        { "MASS", "МАССА" },
        { "TIME", "ВРЕМЯ" },
        { "EVENT COMPLETE", "СОБЫТИЕ ЗАВЕРШЕНО" },
        { "YOUR REWARD", "ВАША НАГРАДА" },
        { "EXIT EVENT", "ВЫЙТИ ИЗ СОБЫТИЯ" },
        { "YES", "ДА" },
        { "NO", "НЕТ" },
        { "SOCCER MODE", "РЕЖИМ ФУТБОЛ" },
        { "WATCH", "СМОТРЕТЬ" }
    };

    private void Awake()
    {
        CreateSingleton();

        // Russian devices get Russian words, every other language gets English.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            language = Language.RUS;
        }
        else
        {
            language = Language.ENG;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public string GetWord(string key)
    {
        string word;

        if (language == Language.RUS && russianWords.TryGetValue(key, out word))
        {
            return word;
        }

        return key;
    }
}
