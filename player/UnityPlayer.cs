// Unity's part, and no more: sets the engine stand-in's paths, creates the object holding GameMain and runs
// frames. As the stand-in for screen and touch it prints what the open windows show (texts, buttons, toggles,
// input fields of the windows, by object path; "path#Method" for a handler that a prefab's button would call;
// the texts of the common popups) and takes typed commands.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class UnityPlayer
{
    private const string Help = "commands: click PATH | click PATH#Method | press PATH#Method | type PATH TEXT | run N | show | quit";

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
            else if (cmd == "press" && words.Length > 1)
            {
                // a key of the match pressed at this very frame: no frames run after it
                Console.WriteLine(Click(words[1]) ? "pressed" : "nothing to press there");
                continue;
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

    // What a stage scene holds: its root with the scene behaviour, and the world's buildings in the world map.
    private static void OnSceneLoading(string scene)
    {
        if (scene == "EmptyScene")
        {
            return;
        }
        GameObject root = UnityHost.NewPlaceholder(scene);
        root.AddComponent<MSceneBehaviour>();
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
