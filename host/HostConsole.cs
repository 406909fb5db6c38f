using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// Unity's part: registers the scenes, loads the first one and runs the typed commands, one a
    /// line: frames N | axis X Y | key NAME | click BUTTON [N] | type FIELD TEXT |
    /// send OBJECT METHOD ARG | load SCENE | state | quit.
    /// </summary>
    public class HostConsole
    {
        readonly TextWriter output;

        public HostConsole(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>How many scenes were built: a command that loaded one plays its first frame.</summary>
        static int scenesBuilt;

        public static void RegisterScenes()
        {
            Register("Evolution", EvolutionScene.Build);
            Register("SoccerEvent", SoccerScene.Build);
            Register("SkeletonEvent", SkeletonScene.Build);
            Register("VK", WebScene.Build);
        }

        static void Register(string name, Action build)
        {
            SceneManager.Register(name, () =>
            {
                SceneKit.Screens.Clear();
                scenesBuilt++;
                build();
            });
        }

        /// <summary>Sets the device up: a fresh engine, the platform, language, random seed and the
        /// PlayerPrefs file.</summary>
        public void Setup(bool webgl, SystemLanguage language, int seed, string prefs)
        {
            Engine.Reset();
            RegisterScenes();
            Application.platform = webgl ? RuntimePlatform.WebGLPlayer : RuntimePlatform.Android;
            Application.systemLanguage = language;
            UnityEngine.Random.InitState(seed);
            if (prefs != null) PlayerPrefs.Load(prefs);
        }

        /// <summary>Runs one command. Returns false once the game is to end.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                switch (words[0])
                {
                    case "frames": Frames(int.Parse(words[1])); break;
                    case "axis":
                        Input.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                        Input.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        Frames(1);
                        break;
                    case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
                    case "type": Type(words[1], Rest(line, 2)); break;
                    case "send": Send(words[1], words[2], Rest(line, 3)); break;
                    case "load": Load(words[1]); break;
                    case "state": State(); break;
                    case "quit": Quit(); return false;
                    default: output.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException
                || e is InvalidCastException || e is OverflowException)
            {
                output.WriteLine("Bad command: " + line.Trim());
            }
            if (Engine.QuitRequested)
            {
                Quit();
                return false;
            }
            return true;
        }

        /// <summary>What follows the first words of the line, spaces kept.</summary>
        static string Rest(string line, int words)
        {
            int i = 0;
            for (int w = 0; w < words; w++)
            {
                while (i < line.Length && line[i] == ' ') i++;
                while (i < line.Length && line[i] != ' ') i++;
            }
            return i < line.Length ? line.Substring(i + 1) : "";
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>Loads a scene and plays its first frame.</summary>
        public void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Engine.Flush();
            Frames(1);
        }

        /// <summary>After a command that ran between frames: pending destroys take effect, and a
        /// scene it loaded plays its first frame.</summary>
        void Settle(int builtBefore)
        {
            Engine.Flush();
            if (scenesBuilt != builtBefore)
            {
                Frames(1);
            }
        }

        public void Quit()
        {
            Engine.Quit();
        }

        /// <summary>Presses the Nth active, interactable button of that name.</summary>
        public bool Click(string name, int index = 1)
        {
            Button button = Pressable().Where(b => b.name == name).Skip(index - 1).FirstOrDefault();
            if (button == null)
            {
                output.WriteLine("No button to press: " + name);
                return false;
            }
            int built = scenesBuilt;
            button.onClick.Invoke();
            Settle(built);
            return true;
        }

        void Type(string field, string text)
        {
            InputField input = Engine.Objects.Where(o => o.activeInHierarchy && o.name == field)
                .Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
            if (input == null)
            {
                output.WriteLine("No field: " + field);
                return;
            }
            input.text = text;
        }

        /// <summary>A message, as SendMessage delivers it: the method of that name on the object's
        /// scripts, with the argument converted to its parameter. Only what the page and the device
        /// send: the page's answers to "[VKManager]" on WebGL, and the app's OnApplicationPause.</summary>
        void Send(string objectName, string method, string argument)
        {
            bool fromPage = Application.platform == RuntimePlatform.WebGLPlayer && objectName == "[VKManager]" && method.StartsWith("Receive_");
            if (!fromPage && method != "OnApplicationPause")
            {
                output.WriteLine("Neither the page nor the device sends " + method + " to " + objectName);
                return;
            }
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                output.WriteLine("No object: " + objectName);
                return;
            }
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info == null) continue;
                ParameterInfo[] parameters = info.GetParameters();
                object[] args = parameters.Length == 0 ? new object[0]
                    : new[] { parameters[0].ParameterType == typeof(object) ? argument : Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
                int built = scenesBuilt;
                try
                {
                    info.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                Settle(built);
                return;
            }
            output.WriteLine("No method " + method + " on " + objectName);
        }

        public static IEnumerable<Button> Pressable()
        {
            return Engine.Objects.Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<Button>())
                .Where(b => b != null && b.interactable);
        }

        /// <summary>The host's screen: the scene and the player's numbers, the active screens with
        /// their texts, and the buttons that can be pressed.</summary>
        public void State()
        {
            GameManager gm = GameManager.instance;
            MoneyManager money = MoneyManager.instance;
            string line = "scene " + SceneManager.GetActiveScene().name;
            if (gm != null)
            {
                string mass = gm.player != null ? gm.player.GetComponent<PlayerControl>().mass.ToString("0.#", CultureInfo.InvariantCulture) : "-";
                line += " | level " + gm.level + " stage " + gm.stage + " | mass " + mass + " | lives " + gm.lifes + "/" + gm.maxLifes
                    + " | shots " + gm.shootCount + " | teleports " + gm.teleportCount + (gm.paused ? " | paused" : "");
            }
            if (money != null) line += " | coins " + money.coins + " | evo points " + money.evoPoints;
            output.WriteLine(line);

            foreach (KeyValuePair<string, GameObject> screen in SceneKit.Screens)
            {
                if (screen.Value == null || !screen.Value.activeInHierarchy) continue;
                string texts = string.Join(" | ", Texts(screen.Value.transform).Where(t => t.Length > 0));
                output.WriteLine("screen " + screen.Key + (texts.Length > 0 ? ": " + texts : ""));
            }
            output.WriteLine("buttons: " + string.Join(", ", Pressable().Select(b => b.name)));
        }

        static IEnumerable<string> Texts(Transform parent)
        {
            foreach (Transform child in parent)
            {
                if (!child.gameObject.activeSelf) continue;
                Text text = child.GetComponent<Text>();
                if (text != null) yield return text.text;
                if (child.GetComponent<Button>() != null || child.GetComponent<UI_ShopItem>() != null || child.childCount > 0)
                {
                    foreach (string inner in Texts(child)) yield return inner;
                }
            }
        }
    }
}
