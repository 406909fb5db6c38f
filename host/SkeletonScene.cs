/*
 * Assembles the skeleton event scene from SceneBase's steps plus its own screens. The event's four
 * skins fill the event level slot, creatures use SE_Skin without bullets, and each hazard gets two
 * event skin objects. It then adds the event manager, which completes at mass 1500, along with
 * pause, level-transition, game-over and popup screens. Each screen is registered under its name
 * and its buttons are wired to handlers. Only the go-game and game-over reactors are set here;
 * EmptyReactors, called last, fills the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The "SkeletonEvent" scene: reach completeMass to finish the event.
    /// </summary>
    public class SkeletonScene : SceneBase
    {
        public static void Build()
        {
            // The instance exists only to run the build; the objects it creates stay in the scene.
            new SkeletonScene().BuildScene();
        }

        void BuildScene()
        {
            Arena();
            // These four skins become slot 5, the event slot, with speeds 1.0, 0.95, 0.9 and 0.85.
            LevelOptions(Options(SkinType.SE_Skeleton, SkinType.SE_TheBat, SkinType.SE_BigSkull, SkinType.SE_Ghost));
            Creatures(typeof(SE_Skin), false);
            Lets(typeof(SE_LetSkins));
            PlayScreen();
            HiddenDefaults();
            Ads();
            // Must come after Arena, which set levelAmbient to the empty array. The single ambient
            // object starts inactive.
            gameManager.levelAmbient = new[] { Obj("EventAmbient", null, null, false) };

            GameObject initializer = Obj("SkillButtons");
            // The initializer gets the real play-screen buttons that PlayScreen built.
            initializer.Add<SE_SkillBtnInitializer>().skillBtns = skillsButtons;
            // The interface manager of the main scene holds them there; here the initializer does.
            iManager.skillsBtns = new SkillsButtons { divideBtn = Btn("Unused.Divide", canvas.transform, false), shotBtn = Btn("Unused.Shot", canvas.transform, false), teleportBtn = Btn("Unused.Teleport", canvas.transform, false), shotLable = Obj("Unused.ShotLable", canvas.transform, null, false), teleportLable = Obj("Unused.TeleportLable", canvas.transform, null, false) };

            GameObject eventObj = Obj("SkeletonEvent");
            eventObj.Add<SkeletonEvenManager>().completeMass = 1500f;

            GameObject root = Obj("SkeletonUI", canvas.transform);
            SE_UIRoot ui = root.Add<SE_UIRoot>();

            // Starts inactive. Two handler components share this object: UI_PauseMenu handles
            // Resume and SE_UIPauseScreen handles Menu.
            GameObject pauseObj = Screen("SEPause", Obj("SEPause", canvas.transform, null, false));
            SE_UIPauseScreen pause = pauseObj.Add<SE_UIPauseScreen>();
            // The pause button and Escape open it through the interface manager, as in the main scene.
            UI_PauseMenu pauseMenu = pauseObj.Add<UI_PauseMenu>();
            iManager.pauseMenuScreen = pauseMenu;
            Btn("SE.Pause.Resume", pauseObj.transform).On(pauseMenu, nameof(UI_PauseMenu.OnBackBtnClick));
            Btn("SE.Pause.Menu", pauseObj.transform).On(pause, nameof(SE_UIPauseScreen.OnMainMenuBtnClick));
            Button link = Btn("SE.Link", pauseObj.transform);
            // The link's handler component is added to the button's own object.
            link.On(link.gameObject.Add<SE_UILink>(), nameof(SE_UILink.OnSkeletonLinkBtnClick));

            Button pauseBtn = Btn("SE.Pause", playScreen.transform);
            // The UI root gets the pause button's component, while the click itself goes to
            // InterfaceController.
            ui.pauseButton = pauseBtn.gameObject.Add<SE_UIPauseButton>();
            pauseBtn.On(iController, nameof(InterfaceController.PauseButtonClick));

            GameObject transiteObj = Screen("SETransite", Obj("SETransite", canvas.transform, null, false));
            transiteObj.Add<Animator>();
            SE_UILevelTransite transite = transiteObj.Add<SE_UILevelTransite>();
            // The icon prefabs are assets made with Asset; prevIcon and nextIcon are live children
            // of the screen.
            transite.prevIconPref = Asset("PrevIcon");
            transite.nextIconPref = Asset("NextIcon");
            transite.prevIcon = Obj("Prev", transiteObj.transform).transform;
            transite.nextIcon = Obj("Next", transiteObj.transform).transform;
            Btn("SE.Transite.Again", transiteObj.transform).On(transite, nameof(SE_UILevelTransite.OnAgainBtnClick));
            Btn("SE.Transite.Complete", transiteObj.transform).On(transite, nameof(SE_UILevelTransite.OnCompleteBtnClick));
            Btn("SE.Transite.Store", transiteObj.transform).On(transite, nameof(SE_UILevelTransite.OnADSBtnClick));
            ui.levelTransite = transite;

            GameObject gameOverObj = Screen("SEGameOver", Obj("SEGameOver", canvas.transform, null, false));
            SE_UIGameOverScreen gameOver = gameOverObj.Add<SE_UIGameOverScreen>();
            Btn("SE.GameOver.Exit", gameOverObj.transform).On(gameOver, nameof(SE_UIGameOverScreen.OnExitBtnClick));

            // Unlike the other event screens, the popup starts active because Obj defaults to
            // active.
            GameObject popupObj = Screen("SEPopup", Obj("SEPopup", canvas.transform));
            SE_UIPopupScreen popup = popupObj.Add<SE_UIPopupScreen>();
            Btn("SE.Popup.Ok", popupObj.transform).On(popup, nameof(SE_UIPopupScreen.OnOkBtnClick));
            iManager.sePopupScreen = popup;

            // Set before EmptyReactors so they are kept. Going into the game shows the play
            // screen; game over shows its screen and hides the play screen.
            iController.goGameReactor = React(Objs(playScreen), None);
            iController.gameOverReactor = React(Objs(gameOverObj), Objs(playScreen));
            EmptyReactors();
        }
    }
}
