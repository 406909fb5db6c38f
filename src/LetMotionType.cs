using UnityEngine;
/// <summary>
/// Stay comes first, so an unset motion type means the object stands still.
/// </summary>
public enum LetMotionType { Stay, //Стоит, не шевелится
    RandomMove, //Двигается к случайной точке (если есть дистанция) и может врезаться
    Follow //Стремится держать дистанцию до объекта 
}
