/*
 * Builds, in code, the objects every game scene shares, keeping them in protected fields so each
 * build step can read what an earlier one made. Arena must run first: it creates the canvas, the
 * interface components, the GameManager with its Managers, and the Bots and Lets parents.
 * LevelOptions, Creatures, Lets, PlayScreen and HiddenDefaults all read those fields. Ads reads
 * iController.chest, which HiddenDefaults sets. EmptyReactors only fills reactors that are still
 * null, so it goes after the scene has set its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// What the three game scenes share: the camera with its food and bot zones, the arena, the
    /// GameManager with its managers, the interface object, the play screen and the hazards. Each
    /// scene adds its own screens and wiring.
    /// </summary>
    public abstract class SceneBase
    {
        /// <summary>
        /// Filled in by the build steps and read by later ones. Most are set in Arena; playerPrefab
        /// and botPrefab are set in Creatures, and skillsButtons in PlayScreen.
        /// </summary>
        protected GameObject canvas;
        protected InterfaceController iController;
        protected InterfaceManager iManager;
        protected SoundEvent_OtherSource uiSound;
        protected GameManager gameManager;
        protected MoneyManager money;
        protected LifeManager lifeManager;
        protected GameObject playScreen;
        protected SkillsButtons skillsButtons;
        protected GameObject playerPrefab;
        protected GameObject botPrefab;
        protected GameObject bots;
        protected GameObject lets;
        protected BotSquare botSquare;
        /// <summary>
        /// A shared empty array meaning "no objects". EmptyReactors uses it for both lists of its
        /// reactor, and Arena uses it for levelAmbient until a scene replaces it.
        /// </summary>
        protected static readonly GameObject[] None = new GameObject[0];

        protected void Arena()
        {
            // The camera sits at z = -10 so it looks at the arena on z = 0. The food and bot zones
            // below are its children, so they follow its position.
            GameObject camObj = Obj("Main Camera", null, "MainCamera");
            camObj.transform.position = new Vector3(0f, 0f, -10f);
            Camera cam = camObj.Add<Camera>();
            cam.orthographicSize = 5f;
            camObj.Add<CameraController>().smoothing = 2f;

            GameObject corner = Obj("Corner", null, "Corner");
            corner.transform.position = new Vector3(-40f, 25f, 0f);

            GameObject foodParent = Obj("Food");
            // The zone and the generator get the same camera. The generator's parent is the
            // separate Food object, not the camera it is attached under.
            GameObject foodZone = Obj("FoodGenerator", camObj.transform, "FoodGenerator");
            foodZone.Add<BoxCollider2D>().isTrigger = true;
            foodZone.Add<FoodGeneratorZone>().cam = cam;
            FoodGeneratorCamera foodGenerator = foodZone.Add<FoodGeneratorCamera>();
            foodGenerator.pref = Prefabs.Food();
            foodGenerator.parent = foodParent.transform;
            foodGenerator.cam = cam;
            foodGenerator.limit = 60;
            foodGenerator.minSize = 0.2f;
            foodGenerator.maxSize = 0.6f;

            // Kept in a field because BotNames below needs it.
            GameObject botZone = Obj("BotSquare", camObj.transform, "BotSquare");
            botSquare = botZone.Add<BotSquare>();
            botZone.Add<AnimationSwitcher>();

            bots = Obj("Bots");
            lets = Obj("Lets");

            // Created before any screen, because PlayScreen, HiddenDefaults and the scenes hang
            // their objects under it.
            canvas = Obj("Canvas");
            GameObject interfaceObj = Obj("Interface", null, "Interface");
            iController = interfaceObj.Add<InterfaceController>();
            iManager = interfaceObj.Add<InterfaceManager>();
            // Adds an AudioSource and a SoundEvent_OtherSource with five clips, named Clip0 to
            // Clip4. The interface manager reuses the same sound component.
            uiSound = Sound(interfaceObj, 5);
            iManager.soundEvent = uiSound;

            // GameManager comes after the interface, whose Start it needs first.
            GameObject gmObj = Obj("GameManager", null, "GameManager");
            gameManager = gmObj.Add<GameManager>();
            BotNames botNames = gmObj.Add<BotNames>();
            botNames.parent = bots.transform;
            botNames.botSquare = botSquare;
            // Five entries, one for each of the five level slots that LevelOptions builds. The
            // event slot at index 5 has no entry here.
            botNames.botCountPerLevel = new[] { 5, 6, 7, 8, 8 };
            string[] names = { "Rex", "Luna", "Oscar", "Kira", "Max", "Nova", "Boris", "Mila", "Tom", "Zoe", "Igor", "Ada" };
            botNames.names = new BotNames.NamesMassive[names.Length];
            // Each of the twelve names is wrapped in its own NamesMassive entry.
            for (int i = 0; i < names.Length; i++) botNames.names[i] = new BotNames.NamesMassive { name = names[i] };
            ColorController colors = gmObj.Add<ColorController>();
            colors.colors = new ColorController.ColorMassive[8];
            // The red channel rises and the green channel falls in steps of 0.04. For example, i =
            // 0 gives (0.6, 0.9, 0.7) and i = 7 gives (0.88, 0.62, 0.7).
            for (int i = 0; i < 8; i++) colors.colors[i] = new ColorController.ColorMassive { color = new Color(0.6f + i * 0.04f, 0.9f - i * 0.04f, 0.7f) };
            money = gmObj.Add<MoneyManager>();
            // Empty label arrays, not null, so MoneyManager has no text to update.
            money.coinsLables = new Text[0];
            money.evoPointsLables = new Text[0];
            lifeManager = gmObj.Add<LifeManager>();

            GameObject input = Obj("Input");
            // NetworkManager and GameSettings are created here, on the GameManager object, as they
            // are assigned. The coin and evo generators are added to this Managers instance
            // afterwards.
            gameManager.managers = new Managers
            {
                inputController = input.Add<InputControl>(),
                inputSwitcher = input.Add<InputControlSwitcher>(),
                foodGenerator = foodGenerator,
                botNames = botNames,
                networkManager = gmObj.Add<NetworkManager>(),
                colorController = colors,
                iController = iController,
                settings = gmObj.Add<GameSettings>(),
                moneyManager = money,
                lifeManager = lifeManager,
            };
            // Ten coin pickups and three evo pickups. Each generator lives on its own object,
            // outside the camera.
            StuffGenerator coins = Obj("CoinGenerator").Add<StuffGenerator>();
            coins.pref = Prefabs.Pickup(StuffType.Coin);
            coins.count = 10;
            StuffGenerator evo = Obj("EvoGenerator").Add<StuffGenerator>();
            evo.pref = Prefabs.Pickup(StuffType.Evo);
            evo.count = 3;
            gameManager.managers.coinGenerator = coins;
            gameManager.managers.evoGenerator = evo;
            gameManager.botParent = bots.transform;
            gameManager.letParent = lets.transform;
            gameManager.maxLifes = 5;
            gameManager.lifeRestablishTime = 30f;
            // massToEvoluate and levelStages each have five entries, read by level. For example,
            // the first level pairs mass 3000 with 3 stages.
            gameManager.massToEvoluate = new float[] { 3000, 5000, 7000, 9000, 10000 };
            gameManager.levelStages = new[] { 3, 2, 3, 4, 3 };
            // Empty until a scene supplies its own ambient objects, as SkeletonScene does after
            // calling Arena.
            gameManager.levelAmbient = None;

            Obj("Language").Add<LanguageManager>();
            Obj("LoadingScreen").Add<LoadingScreen>();
        }

        /// <summary>The five level slots and the events' slot (index 5).</summary>
        protected void LevelOptions(BotOptions[] eventOptions)
        {
            // Indices 0 to 4 are the five levels, each with two or three skins. Index 5 takes
            // whatever options the scene passes in.
            gameManager.levelOptions = new[]
            {
                Level(LetMotionType.Stay, SkinType.Earth, SkinType.Sun, SkinType.Gas),
                Level(LetMotionType.RandomMove, SkinType.Microbe1, SkinType.Microbe2),
                Level(LetMotionType.Stay, SkinType.Crab, SkinType.Fish, SkinType.Seashell),
                Level(LetMotionType.RandomMove, SkinType.Frog, SkinType.Monkey),
                Level(LetMotionType.RandomMove, SkinType.Neanderthal, SkinType.BusinessMan),
                new LevelOptions { botOptions = eventOptions, letMotionType = LetMotionType.Stay },
            };
        }

        protected static LevelOptions Level(LetMotionType motion, params SkinType[] skins)
        {
            // The skins become bot options through Options, in the order given.
            return new LevelOptions { botOptions = Options(skins), letMotionType = motion };
        }

        protected static BotOptions[] Options(params SkinType[] skins)
        {
            // Speed drops by 0.05 for each later skin: the first gets 1.0, the second 0.95, the
            // third 0.9. Every option gets all skills and a cooldown of 6. An empty skin list
            // gives an empty array.
            BotOptions[] options = new BotOptions[skins.Length];
            for (int i = 0; i < skins.Length; i++)
            {
                options[i] = new BotOptions { skinType = skins[i], defSpeedCoef = 1f - i * 0.05f, skillPackage = SkillPackage.All, skillCooldown = 6f };
            }
            return options;
        }

        protected void Creatures(Type skin, bool bullets)
        {
            // Needs Arena first, because it writes into gameManager.managers.botNames. The player
            // prefab goes to GameManager; the bot prefab goes to BotNames.
            Prefabs.Creatures(skin, bullets, out playerPrefab, out botPrefab);
            gameManager.playerPref = playerPrefab;
            gameManager.managers.botNames.botPref = botPrefab;
        }

        /// <summary>Three hazards with a skin per level; extra is the event's skin component.</summary>
        protected void Lets(Type extra)
        {
            // Three fixed spots. Each one gets a Point object at the same position, which is
            // passed to the Let prefab along with the position.
            Vector3[] places = { new Vector3(-12f, 6f), new Vector3(10f, -5f), new Vector3(4f, 12f) };
            for (int i = 0; i < places.Length; i++)
            {
                GameObject point = Obj("Point", lets.transform);
                point.transform.position = places[i];
                GameObject let = Prefabs.Let("Let" + (i + 1), lets.transform, places[i], point.transform).gameObject;
                // The event skin objects start inactive. Soccer_LetSkin gets one skin and
                // SE_LetSkins gets two. Any other type, including null, adds no skin component.
                GameObject eventSkin = Obj("EventSkin", let.transform, null, false);
                if (extra == typeof(Soccer_LetSkin)) let.Add<Soccer_LetSkin>().skin = eventSkin;
                if (extra == typeof(SE_LetSkins)) let.Add<SE_LetSkins>().skins = new[] { eventSkin, Obj("EventSkin2", let.transform, null, false) };
            }
        }

        /// <summary>The play screen: pause, skills with their counts, and the progress bar.</summary>
        protected void PlayScreen()
        {
            // Registered as "PlayScreen" and inactive at first. A scene's reactor has to activate
            // it.
            playScreen = Screen("PlayScreen", Obj("PlayScreen", canvas.transform, null, false));
            Button divide = Btn("Play.Divide", playScreen.transform);
            Button shot = Btn("Play.Shot", playScreen.transform);
            // The count labels are children of their buttons and start at "0". SkillsButtons keeps
            // their GameObjects, while InterfaceController keeps the Text components.
            Text shotCount = Label("ShotCount", shot.transform, "0");
            Button teleport = Btn("Play.Teleport", playScreen.transform);
            Text teleportCount = Label("TeleportCount", teleport.transform, "0");
            skillsButtons = new SkillsButtons { divideBtn = divide, shotBtn = shot, teleportBtn = teleport, shotLable = shotCount.gameObject, teleportLable = teleportCount.gameObject };
            iManager.skillsBtns = skillsButtons;
            iController.divideButton = divide;
            iController.shotButton = shot;
            iController.teleportButton = teleport;
            iController.shootCountText = shotCount;
            iController.teleportCountText = teleportCount;

            // The slider's object has the ProgressBar tag, with Background, Fill and a Progress
            // label as children.
            GameObject bar = Obj("ProgressBar", playScreen.transform, "ProgressBar");
            bar.Add<Slider>();
            Obj("Background", bar.transform);
            Obj("Fill", bar.transform);
            Label("Progress", bar.transform);
        }

        /// <summary>The chest and the retry/get-life buttons that the code reads, when the scene
        /// shows none of its own.</summary>
        protected void HiddenDefaults()
        {
            // Everything hangs under an inactive parent, so it never shows, but the chest and
            // button fields the code reads are not null.
            GameObject hidden = Obj("Unused", canvas.transform, null, false);
            Chest chest = Obj("Chest", hidden.transform).Add<Chest>();
            chest.rewardLable = Obj("RewardLable", chest.transform);
            iController.chest = chest;
            iController.buttons = new Buttons { retry = Btn("Retry", hidden.transform), getLifeADS = Btn("GetLife", hidden.transform), buyLifes = Btn("BuyLifes", hidden.transform), buyMoney = Btn("BuyMoney", hidden.transform) };
            iController.nameFields = new Text[0];
            iController.menuComponents = None;
        }

        /// <summary>Reactors the scene does not use do nothing.</summary>
        protected void EmptyReactors()
        {
            // One empty Reactor is shared by all fifteen fields. The ?? keeps any reactor the
            // scene set before this call.
            Reactor empty = React(None, None);
            iController.gameOverReactor = iController.gameOverReactor ?? empty;
            iController.startGameReactor = iController.startGameReactor ?? empty;
            iController.shopReactor = iController.shopReactor ?? empty;
            iController.showExitGameDialog = iController.showExitGameDialog ?? empty;
            iController.goGameReactor = iController.goGameReactor ?? empty;
            iController.exitFromGameReactor = iController.exitFromGameReactor ?? empty;
            iController.settinsReactor = iController.settinsReactor ?? empty;
            iController.tutorialReactor = iController.tutorialReactor ?? empty;
            iController.mainMenuReactor = iController.mainMenuReactor ?? empty;
            iController.tutorialToShopReactor = iController.tutorialToShopReactor ?? empty;
            iController.changeNameReactor = iController.changeNameReactor ?? empty;
            iController.pausedShopReactor = iController.pausedShopReactor ?? empty;
            iController.pausedSettingsReactor = iController.pausedSettingsReactor ?? empty;
            iController.pausedChangeNickNameReactor = iController.pausedChangeNickNameReactor ?? empty;
            iController.gameOverToShopReactor = iController.gameOverToShopReactor ?? empty;
        }

        /// <summary>The ad service's wrapper.</summary>
        protected ADSManager Ads()
        {
            GameObject ads = Obj("Ads");
            // Takes money and lifeManager from Arena and the chest from iController, so it needs
            // HiddenDefaults (or the scene's own chest) first.
            ADSManager manager = ads.Add<ADSManager>();
            manager.moneyManager = money;
            manager.lifemanager = lifeManager;
            manager.chest = iController.chest;
            return manager;
        }
    }
}
