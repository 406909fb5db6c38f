using UnityEngine;
using UnityEngine.UI;

public class Soccer_UIStageCompleteScreen : UI_Element
{
    [Space(6)]
    public Text titleTxt;
    public Text menuBtnTxt;
    public Text repeatBtnTxt;
    public Text nextBtnTxt;
    public Text massTitleTxt;
    public Text timeTitleTxt;
    public Text massValueTxt;
    public Text timeValueTxt;

    /// <summary>
    /// Stage is zero-based, so stage 0 is titled "STAGE 1 COMPLETE!".
    /// </summary>
    public override void Show()
    {
        // Repeated calls while the screen is visible are ignored, so the pause, mass and time are
        // taken only once.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        //Остановим игру
        Time.timeScale = 0;

        //Установим название экрана
        titleTxt.text = LanguageManager.instance.GetWord("STAGE") + " " + (Soccer_EventManager.stage + 1) + " " + LanguageManager.instance.GetWord("COMPLETE") + "!";

        //Установим полученную массу
        massValueTxt.text = Soccer_EventManager.instance.GetStageMass().ToString();

        //Установим время прохождения
        timeValueTxt.text = Soccer_Timer.instance.GetTime();

        //Обновим язык
        Translate();

        //Отображаем экран
        base.Show();
    }

    /// <summary>
    /// Time is resumed here before any scene load, because timeScale carries over into the next
    /// scene. The player is also removed, so a reload starts without it.
    /// </summary>
    public override void Hide()
    {
        //Возобновим игру
        Time.timeScale = 1;

        //Сбросим массу бонуса
        GameManager.instance.ResetMass();

        //Уничтожим игрока
        Destroy(GameManager.instance.player);

        //Скрываем экран
        base.Hide();
    }

    //Изменим язык
    private void Translate()
    {
        LanguageManager lang = LanguageManager.instance;

        menuBtnTxt.text = lang.GetWord("MENU");
        repeatBtnTxt.text = lang.GetWord("REPEAT");
        nextBtnTxt.text = lang.GetWord("NEXT");
        massTitleTxt.text = lang.GetWord("MASS") + ":";
        timeTitleTxt.text = lang.GetWord("TIME") + ":";
    }

    //Нажатие на кнопку - Меню
    public void OnMenuBtnClick()
    {
        //Закроем экран
        Hide();

        //Фиксируем очки (исходя из того что прошел первый уровень)
        Soccer_EventManager.instance.NextStage();

        //Перейдем в главное меню
        LoadingScreen.instance.LoadScene("Evolution");
    }
    //Нажатие на кнопку - Повтор
    public void OnRepeatBtnClick()
    {
        //Закроем экран
        Hide();

        //Перейдем в текущую сцену с ивентом (произойдет повтор)
        LoadingScreen.instance.LoadScene("SoccerEvent");
    }
    //Нажатие на кнопку - Дальше
    public void OnNextBtnClick()
    {
        //Закроем экран
        Hide();

        // Stage 4 is the fifth and last (shown as STAGE 5). Here NextStage is not called, and the
        // event-complete screen takes over.
        if (Soccer_EventManager.stage == 4)
        {
            //Показываем поп-ап победы, поскольку у нас больше нет этапов
            Soccer_UIRoot.instance.eventCompleteScreen.Show();
        }
        else
        {
            //Сохранение очков
            Soccer_EventManager.instance.NextStage();

            //Переход на следующую стадию, происходит за счет того что у нас меняется стадия
            LoadingScreen.instance.LoadScene("SoccerEvent");
        }
    }
}
