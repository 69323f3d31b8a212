// Unity's part, and no more: sets the engine stand-in's paths, creates the object holding GameMain and runs
// frames. As the stand-in for screen and touch it prints what the open windows show (texts, buttons, toggles,
// input fields of the windows, by object path; "path#Method" for a handler that a prefab's button would call,
// followed by its parameter's type when it takes one; a stage scene's own message handlers; the texts of the common
// popups and each bubble tip as it shows) and, as the stand-in for the speakers, what each AudioSource plays; it
// takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UnityPlayer
{
    private const string Help = "commands: click PATH | click PATH#Method [ARG] | press PATH#Method | drag PATH DX DY | type PATH TEXT | run N | show | quit";

    // How many stand points the code of a stage scene reads (MSceneBehaviour.StandPlayerPosition[set].m_PlayerPosition,
    // one count a set): the world map's seven (WorldScene.FocusCamera(0..6)), the wedding party's five (WeddingOutScene
    // reads 0..4), the church's ten (WeddingInScene: the guests up to 8, the bride's effect at 9) and nine (the poses),
    // the dance room's five dancers' places and five wait tables (MSceneBehaviour: four seats and the judge's, at 4).
    private static readonly Dictionary<string, int[]> s_StandPoints = new Dictionary<string, int[]>
    {
        { "NewWorldMap", new[] { 7 } },
        { "MarryParty", new[] { 5 } },
        { "Church", new[] { 10, 9 } },
        { "New_house", new[] { 5, 5 } },
    };
    // The guild battle's stages in a stage scene (MSceneBehaviour's GVG stages and their battle and success effects, one
    // a stage of the battle's six): its window shows the stage controls over the scene that is loaded (the world, or a
    // challenge's dance stage), and each control reads its stage's parts there.
    private const int GVGStageCount = 6;
    private static readonly string[] s_GVGStageParts = { "m_GVGStages", "m_GVGSuccessEffect", "m_GVGBattleEffect" };
    private static readonly string[] s_UnityMessages = { "OnEnable", "OnDisable", "OnDestroy" };
    private static readonly HashSet<string> s_Bubbles = new HashSet<string>();

    public static void Main(string[] args)
    {
        Start();
        Run(30);
        Show();
        Console.WriteLine(Help);
        while (true)
        {
            Console.Write("> ");
            string line = Console.ReadLine();
            if (line == null)
            {
                break;
            }
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string cmd = words.Length > 0 ? words[0] : string.Empty;
            if (cmd == "quit")
            {
                break;
            }
            if (cmd == "click" || cmd == "type" || cmd == "drag")
            {
                // Unity runs its frames all the time: what came while the player idled is read before the touch
                Run(1);
            }
            if (cmd == "click" && words.Length > 1)
            {
                Console.WriteLine(Command(() => Click(words[1] + (words.Length > 2 ? " " + words[2] : string.Empty))) ? "clicked" : "nothing to click there");
            }
            else if (cmd == "press" && words.Length > 1)
            {
                // a key of the match pressed at this very frame: no frames run after it
                Console.WriteLine(Command(() => Click(words[1])) ? "pressed" : "nothing to press there");
                continue;
            }
            else if (cmd == "drag" && words.Length > 2)
            {
                // a swipe over a list by DX DY (a page list turns its page)
                string[] d = words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float dx = 0f, dy = 0f;
                bool moved = d.Length == 2 && float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                    && float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy);
                Console.WriteLine(moved && Command(() => UnityHost.Drag(UnityHost.Find(words[1]), new Vector2(dx, dy))) ? "dragged" : "nothing to drag there");
            }
            else if (cmd == "type" && words.Length > 1)
            {
                GameObject go = UnityHost.Find(words[1]);
                InputField field = go != null ? go.GetComponent<InputField>() : null;
                Console.WriteLine(field != null && Command(() => { UnityHost.SetInputText(field, words.Length > 2 ? words[2] : string.Empty); return true; }) ? "typed" : "no input field there");
            }
            else if (cmd == "run" && words.Length > 1 && int.TryParse(words[1], out int n))
            {
                Run(n);
                Show();
                continue;
            }
            else if (cmd != "show")
            {
                Console.WriteLine(Help);
                continue;
            }
            Run(90);
            Show();
        }
        ClientNet.DisconnectServer();
    }

    /// Sets the stand-in's paths and scene contents, and creates the object holding GameMain.
    public static void Start()
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Game_Data").Replace('\\', '/');
        UnityHost.SceneLoading = OnSceneLoading;
        new GameObject("GameMain").AddComponent<GameMain>();
    }

    /// Does what a typed command asks; an exception thrown by the game is logged and the game goes on, as in Unity.
    private static bool Command(Func<bool> command)
    {
        try
        {
            return command();
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            return true;
        }
    }

    // What a stage scene holds: its root with the scene behaviour, whose camera is the main camera, and the stand
    // points and guild battle stages its code reads; the world map's WorldScene, the tutorial stage's NoviceTeachScene.
    private static void OnSceneLoading(string scene)
    {
        if (scene == "EmptyScene")
        {
            return;
        }
        GameObject root = UnityHost.NewPlaceholder(scene);
        MSceneBehaviour behaviour = root.AddComponent<MSceneBehaviour>();
        behaviour.CurSceneCamera.tag = "MainCamera";
        if (s_StandPoints.TryGetValue(scene, out int[] counts))
        {
            for (int set = 0; set < counts.Length; set++)
            {
                StandPlayerPosition stand = behaviour.StandPlayerPosition[set];
                List<Transform> points = new List<Transform>(stand.m_PlayerPosition);
                while (points.Count < counts[set])
                {
                    GameObject point = new GameObject("m_PlayerPosition" + points.Count);
                    point.transform.SetParent(stand.transform, false);
                    points.Add(point.transform);
                }
                stand.m_PlayerPosition = points.ToArray();
            }
        }
        foreach (string field in s_GVGStageParts)
        {
            GameObject[] parts = new GameObject[GVGStageCount];
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = new GameObject(field + i);
                parts[i].transform.SetParent(root.transform, false);
            }
            typeof(MSceneBehaviour).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(behaviour, parts);
        }
        if (scene == "NewWorldMap")
        {
            root.AddComponent<WorldScene>();
        }
        if (scene == "Basketball")
        {
            root.AddComponent<NoviceTeachScene>();
        }
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            UnityHost.RunFrame();
            ShowBubbles();
            Thread.Sleep(5);
        }
    }

    // A bubble tip lasts two seconds: each is printed as it shows.
    private static void ShowBubbles()
    {
        if (CommonUI.Instance == null || CommonUI.Instance.BubbleTips == null)
        {
            return;
        }
        HashSet<string> shown = new HashSet<string>();
        foreach (TipItem tip in UnityHost.ActiveComponents<TipItem>(CommonUI.Instance.BubbleTips.gameObject))
        {
            string text = tip.GetComponentInChildren<Text>().text;
            string key = UnityHost.PathOf(tip.gameObject) + ": " + text;
            shown.Add(key);
            if (!s_Bubbles.Contains(key))
            {
                Console.WriteLine("  bubble " + text);
            }
        }
        s_Bubbles.Clear();
        s_Bubbles.UnionWith(shown);
    }

    /// "PATH" clicks as the EventSystem does; "PATH#Method [ARG]" calls a behaviour's handler (public or not, as
    /// SendMessage reaches it) on the object or the nearest object above it that has one, with the argument its
    /// prefab would pass: ARG converted to the parameter's type, the object's own component of the parameter's type
    /// (its Toggle turned on), or an empty event data.
    public static bool Click(string line)
    {
        int hash = line.IndexOf('#');
        while (hash >= 0 && (hash + 1 == line.Length || !char.IsLetter(line[hash + 1])))
        {
            hash = line.IndexOf('#', hash + 1);
        }
        GameObject go = UnityHost.Find(hash < 0 ? line : line.Substring(0, hash));
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        if (hash < 0)
        {
            return UnityHost.Click(go);
        }
        string[] call = line.Substring(hash + 1).Split(' ', 2);
        string arg = call.Length > 1 ? call[1] : null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Handler(mb.GetType(), call[0], arg != null);
                if (m != null)
                {
                    ParameterInfo[] p = m.GetParameters();
                    m.Invoke(mb, p.Length == 0 ? null : new[] { Argument(p[0].ParameterType, go, arg) });
                    return true;
                }
            }
        }
        return false;
    }

    private static MethodInfo Handler(Type type, string name, bool withArg)
    {
        MethodInfo found = null;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] p = m.GetParameters();
                if (m.Name != name || p.Length > 1 || (p.Length == 1 && !Passable(p[0].ParameterType)))
                {
                    continue;
                }
                if (p.Length == (withArg ? 1 : 0))
                {
                    return m;
                }
                if (p.Length == 1 && !Typed(p[0].ParameterType))
                {
                    found = found ?? m;
                }
            }
        }
        return found;
    }

    // What a prefab's event passes: a value typed after the handler, a component of the clicked object (a Toggle turned
    // on) or event data.
    private static bool Passable(Type type) => Typed(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(BaseEventData);

    private static bool Typed(Type type) => type.IsPrimitive || type == typeof(string);

    private static object Argument(Type type, GameObject go, string arg)
    {
        if (type == typeof(Toggle))
        {
            // the toggle as the tap leaves it: on (its group's others off), the handler being the call its event makes
            Toggle toggle = go.GetComponent<Toggle>();
            toggle.SetIsOnWithoutNotify(true);
            return toggle;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // a row's button passes its row: the clicked object's component of that type
            return go.GetComponent(type);
        }
        if (!Typed(type))
        {
            return new BaseEventData();
        }
        return type == typeof(bool) ? bool.Parse(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    public static void Show()
    {
        foreach (GameObject root in UnityHost.Roots())
        {
            if (!root.activeInHierarchy)
            {
                continue;
            }
            bool windows = root.name == "UIManager";
            foreach (AudioSource audio in UnityHost.ActiveComponents<AudioSource>(root))
            {
                if (audio.isPlaying)
                {
                    Console.WriteLine("  sound  " + UnityHost.PathOf(audio.gameObject) + ": " + audio.clip.name);
                }
            }
            foreach (MonoBehaviour mb in UnityHost.ActiveComponents<MonoBehaviour>(root))
            {
                string path = UnityHost.PathOf(mb.gameObject);
                bool scene = MSceneBehaviour.Current != null && mb.gameObject == MSceneBehaviour.Current.gameObject;
                if (!windows && !scene && !(mb is Text))
                {
                    continue;
                }
                if (mb is Text text && !string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine("  text   " + path + ": " + text.text);
                }
                else if (mb is Button)
                {
                    Console.WriteLine("  button " + path);
                }
                else if (mb is Toggle toggle)
                {
                    Console.WriteLine("  toggle " + path + ": " + (toggle.isOn ? "on" : "off"));
                }
                else if (mb is InputField input)
                {
                    Console.WriteLine("  input  " + path + ": " + input.text);
                }
                else if (mb is ScrollRect)
                {
                    Console.WriteLine("  scroll " + path);
                }
                else if (mb.GetType().Assembly == typeof(GameMain).Assembly)
                {
                    if (mb is UIWindow)
                    {
                        Console.WriteLine("window " + path);
                    }
                    // The windows' handlers that a prefab's control calls, and the stage scene's own message handlers.
                    foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] p = m.GetParameters();
                        bool listed = scene ? !m.IsPublic && p.Length == 0 && Array.IndexOf(s_UnityMessages, m.Name) < 0
                            : m.IsPublic && (p.Length == 0 || (p.Length == 1 && Passable(p[0].ParameterType)));
                        if (listed && m.Name.StartsWith("On") && m.ReturnType == typeof(void))
                        {
                            Console.WriteLine("  button " + path + "#" + m.Name + (p.Length == 1 ? " " + p[0].ParameterType.Name : string.Empty));
                        }
                    }
                }
            }
        }
    }
}
