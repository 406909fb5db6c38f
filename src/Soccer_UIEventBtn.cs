using UnityEngine;
using UnityEngine.UI;

public class Soccer_UIEventBtn : UI_Element
{
    /// <summary>
    /// Shows nothing until the event manager is initialized, because the button needs its data.
    /// </summary>
    public override void Show()
    {
        //Если еще не инициализированно событие, то мы ошибемся, так как не будет нужных данных
        if (!Soccer_EventManager.isInitialized)
        {
            return;
        }

        //Если событие инициализировано, то покажем кпопку
        base.Show();
    }
}
