using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirmation popup for leaving the soccer event. While it is open, the field's close button
/// cannot be pressed, so the popup cannot be opened twice.
/// </summary>
public class Soccer_UICloseEventPopup : UI_Element
{
    public Text titleTxt;
    public Text yesTxt;
    public Text noTxt;

    public override void Show()
    {
        //Уберем кнопку выхода с поля
        Soccer_UIRoot.instance.closeBtn.interactable = false;

        //Покажем всплывающие окно
        base.Show();
    }

    public override void Hide()
    {
        //Покажем кнопку выхода с поля
        Soccer_UIRoot.instance.closeBtn.interactable = true;

        //Спрячем всплывающее окно
        base.Hide();
    }

    /// <summary>
    /// OnEnable runs on every activation, so the texts follow any language change made since the
    /// popup was last shown.
    /// </summary>
    private void OnEnable()
    {
        //Обновляем язык, при каждом отображении
        Translate();
    }

    //Изменим язык
    private void Translate()
    {
        LanguageManager lang = LanguageManager.instance;

        titleTxt.text = lang.GetWord("EXIT EVENT") + "?";
        yesTxt.text = lang.GetWord("YES");
        noTxt.text = lang.GetWord("NO");
    }

    //Нажатие на кнопку - ДА
    public void OnYesBtnClick()
    {
        //Закроем попап
        Hide();

        //Унечтожим игрока, если есть
        if (GameManager.instance.player != null)
        {
            Destroy(GameManager.instance.player);
        }

        //Перейдем в главное меню
        LoadingScreen.instance.LoadScene("Evolution");
    }

    //Нажатие на кнопку - НЕТ
    public void OnNoBtnClick()
    {
        //Закроем попап
        Hide();
    }
}
