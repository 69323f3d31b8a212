// Unity's part, and no more: sets the engine stand-in's paths, creates the object holding GameMain and runs
// frames. As the stand-in for screen and touch it prints what the open windows show (texts, buttons, toggles,
// input fields of the windows, by object path; "path#Method" for a handler that a prefab's button would call;
// the texts of the common popups) and takes typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class UnityPlayer
{
    private const string Help = "commands: click PATH | click PATH#Method | type PATH TEXT | run N | show | quit";

    // How many stand points the code of a stage scene reads (MSceneBehaviour.StandPlayerPosition[set].m_PlayerPosition,
    // one count a set): the world map's seven (WorldScene.FocusCamera(0..6)), the wedding party's five (WeddingOutScene
    // reads 0..4), the church's ten (WeddingInScene: the guests up to 8, the bride's effect at 9) and nine (the poses).
    private static readonly Dictionary<string, int[]> s_StandPoints = new Dictionary<string, int[]>
    {
        { "NewWorldMap", new[] { 7 } },
        { "MarryParty", new[] { 5 } },
        { "Church", new[] { 10, 9 } },
    };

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
            else if (cmd == "click" && words.Length > 1)
            {
                Console.WriteLine(Click(words[1] + (words.Length > 2 ? " " + words[2] : string.Empty)) ? "clicked" : "nothing to click there");
            }
            else if (cmd == "type" && words.Length > 1)
            {
                GameObject go = UnityHost.Find(words[1]);
                InputField field = go != null ? go.GetComponent<InputField>() : null;
                if (field != null)
                {
                    UnityHost.SetInputText(field, words.Length > 2 ? words[2] : string.Empty);
                }
                Console.WriteLine(field != null ? "typed" : "no input field there");
            }
            else if (cmd == "run" && words.Length > 1 && int.TryParse(words[1], out int n))
            {
                Run(n);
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

    // What a stage scene holds: its root with the scene behaviour, whose camera is the main camera, and the stand
    // points its code reads; the world map's WorldScene, the tutorial stage's NoviceTeachScene.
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
            Thread.Sleep(5);
        }
    }

    public static bool Click(string path)
    {
        int hash = path.LastIndexOf('#');
        if (hash >= 0 && (hash + 1 == path.Length || !char.IsLetter(path[hash + 1])))
        {
            hash = -1;
        }
        GameObject go = UnityHost.Find(hash < 0 ? path : path.Substring(0, hash));
        if (go == null || !go.activeInHierarchy)
        {
            return false;
        }
        if (hash < 0)
        {
            return UnityHost.Click(go);
        }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethod(path.Substring(hash + 1), Type.EmptyTypes);
            if (m != null)
            {
                m.Invoke(mb, null);
                return true;
            }
        }
        return false;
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
            foreach (MonoBehaviour mb in UnityHost.ActiveComponents<MonoBehaviour>(root))
            {
                string path = UnityHost.PathOf(mb.gameObject);
                if (!windows && !(mb is Text))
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
                else if (mb.GetType().Assembly == typeof(GameMain).Assembly)
                {
                    if (mb is UIWindow)
                    {
                        Console.WriteLine("window " + path);
                    }
                    foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name.StartsWith("On") && m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
                        {
                            Console.WriteLine("  button " + path + "#" + m.Name);
                        }
                    }
                }
            }
        }
    }
}
