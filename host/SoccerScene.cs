/*
 * Builds the soccer event scene in one pass: the shared arena, level options with five ball skins,
 * creatures, lets and the play screen come first, then the event, timer and music objects, then
 * the soccer UI. Each screen component is created, given its labels and buttons, and stored on the
 * one Soccer_UIRoot, so code that holds that root can reach every screen. Button handlers are
 * bound through nameof, so renaming a handler keeps the binding compiling.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The "SoccerEvent" scene: five stages, each against a 60 s timer and a mass goal; bots shoot
    /// bullets.
    /// </summary>
    public class SoccerScene : SceneBase
    {
        public static void Build()
        {
            // The static entry point only constructs a scene object and runs its instance builder.
            new SoccerScene().BuildScene();
        }

        void BuildScene()
        {
            Arena();
            // The first skin is Soccer_BallActual, followed by four enemy ball skins.
            LevelOptions(Options(SkinType.Soccer_BallActual, SkinType.Soccer_BallEnemy1, SkinType.Soccer_BallEnemy2, SkinType.Soccer_BallEnemy3, SkinType.Soccer_BallEnemy4));
            Creatures(typeof(Soccer_Skin), true);
            // Soccer bots stay small balls where they are put: they keep mass 10 under the stage
            // mass instead of taking the bot square's random mass, and leave its box for small ones.
            botPrefab.GetComponent<PlayerControl>().startInRandomPos = false;
            // The bot range of 10 to 200 lies wholly below 300, the lowest stage goal set on the
            // event below.
            botSquare.minMass = 10f;
            botSquare.maxMass = 200f;
            Lets(typeof(Soccer_LetSkin));
            PlayScreen();
            HiddenDefaults();
            Ads();

            GameObject root = Obj("SoccerUI", canvas.transform);
            Soccer_UIRoot ui = root.Add<Soccer_UIRoot>();
            Sound(root, 1);

            // Created after the GameManager, whose Start runs first: the event starts the run.
            GameObject eventObj = Obj("SoccerEvent");
            // One goal per stage, in play order: 300, 500, 800, 1200, 1600.
            eventObj.Add<Soccer_EventManager>().stageMasses = new float[] { 300, 500, 800, 1200, 1600 };
            eventObj.Add<Soccer_Timer>();
            GameObject music = Obj("Music");
            AudioSource source = music.Add<AudioSource>();
            source.clip = new AudioClip { name = "SoccerTheme" };
            source.loop = true;
            music.Add<Soccer_OSTManager>();

            // The timer is a child of the play screen, so in Unity it is inactive whenever the
            // play screen is.
            Soccer_UITimer timer = Obj("Timer", playScreen.transform).Add<Soccer_UITimer>();
            // The start text 01:00 matches the 60 second stage limit.
            timer.valueTxt = Label("Time", timer.transform, "01:00");
            timer.stageTxt = Label("Stage", timer.transform);

            // Clicks go to Soccer_UIRoot, which receives the popup reference a few lines down.
            ui.closeBtn = Btn("Soccer.Close", playScreen.transform).On(ui, nameof(Soccer_UIRoot.OnCloseBtnClick));
            GameObject popupObj = Screen("ClosePopup", Obj("ClosePopup", canvas.transform, null, false));
            Soccer_UICloseEventPopup popup = popupObj.Add<Soccer_UICloseEventPopup>();
            popup.titleTxt = Label("Title", popupObj.transform);
            // Each answer label is parented under its own button, so the text is that button's
            // caption.
            popup.yesTxt = Label("Yes", Btn("Popup.Yes", popupObj.transform).On(popup, nameof(Soccer_UICloseEventPopup.OnYesBtnClick)).transform);
            popup.noTxt = Label("No", Btn("Popup.No", popupObj.transform).On(popup, nameof(Soccer_UICloseEventPopup.OnNoBtnClick)).transform);
            ui.closePopup = popup;

            GameObject stageObj = Screen("StageComplete", Obj("StageComplete", canvas.transform, null, false));
            Soccer_UIStageCompleteScreen stage = stageObj.Add<Soccer_UIStageCompleteScreen>();
            stage.titleTxt = Label("Title", stageObj.transform);
            stage.massTitleTxt = Label("MassTitle", stageObj.transform);
            stage.massValueTxt = Label("Mass", stageObj.transform);
            stage.timeTitleTxt = Label("TimeTitle", stageObj.transform);
            stage.timeValueTxt = Label("Time", stageObj.transform);
            // Each of the three buttons gets its caption as a child label, and all three labels
            // share the name Label and differ only by parent.
            stage.menuBtnTxt = Label("Label", Btn("Stage.Menu", stageObj.transform).On(stage, nameof(Soccer_UIStageCompleteScreen.OnMenuBtnClick)).transform);
            stage.repeatBtnTxt = Label("Label", Btn("Stage.Repeat", stageObj.transform).On(stage, nameof(Soccer_UIStageCompleteScreen.OnRepeatBtnClick)).transform);
            stage.nextBtnTxt = Label("Label", Btn("Stage.Next", stageObj.transform).On(stage, nameof(Soccer_UIStageCompleteScreen.OnNextBtnClick)).transform);
            ui.stageCompleteScreen = stage;

            GameObject completeObj = Screen("EventComplete", Obj("EventComplete", canvas.transform, null, false));
            Soccer_UICompleteEventScreen complete = completeObj.Add<Soccer_UICompleteEventScreen>();
            complete.titleTxt = Label("Title", completeObj.transform);
            complete.rewardContent = Obj("Reward", completeObj.transform);
            complete.rewardTitleTxt = Label("RewardTitle", complete.rewardContent.transform);
            // The 3000 is only display text and is kept in no field of the screen.
            Label("Coins", complete.rewardContent.transform, "3000");
            complete.menuBtnTxt = Label("Label", Btn("Event.Menu", completeObj.transform).On(complete, nameof(Soccer_UICompleteEventScreen.OnMenuBtnClick)).transform);
            ui.eventCompleteScreen = complete;

            GameObject gameOverObj = Screen("SoccerGameOver", Obj("SoccerGameOver", canvas.transform, null, false));
            Soccer_UIGameOverScreen gameOver = gameOverObj.Add<Soccer_UIGameOverScreen>();
            // One Repeat click runs three listeners: the screen's own handler, the interface
            // controller's retry, and GameManager.Pause with false.
            Btn("GameOver.Repeat", gameOverObj.transform).On(gameOver, nameof(Soccer_UIGameOverScreen.OnRepeatBtnClick))
                .On(iController, nameof(InterfaceController.RetryButton_Click))
                .On(gameManager, nameof(GameManager.Pause), false);
            Btn("GameOver.Exit", gameOverObj.transform).On(gameOver, nameof(Soccer_UIGameOverScreen.OnExitBtnClick));

            // Each reactor takes two object lists: the game reactor lists the play screen and an
            // empty second list, and the game over reactor lists the game over screen and then the
            // play screen.
            iController.goGameReactor = React(Objs(playScreen), None);
            iController.gameOverReactor = React(Objs(gameOverObj), Objs(playScreen));
            EmptyReactors();
        }
    }
}
