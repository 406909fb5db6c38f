using UnityEngine;

/// <summary>
/// None is the first member, so an unset ActionType field reads as None.
/// </summary>
public enum ActionType { None, //Выбор типа атаки
    Run, //Бежать и пригинаться, чтобы монстр не мог съесть
    Hunt //Преследовать и пытаться съесть
};
