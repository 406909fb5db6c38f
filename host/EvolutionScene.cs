/*
 * Builds the main scene's objects by calling SceneKit helpers in a fixed order: each builder
 * creates objects (most screens start inactive), adds the game's components, sets their fields and
 * wires buttons to handler methods by name through On. The builders share state through this
 * class's fields and through inherited members such as iController, iManager, gameManager and
 * money, so the order in BuildScene matters. MainMenu creates the ads manager and chest, which
 * later builders read. Reactors runs last, because it groups screen objects that every earlier
 * builder has assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The main scene, "Evolution": arena, menus, shop, tutorial, ads, store and the web build's
    /// purchase handler.
    /// </summary>
    public class EvolutionScene : SceneBase
    {
        /// <summary>
        /// Screen roots kept so later builders can reach them, above all Reactors and Shop's
        /// menuComponents; each one passes false to Obj, so it starts inactive except where Screen
        /// changes that.
        /// </summary>
        GameObject topBar, mainMenu, nameScreen, settings, pauseMenu, gameOverScreen, shop, tutorialScreen, tutorial, exitDialog, noLifesPopup, adsTimer;
        /// <summary>
        /// Set in MainMenu; Managers hands it to DailyReward and Reactors lists its object, so both
        /// depend on MainMenu having run.
        /// </summary>
        Chest chest;
        /// <summary>
        /// Created in MainMenu; PauseAndGameOver later reads its ADSLifeManager, so the builders
        /// must keep that order.
        /// </summary>
        ADSManager ads;

        /// <summary>
        /// Entry point registered under the name "Evolution": a fresh instance builds the whole
        /// scene each time the scene is loaded.
        /// </summary>
        public static void Build()
        {
            new EvolutionScene().BuildScene();
        }

        /// <summary>
        /// Order dependencies: PlayScreen must run before the pause button and PauseAndGameOver,
        /// which parent objects to playScreen. TopBar must precede MainMenu, which casts
        /// iManager.topBar. MainMenu creates nameFields before NameAndSettings fills its second
        /// slot. Shop reads mainMenu and gameOverScreen, and Reactors reads every screen field.
        /// </summary>
        void BuildScene()
        {
            Arena();
            LevelOptions(Options(SkinType.Earth));
            Creatures(typeof(SkinController), false);
            Lets(null);
            World();
            PlayScreen();
            Btn("Play.Pause", playScreen.transform).On(iController, nameof(InterfaceController.PauseButtonClick));
            Gdpr();
            TopBar();
            MainMenu();
            NameAndSettings();
            PauseAndGameOver();
            Shop();
            Tutorial();
            LevelTransition();
            Managers();
            Reactors();
            EmptyReactors();
        }

        /// <summary>Backgrounds, their transition animation and the ambient per level.</summary>
        void World()
        {
            // Two parallax layers; speed grows with the index, so Background1 gets 0.002 and
            // Background2 gets 0.004, twice the first.
            ParallaxEffect[] layers = new ParallaxEffect[2];
            for (int i = 0; i < layers.Length; i++)
            {
                GameObject layer = Obj("Background" + (i + 1), null, "Background");
                Render(layer);
                layers[i] = layer.Add<ParallaxEffect>();
                layers[i].speed = 0.002f * (i + 1);
            }
            // The controller receives the layers in creation order, Background1 first.
            Obj("Backgrounds").Add<BackgroundController>().layersToInit = layers;

            GameObject transition = Obj("BackgroundTransition");
            // The transition object gets both an Animator and a LevelTransite_Background, and the
            // game manager stores each under its own field.
            gameManager.backroundAnim = transition.Add<Animator>();
            gameManager.managers.backgroundTransite = transition.Add<LevelTransite_Background>();

            // Five ambient roots named Ambient1 to Ambient5 at indexes 0 to 4. Each starts
            // inactive and carries its own AudioSource.
            gameManager.levelAmbient = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                gameManager.levelAmbient[i] = Obj("Ambient" + (i + 1), null, null, false);
                gameManager.levelAmbient[i].Add<AudioSource>();
            }
        }

        void Gdpr()
        {
            GameObject gdpr = Obj("GDPR", canvas.transform);
            // The panel is a child of the GDPR root. The buttons and texts sit on the panel, so
            // hiding it hides them all at once.
            GameObject panel = Screen("GDPR", Obj("GDPR.Panel", gdpr.transform));
            Text title = Label("Title", panel.transform);
            Text body = Label("Body", panel.transform);
            Animator animator = gdpr.Add<Animator>();
            gdpr.Add<GDPRScreenAnimator>();
            // The Animator has no clip to play, so this component watches the "open" bool each
            // frame and deactivates the panel once it is false and the panel is still active.
            ClipStandIn close = gdpr.Add<ClipStandIn>();
            close.animator = animator;
            close.parameter = "open";
            close.target = panel;
            GDPRScreen screen = gdpr.Add<GDPRScreen>();
            screen.url = "https://evo.game-backend.example/privacy";
            Btn("GDPR.Ok", panel.transform).On(screen, nameof(GDPRScreen.OnOkBtnClick));
            Btn("GDPR.Link", panel.transform).On(screen, nameof(GDPRScreen.OnLinkBtnClick));
            // Each block ties one Text to its wording in the three languages, so the title and the
            // body are localized separately.
            gdpr.Add<GDPRLocalizator>().infoBlocks = new[]
            {
                Block(title, "Your privacy", "Конфиденциальность", "Datenschutz"),
                Block(body, "We use your data to show ads and improve the game. Press OK to agree.",
                    "Мы используем ваши данные для показа рекламы и улучшения игры. Нажмите OK, чтобы согласиться.",
                    "Wir nutzen deine Daten für Werbung und um das Spiel zu verbessern. Drücke OK, um zuzustimmen."),
            };
        }

        /// <summary>
        /// Pairs a Text with three localized strings, each keyed by its SystemLanguage value.
        /// </summary>
        static GDPRLocalizationBlockInfo Block(Text field, string english, string russian, string german)
        {
            return new GDPRLocalizationBlockInfo
            {
                textField = field,
                words = new[]
                {
                    new GDPRLocalizaitionWordInfo(SystemLanguage.English, english),
                    new GDPRLocalizaitionWordInfo(SystemLanguage.Russian, russian),
                    new GDPRLocalizaitionWordInfo(SystemLanguage.German, german),
                },
            };
        }

        void TopBar()
        {
            // Inactive until a reactor shows it. The lives label starts at "5 / 5" and the coin
            // and evo point labels at "0".
            topBar = Screen("TopBar", Obj("TopBar", canvas.transform, null, false));
            UI_TopBar bar = topBar.Add<UI_TopBar>();
            iController.lifesField = Label("Lives", topBar.transform, "5 / 5");
            bar.heartPlusBtn = Btn("TopBar.LifesPlus", topBar.transform).On(iManager, nameof(InterfaceManager.OnLifesPlusBtnClick));
            // MoneyManager takes label arrays; this scene has only one coins label and one evo
            // points label, each in a one-element array.
            money.coinsLables = new[] { Label("Coins", topBar.transform, "0") };
            bar.moneyPlusBtn = Btn("TopBar.MoneyPlus", topBar.transform).On(iManager, nameof(InterfaceManager.OnMoneyPlusBtnCLick));
            money.evoPointsLables = new[] { Label("EvoPoints", topBar.transform, "0") };
            // Assigned here because MainMenu and PauseAndGameOver read iManager.topBar back and
            // cast it to UI_TopBar.
            iManager.topBar = bar;
        }

        void MainMenu()
        {
            mainMenu = Screen("MainMenu", Obj("MainMenu", canvas.transform, null, false));
            UI_MainMenu menu = mainMenu.Add<UI_MainMenu>();
            Text playerName = Label("PlayerName", mainMenu.transform, "PLAYER");
            Btn("Menu.Start", mainMenu.transform).On(menu, nameof(UI_MainMenu.OnStartBtnClick));
            // The trailing true is the handler's argument. The same handlers get false from back
            // or No buttons elsewhere, as on Exit.No and Settings.Back, so one method both opens
            // and closes its screen.
            Btn("Menu.Shop", mainMenu.transform).On(iController, nameof(InterfaceController.ShopButton_Click), true);
            Btn("Menu.Settings", mainMenu.transform).On(iController, nameof(InterfaceController.SettingsButton_Click), true);
            Btn("Menu.Exit", mainMenu.transform).On(iController, nameof(InterfaceController.ExitGameButton_Click), true);

            // The skeleton event's URL and click handler sit on a component added to the button's
            // own object.
            Button skeleton = Btn("Menu.SkeletonEvent", mainMenu.transform);
            UI_SkeletonEventBtn skeletonBtn = skeleton.gameObject.Add<UI_SkeletonEventBtn>();
            skeletonBtn.url = "https://evo.game-backend.example/skeleton-event";
            skeleton.On(skeletonBtn, nameof(UI_SkeletonEventBtn.OnEventBtnClick));

            // Created inactive, so the soccer event button shows nothing until something activates
            // it.
            Button soccer = Btn("Menu.Soccer", mainMenu.transform, false);
            menu.soccerEventBtn = soccer.gameObject.Add<Soccer_UIEventBtn>();
            menu.eventBtnTxt = Label("Label", soccer.transform, "SOCCER MODE");
            soccer.On(menu, nameof(UI_MainMenu.OnSoccerBtnClick));

            // The offer panel hangs on the canvas, not the menu. Menu.Offer calls Show on its
            // component and Offer.Close calls Hide.
            GameObject offerPanel = Screen("OfferPanel", Obj("OfferPanel", canvas.transform, null, false));
            UI_OfferPanel offer = offerPanel.Add<UI_OfferPanel>();
            offer.source = uiSound;
            Btn("Offer.Buy", offerPanel.transform).On(offer, nameof(UI_OfferPanel.OnBuyOfferBtnClick));
            Btn("Offer.Close", offerPanel.transform).On(offer, nameof(UI_Element.Hide));
            Button offerBtn = Btn("Menu.Offer", mainMenu.transform);
            menu.offerBtn = offerBtn.gameObject.Add<UI_Element>();
            offerBtn.On(offer, nameof(UI_Element.Show));

            GameObject chestObj = Obj("Chest", mainMenu.transform);
            chest = chestObj.Add<Chest>();
            // Only the label's GameObject is kept; it starts inactive.
            chest.rewardLable = Label("RewardLable", chestObj.transform, "REWARD!", false).gameObject;
            iController.chest = chest;

            ads = Ads();
            ads.gameObject.Add<ADSLifeManager>();
            ads.mainMenu = menu;
            // The cast works only because TopBar stored a UI_TopBar in iManager.topBar.
            ads.topBar = (UI_TopBar)iManager.topBar;
            // The chest button passes the string "add50coins" to ShowSkippedVideo. The no-lives
            // popup's ad button passes "addlife" to ShowUnskippedVideo.
            Btn("Menu.Chest", chestObj.transform).On(ads, nameof(ADSManager.ShowSkippedVideo), "add50coins");

            noLifesPopup = Screen("NoLifesPopup", Obj("NoLifesPopup", mainMenu.transform, null, false));
            menu.noLifesPopup = noLifesPopup;
            Btn("NoLifes.WatchAd", noLifesPopup.transform).On(ads, nameof(ADSManager.ShowUnskippedVideo), "addlife");
            // Two listeners run in the order added: the popup is closed first, then the shop
            // opens.
            Btn("NoLifes.Shop", noLifesPopup.transform).On(menu, nameof(UI_MainMenu.SetNoLifesPopupState), false)
                .On(iController, nameof(InterfaceController.ShopButton_Click), true);
            Btn("NoLifes.Close", noLifesPopup.transform).On(menu, nameof(UI_MainMenu.SetNoLifesPopupState), false);

            exitDialog = Screen("ExitDialog", Obj("ExitDialog", canvas.transform, null, false));
            Btn("Exit.Yes", exitDialog.transform).On(iController, nameof(InterfaceController.ExitGame));
            Btn("Exit.No", exitDialog.transform).On(iController, nameof(InterfaceController.ExitGameButton_Click), false);

            iController.mainMenu = menu;
            iManager.mainMenu = menu;
            // The second slot stays null until NameAndSettings puts the settings name label there.
            iController.nameFields = new[] { playerName, null };
        }

        void NameAndSettings()
        {
            nameScreen = Screen("NameScreen", Obj("NameScreen", canvas.transform, null, false));
            InputField field = Obj("NameField", nameScreen.transform).Add<InputField>();
            // The OK button passes the InputField itself to GoToGame_Click, which can then read
            // the typed name when it is pressed.
            Btn("Name.Ok", nameScreen.transform).On(iController, nameof(InterfaceController.GoToGame_Click), field);

            settings = Screen("Settings", Obj("Settings", canvas.transform, null, false));
            iController.nameFields[1] = Label("SettingsName", settings.transform, "PLAYER");
            Btn("Settings.Rename", settings.transform).On(iController, nameof(InterfaceController.NameChangeClick));
            Btn("Settings.Back", settings.transform).On(iController, nameof(InterfaceController.SettingsButton_Click), false);
        }

        void PauseAndGameOver()
        {
            pauseMenu = Screen("PauseMenu", Obj("PauseMenu", canvas.transform, null, false));
            UI_PauseMenu pause = pauseMenu.Add<UI_PauseMenu>();
            Btn("Pause.Back", pauseMenu.transform).On(pause, nameof(UI_PauseMenu.OnBackBtnClick));
            Btn("Pause.Shop", pauseMenu.transform).On(iController, nameof(InterfaceController.PauseShopButton_Click));
            Btn("Pause.Settings", pauseMenu.transform).On(iController, nameof(InterfaceController.PausedSettingsButton_Click));
            // The first listener calls Pause with false before the second leaves the battle, so
            // the exit starts from an unpaused game.
            Btn("Pause.Exit", pauseMenu.transform).On(gameManager, nameof(GameManager.Pause), false)
                .On(iController, nameof(InterfaceController.ExitFromBattleButton_Click));
            iManager.pauseMenuScreen = pause;

            gameOverScreen = Screen("GameOver", Obj("GameOver", canvas.transform, null, false));
            iManager.gameOverScreen = gameOverScreen.Add<UI_GameOverScreen>();
            GameOver gameOver = gameOverScreen.Add<GameOver>();
            Button retry = Btn("GameOver.Retry", gameOverScreen.transform).On(iManager, nameof(InterfaceManager.OnGameOverRetryBtnClick));
            // GetLife, ContinueForEvo and Continue are created inactive. The GameOver component is
            // given their objects along with Retry's.
            Button getLife = Btn("GameOver.GetLife", gameOverScreen.transform, false).On(iManager, nameof(InterfaceManager.OnGameOverLifeForADSBtnClick));
            gameOver.retryBtn = retry.gameObject;
            gameOver.getLifeBtn = getLife.gameObject;
            gameOver.continueForEvoBtn = Btn("GameOver.ContinueForEvo", gameOverScreen.transform, false)
                .On(iManager, nameof(InterfaceManager.OnGameOverContinueForEvoPointsBtnClick)).gameObject;
            Btn("GameOver.Menu", gameOverScreen.transform).On(iManager, nameof(InterfaceManager.OnGameOverExitBtnClick))
                .On(iController, nameof(InterfaceController.ExitFromBattleButton_Click));
            Btn("GameOver.Shop", gameOverScreen.transform).On(iController, nameof(InterfaceController.PauseBuyLifesButton_Click));
            // Relies on MainMenu having created ads and added an ADSLifeManager to its object.
            ads.GetComponent<ADSLifeManager>().gameOver = gameOver;

            // The ad countdown: after continuing for an ad, the run starts again with the kept mass.
            // Only then: hiding the game over and leaving the run switch it off.
            adsTimer = Screen("AdsTimer", Obj("AdsTimer", playScreen.transform, null, false));
            ADSTiming timing = adsTimer.Add<ADSTiming>();
            timing.adsLabel = Label("Label", adsTimer.transform);
            timing.duration = 3f;
            // Listeners run in the order added: the interface manager's continue handler first,
            // then the ad countdown object is activated with true.
            gameOver.continueBtn = Btn("GameOver.Continue", gameOverScreen.transform, false)
                .On(iManager, nameof(InterfaceManager.OnGameOverContinueForADBrnClick))
                .On(adsTimer, nameof(GameObject.SetActive), true).gameObject;

            // Gathers buttons from two screens. The life and money buttons come from the top bar
            // through the same UI_TopBar cast.
            iController.buttons = new Buttons
            {
                retry = retry,
                getLifeADS = getLife,
                buyLifes = ((UI_TopBar)iManager.topBar).heartPlusBtn,
                buyMoney = ((UI_TopBar)iManager.topBar).moneyPlusBtn,
            };
        }

        void Shop()
        {
            shop = Screen("Shop", Obj("Shop", canvas.transform, null, false));
            UI_ShopScreen screen = shop.Add<UI_ShopScreen>();
            ShopBase shopBase = shop.Add<ShopBase>();
            ShopInterfaceController controller = shop.Add<ShopInterfaceController>();
            screen.soundEvent = uiSound;
            screen.shopBase = shopBase;
            controller.source = uiSound;
            // An empty array, not null, so the controller gets no reactors.
            controller.reactor = new Reactor[0];
            controller.offset = 80f;

            Btn("Shop.Skills", shop.transform).On(screen, nameof(UI_ShopScreen.OnSkillsBtnClick));
            Btn("Shop.Consumable", shop.transform).On(screen, nameof(UI_ShopScreen.OnConsumableBtnClick));
            Btn("Shop.Bank", shop.transform).On(screen, nameof(UI_ShopScreen.OnBankBtnCLick));
            Btn("Shop.Back", shop.transform).On(iManager, nameof(InterfaceManager.OnBackBtnClick_Shop));
            screen.skillsBackground = Obj("SkillsBackground", shop.transform);
            screen.consumableBackground = Obj("ConsumableBackground", shop.transform);
            screen.bankBackground = Obj("BankBackground", shop.transform);

            GameObject mask = Obj("Mask", shop.transform);
            // The mask is 800 by 600. The three content areas below are its children and are also
            // passed, as rects, in itemsToOffset.
            controller.mask = Rect(mask);
            controller.mask.sizeDelta = new Vector2(800f, 600f);
            // Each currency tab gets a content object with a child named Container. The screen
            // keeps both, and itemsToOffset lists the content rects in the order coins, evo, real
            // money.
            screen.forCoinsContent = Obj("ForCoins", mask.transform);
            screen.forCoinsContainer = Obj("Container", screen.forCoinsContent.transform).transform;
            screen.forEvoContent = Obj("ForEvo", mask.transform);
            screen.forEvoContainer = Obj("Container", screen.forEvoContent.transform).transform;
            screen.forRealMoneyContent = Obj("ForReal", mask.transform);
            screen.forRealContainer = Obj("Container", screen.forRealMoneyContent.transform).transform;
            controller.itemsToOffset = new[] { Rect(screen.forCoinsContent), Rect(screen.forEvoContent), Rect(screen.forRealMoneyContent) };
            controller.getLifeAdsItem = Obj("AdLifeBanner", shop.transform);

            // A shared ShopItem asset with its icons, texts and Buy button. The screen keeps it as
            // shopItemPref.
            GameObject row = Asset("ShopItem");
            UI_ShopItem item = row.Add<UI_ShopItem>();
            item.mainIcon = Obj("MainIcon", row.transform).Add<Image>();
            item.currencyIcon = Obj("CurrencyIcon", row.transform).Add<Image>();
            item.title = Label("Title", row.transform);
            item.description = Label("Description", row.transform);
            item.price = Label("Price", row.transform);
            Btn("ShopItem.Buy", row.transform).On(item, nameof(UI_ShopItem.OnBuyBtnClick));
            screen.shopItemPref = item;

            ShopItems.Fill(shopBase);
            iManager.shopScreen = screen;
            // Reads mainMenu and gameOverScreen, so Shop must run after MainMenu and
            // PauseAndGameOver.
            iController.menuComponents = new[] { mainMenu, gameOverScreen, shop };
        }

        void Tutorial()
        {
            tutorialScreen = Screen("Tutorial", Obj("Tutorial", canvas.transform, null, false));
            UI_TutorialScreen screen = tutorialScreen.Add<UI_TutorialScreen>();
            // The three icons are stored in the order divide, shot, teleport.
            screen.skillsLiteraIcons = new[] { Obj("DivideIcon", tutorialScreen.transform), Obj("ShotIcon", tutorialScreen.transform), Obj("TeleportIcon", tutorialScreen.transform) };
            screen.skipBtn = Btn("Tutorial.Skip", tutorialScreen.transform).On(screen, nameof(UI_TutorialScreen.OnSkipBtnClick)).gameObject;
            iManager.tutorialScreen = screen;

            // The tutorial root has no parent, so it sits outside the canvas, and it starts
            // inactive.
            tutorial = Screen("[TUTORIAL]", Obj("[TUTORIAL]", null, null, false));
            TutorialManager manager = tutorial.Add<TutorialManager>();
            Sound(tutorial, 1);
            // The lessons come from TutorialLessons.Build; eatLesson is set to index 0.
            manager.lessons = TutorialLessons.Build();
            manager.eatLesson = 0;
            gameManager.tutorial = tutorial;
            gameManager.managers.tutorialManager = manager;
        }

        void LevelTransition()
        {
            GameObject transition = Screen("LevelTransition", Obj("LevelTransition", canvas.transform, null, false));
            LevelTransite_UI ui = transition.Add<LevelTransite_UI>();
            ui.title = Label("Title", transition.transform);
            ui.showTime = 1f;
            gameManager.managers.UI_levelTransite = ui;
        }

        void Managers()
        {
            GameObject store = Obj("Store");
            PurchaseManager purchases = store.Add<PurchaseManager>();
            // Two parallel arrays: the product at an index earns the evo points at the same index.
            // For example, index 9 "evo30" gives 30 and index 13 "evo100" gives 100, while indexes
            // 0 to 7 give 0. Both arrays must keep 14 entries in the same order.
            purchases.products = new[] { "ads", "infshots", "infteleports", "startbigforever", "speedboost", "", "", "", "evo15", "evo30", "evo60", "evo120", "evo240", "evo100" };
            purchases.evoPoints = new[] { 0, 0, 0, 0, 0, 0, 0, 0, 15, 30, 60, 120, 240, 100 };
            store.Add<OfflinePurchaseManager>();
            DailyReward daily = Obj("DailyReward").Add<DailyReward>();
            daily.coins = 50;
            // Needs the chest from MainMenu.
            daily.chest = chest;
            Obj("VKPurchaseHandler").Add<VKPurchaseHandler>();
        }

        void Reactors()
        {
            // Each reactor gets two groups of objects, built with Objs, or None for an empty
            // second group. adsTimer appears in both gameOverReactor and exitFromGameReactor, the
            // run leaving path the countdown comment names.
            iController.gameOverReactor = React(Objs(gameOverScreen, adsTimer), Objs(playScreen));
            iController.startGameReactor = React(Objs(nameScreen), Objs(mainMenu));
            iController.shopReactor = React(Objs(shop, topBar), Objs(mainMenu));
            iController.showExitGameDialog = React(Objs(exitDialog), None);
            iController.goGameReactor = React(Objs(playScreen, topBar), Objs(mainMenu, nameScreen));
            // The chest is listed on its own, beside mainMenu, even though its object is a child
            // of mainMenu.
            iController.exitFromGameReactor = React(Objs(mainMenu, chest.gameObject), Objs(playScreen, pauseMenu, gameOverScreen, topBar, shop, adsTimer));
            iController.settinsReactor = React(Objs(settings), Objs(mainMenu));
            iController.tutorialReactor = React(Objs(tutorialScreen, tutorial, topBar), Objs(mainMenu));
            iController.mainMenuReactor = React(Objs(mainMenu, chest.gameObject), Objs(tutorialScreen, settings, nameScreen, topBar));
            iController.changeNameReactor = React(Objs(nameScreen), Objs(settings));
            iController.pausedShopReactor = React(Objs(shop), Objs(pauseMenu));
            iController.pausedSettingsReactor = React(Objs(settings), Objs(pauseMenu));
            iController.pausedChangeNickNameReactor = React(Objs(pauseMenu), Objs(nameScreen));
        }
    }
}
