using UnityEngine;

/// <summary>
/// None comes first, so a default ControlType value means no controller is assigned.
/// </summary>
public enum ControlType { None, Player, Bot,
                          SubPart, //Любая вспомогательная часть
                          MyPart //Часть объекта, которая не имеет собсвенного Control-скрипта
}
