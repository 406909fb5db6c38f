using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-screen stage label and clock, refreshed every half second.
/// </summary>
public class Soccer_UITimer : MonoBehaviour
{
    public Text valueTxt;
    public Text stageTxt;

    /// <summary>
    /// The coroutine is started by name so StopCoroutine with the same string can stop it. Stopping
    /// it first keeps only one loop running.
    /// </summary>
    void Start ()
    {
        StopCoroutine("UpdateTimerAsync");
        StartCoroutine("UpdateTimerAsync");
    }

    /// <summary>
    /// If the timer singleton is missing at the first enable, Start launches the loop instead.
    /// </summary>
    private void OnEnable()
    {
        //При Awake может быть, что Soccer_Timer не проинициализирован, поэтому
        //ждем пока он проинициализируется и тогда обновляем его данные
        if (Soccer_Timer.instance == null)
        {
            return;
        }

        //Устанавливаем начальное время
        valueTxt.text = "01:00";

        //Запускаем корутину с данными о времени
        StopCoroutine("UpdateTimerAsync");
        StartCoroutine("UpdateTimerAsync");
    }

    private void OnDisable()
    {
        //Останавливаем обработку корутины
        StopCoroutine("UpdateTimerAsync");
    }

    IEnumerator UpdateTimerAsync()
    {
        //Задержка на пол секунды
        WaitForSeconds time = new WaitForSeconds(0.5f);

        // WaitForSeconds uses scaled time, so the labels stop refreshing while timeScale is 0.
        while (true)
        {
            //Обновление будет происходить разу в пол секунды
            //Поскольку может сложиться ситуация, что кпопки включается очень рано и LanguageManager не успевает
            //проинициализироваться, то в данном случае ждем инициализации
            if (LanguageManager.instance == null)
            {
                yield return time;
                continue;
            }

            valueTxt.text = Soccer_Timer.instance.GetTime();
            stageTxt.text = LanguageManager.instance.GetWord("STAGE") + " " + (Soccer_EventManager.stage + 1);
            yield return time;
        }
    }
}
