using System;
using UnityEngine;
using UnityEngine.UI;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The prefab assets the scenes share: creatures (player, bot, split part, shot part), food,
    /// pickups and the bullet, laid out as the code reads them: the food trigger ("PlayerFood") at
    /// child 0, the body's renderer at child 1, the name at child 2, the bot's brain (BotController)
    /// at child 3 and the skin last (child 4 on a bot, child 3 on the player).
    /// </summary>
    public static class Prefabs
    {
        public enum Kind { Player, Bot, ShotPart, MyPart }

        public static GameObject Food()
        {
            GameObject food = Asset("Food");
            FoodParts(food);
            return food;
        }

        /// <summary>A piece of food placed in a prefab (a tutorial lesson).</summary>
        public static void FoodItem(Transform parent, Vector3 position)
        {
            GameObject food = Obj("Food", parent);
            food.transform.localPosition = position;
            food.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            FoodParts(food);
        }

        static void FoodParts(GameObject food)
        {
            Render(food);
            GameObject trigger = Obj("FoodTrigger", food.transform, "Food");
            Circle(trigger, 0.5f);
            trigger.Add<FoodController>();
        }

        public static GameObject Pickup(StuffType type)
        {
            GameObject pickup = Asset(type.ToString(), type == StuffType.Coin ? "Coin" : "Evo");
            Circle(pickup, 0.3f);
            pickup.Add<StuffController>().type = type;
            return pickup;
        }

        public static GameObject Bullet()
        {
            GameObject bullet = Asset("Bullet", "Bullet");
            Circle(bullet, 0.2f);
            bullet.Add<BulletController>().speed = 0.15f;
            return bullet;
        }

        /// <summary>A hazard with a skin per level; it returns to point (itself when none).</summary>
        public static LetController Let(string name, Transform parent, Vector3 localPosition, Transform point)
        {
            GameObject let = Obj(name, parent);
            let.transform.localPosition = localPosition;
            let.Add<Rigidbody2D>();
            Circle(let, 1f);
            GameObject[] skins = new GameObject[5];
            for (int s = 0; s < 5; s++) skins[s] = Obj("Skin" + (s + 1), let.transform, null, false);
            LetController controller = let.Add<LetController>();
            controller.power = 3f;
            controller.rotateSpeed = 30f;
            controller.skins = skins;
            controller.returningOptions = new LetController.ReturningOptions { point = point != null ? point : let.transform, pointRadius = 0.5f };
            Sound(let, 1);
            return controller;
        }

        /// <summary>
        /// A creature. skin is the skin component of the scene: SkinController, SE_Skin or
        /// Soccer_Skin. part is the split part's prefab and shot the shot's prefab (for player and
        /// bot).
        /// </summary>
        public static GameObject Creature(string name, Kind kind, Type skin, GameObject part = null, GameObject shot = null, bool tutorial = false)
        {
            string tag = kind == Kind.Player ? "Player" : kind == Kind.Bot ? "Bot" : kind == Kind.ShotPart ? "SubPart" : "MyPart";
            GameObject root = Asset(name, tag);
            root.Add<Rigidbody2D>();
            Circle(root, 0.5f);

            GameObject foodTrigger = Obj("PlayerFood", root.transform, "PlayerFood");
            Circle(foodTrigger, 0.1f);
            GameObject body = Obj("Body", root.transform);
            Renderer bodyRenderer = Render(body);
            Text nameText = Label("Name", root.transform, kind == Kind.Bot ? "" : "PLAYER");
            GameObject brain = kind == Kind.Bot ? Obj("Brain", root.transform) : null;
            GameObject skinRoot = Obj("Skin", root.transform);
            Animator skinAnimator = skinRoot.Add<Animator>();

            if (kind == Kind.MyPart)
            {
                root.Add<PlayerSubpartController>();
            }
            else
            {
                PlayerControl control = root.Add<PlayerControl>();
                control.isBot = kind == Kind.Bot;
                control.isSubPart = kind == Kind.ShotPart;
                control.isTutorial = tutorial;
                control.partOfMePref = part;
                control.colorOptions = new PlayerControl.ColorOptions { obj = body, name = nameText };
                control.defaultCamSize = 5f;
                control.sizeStep = 0.004f;
            }

            PredatorController predator = root.Add<PredatorController>();
            predator.isTutorial = tutorial;
            predator.type = kind == Kind.Player ? ControlType.Player : kind == Kind.Bot ? ControlType.Bot : kind == Kind.ShotPart ? ControlType.SubPart : ControlType.MyPart;

            if (kind == Kind.Player || kind == Kind.Bot)
            {
                SkillsController skills = root.Add<SkillsController>();
                skills.divide = new Divide { cooldown = 3f, minMass = 100f, divideForce = 2f };
                skills.shot = new Shot { pref = shot, cooldown = 2f, force = 8f, lifeTime = 1f };
                skills.teleport = new Teleport { cooldown = 5f, immortalTime = 3f };
            }

            SkinController skinController = (SkinController)root.AddComponent(skin);
            skinController.sort = bodyRenderer;
            skinController.generateByParent = kind == Kind.ShotPart || kind == Kind.MyPart;
            SkinType[] types = (SkinType[])Enum.GetValues(typeof(SkinType));
            skinController.skins = new GameObject[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                skinController.skins[i] = Obj(types[i].ToString(), skinRoot.transform, null, false);
            }

            root.Add<EatEvent_Animation>().anim = skinAnimator;
            Sound(root, 2);

            if (brain != null)
            {
                BotController bot = brain.Add<BotController>();
                bot.viewRadius = 6f;
            }

            return root;
        }

        /// <summary>Player, bot and their parts for a scene with the given skin component.</summary>
        public static void Creatures(Type skin, bool bullets, out GameObject player, out GameObject bot)
        {
            GameObject part = Creature("MyPart", Kind.MyPart, skin);
            GameObject shot = bullets ? Bullet() : Creature("ShotPart", Kind.ShotPart, skin);
            player = Creature("Player", Kind.Player, skin, part, shot);
            bot = Creature("Bot", Kind.Bot, skin, part, shot);
        }
    }
}
