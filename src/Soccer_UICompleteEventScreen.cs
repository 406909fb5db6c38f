using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Final screen after the last stage. Show pauses the game with timeScale 0, and Hide must run to
/// set it back to 1 before leaving.
/// </summary>
public class Soccer_UICompleteEventScreen : UI_Element
{
    public Text titleTxt;
    public Text rewardTitleTxt;
    public Text menuBtnTxt;
    public GameObject rewardContent;

    public override void Show()
    {
        //Остановим игру
        Time.timeScale = 0;

        //Обновляем язык
        Translate();

        // Coins are granted only when the event was not finished before. On a repeat run the
        // reward block is hidden instead.
        if (Soccer_EventManager.isComplete)
        {
            rewardContent.SetActive(false);
        }
        else
        {
            //Выдаем награду
            MoneyManager.instance.AddCoins(3000);
        }
        
        //Отображаем экран
        base.Show();
    }

    public override void Hide()
    {
        //Возобновим игру
        Time.timeScale = 1;

        //Скрываем экран
        base.Hide();
    }

    //Изменим язык
    private void Translate()
    {
        LanguageManager lang = LanguageManager.instance;

        titleTxt.text = lang.GetWord("EVENT COMPLETE") + "!";
        rewardTitleTxt.text = lang.GetWord("YOUR REWARD") + ":";
        menuBtnTxt.text = lang.GetWord("MENU");
    }

    //Нажатие на кнопку - Меню
    public void OnMenuBtnClick()
    {
        //Закроем экран
        Hide();

        //Завершим полностью ивент
        Soccer_EventManager.instance.CompleteEvent();

        //Перейдем в главное меню
        LoadingScreen.instance.LoadScene("Evolution");
    }
}
