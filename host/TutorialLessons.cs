using UnityEngine;
using static GameHost.SceneKit;

namespace GameHost
{
    /// <summary>
    /// The tutorial's lesson prefabs, in order; the player of each lesson is its first creature.
    /// 0: grow to 650 by eating food; 1: eat the small creature before the hunter eats you (being
    /// eaten repeats the lesson); 2: touch the hazard, which splits you.
    /// </summary>
    public static class TutorialLessons
    {
        public static GameObject[] Build()
        {
            GameObject part = Prefabs.Creature("MyPart", Prefabs.Kind.MyPart, typeof(SkinController));

            GameObject grow = Asset("Lesson.Grow");
            Player(grow, part);
            for (int i = 0; i < 24; i++)
            {
                float angle = i * Mathf.PI / 12f;
                Prefabs.FoodItem(grow.transform, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * (1.5f + i % 3));
            }

            GameObject eat = Asset("Lesson.Eat");
            Player(eat, part);
            GameObject prey = Obj("Prey", eat.transform);
            prey.transform.localPosition = new Vector3(3f, 0f);
            prey.Add<Rigidbody2D>();
            Circle(prey, 0.5f);
            Circle(Obj("PlayerFood", prey.transform, "PlayerFood"), 0.1f);
            PlayerControl preyControl = prey.Add<PlayerControl>();
            preyControl.isBot = true;
            preyControl.isTutorial = true;
            GameObject hunter = Prefabs.Creature("Hunter", Prefabs.Kind.Bot, typeof(SkinController), null, null, true);
            hunter.transform.SetParent(eat.transform, false);
            hunter.transform.localPosition = new Vector3(-10f, 6f);

            GameObject hazard = Asset("Lesson.Hazard");
            Player(hazard, part);
            LetController let = Prefabs.Let("Let", hazard.transform, new Vector3(3f, 0f), null);
            let.isTutorial = true;

            return new[] { grow, eat, hazard };
        }

        static void Player(GameObject lesson, GameObject part)
        {
            GameObject player = Prefabs.Creature("TutorialPlayer", Prefabs.Kind.Player, typeof(SkinController), part, null, true);
            player.transform.SetParent(lesson.transform, false);
        }
    }
}
