// The start: does Unity's part for the game and no more. It creates the objects that the game's scenes would hold,
// runs the frame loop, and reads typed commands on standard input:
//   wait N | show [path] | call <object path or component type> <method> [args…] | quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValdaNo.Data;
using ValdaNo.Offices;
using ValdaNo.Services;
using ValdaNo.UI;

namespace ValdaNo.Host
{
    public static class Program
    {
        static readonly Assembly game = typeof(ValdaNo.Messaging.GameStateBus).Assembly;

        // The boot scene's objects.
        static readonly string[] bootScene = { "GameInitialization" };

        // "Core - Main Loop": every component that the code reaches through a static I; these first, for their Awake.
        static readonly string[] mainLoopFirst = { "GameCameras", "SteamSvc" };

        // Scene objects that no static I reaches.
        static readonly string[] mainLoopOthers = { "GameLifecycleManager", "TimelapseSvc", "TrendsManager", "GameServicesManager", "GameStateCommands" };

        // The office scenes: a level with a desk a seat; and the avatar models that AvatarSvc spawns in them.
        static readonly string[] officeScenes = { "Office - Garage", "Office - Loft", "Office - Lot" };
        const int avatarModels = 2;

        // The save window's slot widgets, as many as SavesSvc keeps.
        const int saveSlots = 5;

        // The window component that sits beside a GuiWindow that a manager references.
        static readonly string[,] besideWindows =
        {
            { "MainMenuUiManager", "mainMenu", "MainMenuWindow" },
            { "MainMenuUiManager", "dataCollection", "DataCollectionWindow" },
            { "MainMenuUiManager", "mainMenu", "NewGameWindow" },
            { "InGameUiManager", "naming", "NamingWindow" },
            { "InGameUiManager", "hudMenu", "InGameMenuWindow" },
        };

        // A part that sits inside a panel that the same manager references.
        static readonly string[,] insidePanels =
        {
            { "InGameUiManager", "quests", "hud" },
        };

        // A widget that sits inside a panel that a manager references.
        static readonly string[,] panelWidgets =
        {
            { "InGameUiManager", "hud", "PlayerStatsWidget" },
        };

        public static readonly string[] scenes = { "Core - UI", "Core - Office", "Core - Audio" };

