using UnityEngine;

/// <summary>
/// Serializable so that one inspector field can hold all the manager references together.
/// </summary>
[System.Serializable]
public class Managers {

    public InputControl inputController;                    //Скрипт обработки ввода с клавиатуры.
    public FoodGeneratorCamera foodGenerator;               //Подкласс FoodGenerator.
    public BotNames botNames;                               //Класс - генератор имен ботов.
    public NetworkManager networkManager;                   //Юнети Манагер.
    public ColorController colorController;                 //Скрипт, регулирующий распределения цветов.
    public InterfaceController iController;	                //Контроллер пользовательского интерфейса.
    public GameSettings settings;                           //Игровые настройки.
    public LevelTransite_UI UI_levelTransite;               //Рисунок перехода на след. уровень его название.
    public LevelTransite_Background backgroundTransite;     //Анимация фона (при переходе на след. уровень).
    public InputControlSwitcher inputSwitcher;
    public TutorialManager tutorialManager;
    /// <summary>
    /// coinGenerator and evoGenerator share one type; only the assigned object tells them apart.
    /// </summary>
    public StuffGenerator coinGenerator;
    public StuffGenerator evoGenerator;
    public MoneyManager moneyManager;
    public LifeManager lifeManager;
}