        public static int Main()
        {
            Engine.realTime = true;
            Boot();
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Run(line))
                    break;
            }
            return 0;
        }

        public static void Boot()
        {
            foreach (var name in bootScene)
                Create(name);
            Engine.sceneBuilders["Core - Main Loop"] = BuildMainLoop;
        }

        static void BuildMainLoop()
        {
            Engine.besideTypes.Add(GameType("GuiPanel"));
            var singletons = game.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && (t.GetProperty("I", BindingFlags.Public | BindingFlags.Static)?.PropertyType ?? t.GetField("I", BindingFlags.Public | BindingFlags.Static)?.FieldType) == t)
                .Select(t => t.Name).Except(bootScene).OrderBy(n => Array.IndexOf(mainLoopFirst, n) is var i && i < 0 ? int.MaxValue : i).ThenBy(n => n);
            var created = new Dictionary<string, Component>();
            foreach (var name in singletons)
            {
                var component = created[name] = Create(name);
                if (component != null && name == "GameStateManager")
                    Set(component, "scenes", scenes.ToList());
                if (component != null && name == "DataSvc")
                    Set(component, "source", DataLibrary());
            }
            foreach (var name in mainLoopOthers)
                created[name] = Create(name);
            var avatars = (AvatarSvc)created["AvatarSvc"];
            var prefabs = new GameObject("prefabs");
            prefabs.SetActive(false);
            for (int i = 0; i < avatarModels * 2; i++)
            {
                var model = new GameObject("human" + i);
                model.transform.SetParent(prefabs.transform, false);
                model.AddComponent<Animator>();
                model.AddComponent<UnityEngine.AI.NavMeshAgent>();
                (i % 2 == 0 ? avatars.modelsMale : avatars.modelsFemale).Add(model.AddComponent<HumanModel>());
            }
            foreach (var scene in officeScenes)
                Engine.sceneBuilders[scene] = () => BuildOffice(scene);
            for (int i = 0; i < besideWindows.GetLength(0); i++)
            {
                var manager = created[besideWindows[i, 0]];
                var window = manager?.GetType().GetField(besideWindows[i, 1])?.GetValue(manager) as Component;
                var type = GameType(besideWindows[i, 2]);
                if (window != null && type != null)
                    window.gameObject.AddComponent(type);
            }
            var saveWindow = ((MainMenuUiManager)created["MainMenuUiManager"]).saveWindow;
            for (int i = 0; i < saveSlots; i++)
            {
                var slot = new GameObject("slot" + i);
                slot.transform.SetParent(saveWindow.transform, false);
                saveWindow.slots.Add(slot.AddComponent<SaveSlotWidget>());
                saveWindow.slots[i].slot = i;
            }
            for (int i = 0; i < panelWidgets.GetLength(0); i++)
            {
                var manager = created[panelWidgets[i, 0]];
                var widget = new GameObject(panelWidgets[i, 2]);
                widget.transform.SetParent(((Component)manager.GetType().GetField(panelWidgets[i, 1]).GetValue(manager)).transform, false);
                widget.AddComponent(GameType(panelWidgets[i, 2]));
            }
            for (int i = 0; i < insidePanels.GetLength(0); i++)
            {
                var manager = created[insidePanels[i, 0]];
                var part = (Component)manager.GetType().GetField(insidePanels[i, 1]).GetValue(manager);
                part.transform.SetParent(((Component)manager.GetType().GetField(insidePanels[i, 2]).GetValue(manager)).transform, false);
            }
        }

        static void BuildOffice(string scene)
        {
            var level = new GameObject(scene).AddComponent<OfficeLevel>();
            var office = DB.offices.First(o => (string)o["scene"] == scene);
            for (int i = 0; i < (int)office["seats"]; i++)
            {
                var desk = new GameObject("desk" + i);
                desk.transform.SetParent(level.transform, false);
                desk.AddComponent<SpawnPoint>();
                level.spawners.Add(desk.transform);
            }
        }

        // The FileLibrary asset: one packaged source a set folder under data/.
        public static ScriptableObject DataLibrary()
        {
            var library = ScriptableObject.CreateInstance(GameType("FileLibrary"));
            var sources = (System.Collections.IList)Activator.CreateInstance(library.GetType().GetField("sources").FieldType);
            foreach (var dir in Directory.GetDirectories(Application.dataPath).OrderBy(d => d))
            {
                if (!File.Exists(Path.Combine(dir, "set.json")))
                    continue;
                var source = ScriptableObject.CreateInstance(GameType("PackagedFileSource"));
                Set(source, "setId", Path.GetFileName(dir));
                Set(source, "relativePath", Path.GetRelativePath(AppDomain.CurrentDomain.BaseDirectory, dir));
                sources.Add(source);
            }
            Set(library, "sources", sources);
            return library;
        }

        public static bool Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            switch (words[0])
            {
                case "wait":
                    for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0 && !Application.quitRequested; n--)
                        Engine.Frame();
                    return !Application.quitRequested;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    return true;
                case "call":
                    Call(words.Skip(1).ToArray());
                    return !Application.quitRequested;
                case "quit":
                    return false;
            }
            Console.WriteLine("commands: wait N | show [path] | call <object path or component type> <method> [args…] | quit");
            return true;
        }

        static Component Create(string typeName)
        {
            var type = GameType(typeName);
            if (type == null)
            {
                Console.WriteLine($"[HOST] no component {typeName} in the game");
                return null;
            }
            return new GameObject(typeName).AddComponent(type);
        }

        static Type GameType(string name) => game.GetTypes().FirstOrDefault(t => t.Name == name);

        static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

        static IEnumerable<Component> AllComponents() =>
            Engine.AllObjects.SelectMany(g => g.GetComponentsInChildren<Component>(true));

        static bool Is(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
                if (type.Name == name)
                    return true;
            return false;
        }

        static GameObject FindPath(string path)
        {
            var parts = path.Split('/', 2);
            var root = Engine.AllObjects.FirstOrDefault(g => g.name == parts[0]);
            return parts.Length == 1 || root == null ? root : root.transform.Find(parts[1])?.gameObject;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        // The text stand-in for the screen: active windows and panels with their texts, toggles and buttons.
        static void Show(string path)
        {
            var roots = path == null ? Engine.AllObjects : new[] { FindPath(path) }.Where(g => g != null);
            foreach (var root in roots)
                Show(root.transform, 0);
        }

        static void Show(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            var pad = new string(' ', depth * 2);
            foreach (var c in t.GetComponents<Component>())
            {
                var line = Describe(c);
                if (line != null)
                    Console.WriteLine($"{pad}{line}   <{PathOf(t)}>");
            }
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), depth + 1);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                case TMPro.TMP_Text text: return $"\"{text.text}\"";
                case UnityEngine.UI.Toggle toggle: return $"[{(toggle.isOn ? "x" : " ")}] {c.name}{(toggle.interactable ? "" : " (disabled)")}";
                case UnityEngine.UI.Button button: return $"({c.name}){(button.interactable ? "" : " (disabled)")}";
            }
            return Is(c.GetType(), "GuiPanel") ? $"== {c.GetType().Name} {c.name}" : null;
        }

        // What a click on a control wired to that public method does.
        static void Call(string[] words)
        {
            if (words.Length < 2)
            {
                Console.WriteLine("call <object path or component type> <method> [args…]");
                return;
            }
            var args = words.Skip(2).ToArray();
            var candidates = FindPath(words[0])?.GetComponents<Component>() ?? AllComponents().Where(c => Is(c.GetType(), words[0]))
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).ToArray();
            foreach (var c in candidates)
            {
                // A last text argument takes the rest of the line (a name with spaces).
                var method = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == words[1] && (m.GetParameters().Length == args.Length || m.GetParameters().Length is var n
                        && n > 0 && n < args.Length && m.GetParameters()[n - 1].ParameterType == typeof(string)));
                if (method == null)
                    continue;
                var count = method.GetParameters().Length;
                if (count < args.Length)
                    args = args.Take(count - 1).Append(string.Join(" ", args.Skip(count - 1))).ToArray();
                var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                try
                {
                    var result = method.Invoke(c, values);
                    if (method.ReturnType != typeof(void) && !(result is Awaitable))
                        Console.WriteLine($"[HOST] {words[1]} = {result}");
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            var member = args.Length == 0 ? candidates.Select(c => (c, c.GetType().GetMember(words[1]).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo))).FirstOrDefault(p => p.Item2 != null) : default;
            if (member.Item2 != null)
                Console.WriteLine($"[HOST] {words[1]} = {(member.Item2 as FieldInfo)?.GetValue(member.c) ?? (member.Item2 as PropertyInfo)?.GetValue(member.c)}");
            else
                Console.WriteLine($"[HOST] nothing at '{words[0]}' has a public method {words[1]} taking {args.Length} argument(s)");
        }

        // A component argument is given as its object path.
        static object Convert(string text, Type type) =>
            typeof(Component).IsAssignableFrom(type) ? FindPath(text)?.GetComponent(type) : type.IsEnum ? Enum.Parse(type, text, true) : System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
