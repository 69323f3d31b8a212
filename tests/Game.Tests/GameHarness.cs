using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every class in the "Game" collection shares the one server and the game's static modules, so no
/// two tests may run at the same time.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// Starts the server stand-in on a free loopback port and the game as the player does, once a test run
/// (the game's modules are statics); each later Start logs out back to the select-server window.
public static class GameHarness
{
    /// <summary>
    /// Created once per test process. Non-null means the game is already running, so later calls to
    /// Start log out instead of launching again.
    /// </summary>
    private static Server s_Server;
    private static int s_Accounts;

    public static Server Server
    {
        get { return s_Server; }
    }

    public static void Start()
    {
        if (s_Server == null)
        {
            // Deletes whatever an earlier run saved, so the game starts without it.
            string dir = Path.Combine(AppContext.BaseDirectory, "TestPersistentData");
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            // Set before UnityPlayer.Start so the game reads and writes under the test folder from
            // its first frame.
            Application.persistentDataPath = dir;
            // Port 0 lets the system choose a free port; Port gives the real number once Start has
            // run.
            s_Server = new Server(0);
            s_Server.Start();
            UnityPlayer.Start();
            // Written after both starts: the port exists only once the server listens, and the
            // game's first listed server must then name it.
            SystemSetting.ServerList[0].m_ServerPort = s_Server.Port;
        }
        else
        {
            // A room still loading finishes first: logging out half way through leaves its flag set for good.
            RunUntil(() => !WaitRoomLogic.waitRoomlogic.m_IsCreatingRoom, 300);
            GameMain.maingame.LogoutGame();
        }
        // Either way, a test begins on the select-server window.
        Assert.True(RunUntil(() => Window<SelectServerControl>() != null));
    }

    public static string NewAccount()
    {
        // The process id keeps names apart between runs and the counter keeps them apart within
        // one, e.g. "acc4321_3" for the third account. EnterWorld keeps only the last six
        // characters.
        return "acc" + Environment.ProcessId + "_" + (++s_Accounts);
    }

    /// Runs frames until done, for maxFrames frames and at least a few seconds of wall time, so that a loaded
    /// machine's slower answers still come in time.
    public static bool RunUntil(Func<bool> done, int maxFrames = 600)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Stops only when both limits are reached. 600 frames with a 2 ms sleep take about 1.2 s,
        // so the 10 s floor usually decides.
        for (int i = 0; i < maxFrames || clock.ElapsedMilliseconds < 10000; i++)
        {
            if (done())
            {
                return true;
            }
            UnityHost.RunFrame();
            Thread.Sleep(2);
        }
        // One last check after the final frame, so an answer handled on that frame still counts.
        return done();
    }

    public static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            UnityHost.RunFrame();
            Thread.Sleep(2);
        }
    }

    public static T Window<T>() where T : Component
    {
        List<T> list = UnityHost.ActiveComponents<T>();
        // Null stands for "not open". Callers wait on it rather than failing at once.
        return list.Count > 0 ? list[0] : null;
    }

    public static T Field<T>(object owner, string name)
    {
        // Reads private fields by name. A misspelt name returns no FieldInfo and the call throws.
        // Private fields declared on a base class are not found.
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    public static bool Shows(string text)
    {
        return UnityHost.ActiveComponents<Text>().Exists(t => t.text != null && t.text.Contains(text));
    }

    /// What the background music plays: its clip's name, or null when nothing plays.
    public static string BgMusic()
    {
        GameObject music = GameObject.Find("BgMusicManager");
        // A source that exists but is stopped reads as null, the same as no music object.
        return music != null && music.GetComponent<AudioSource>().isPlaying ? music.GetComponent<AudioSource>().clip.name : null;
    }

    /// The text that the tips table holds for a key, filled with args; fails when the table has no row for the key.
    public static string Tip(string key, params object[] args)
    {
        string text = SystemTips.GetTipsContent(key, args);
        // A result equal to the key means the table has no row for it.
        Assert.NotEqual(key, text);
        return text;
    }

    public static void EnterServer()
    {
        Start();
        // Sessions already open are noted, so only one opened by this entry satisfies the wait.
        List<ClientSession> before = Server.Sessions();
        Window<SelectServerControl>().OnEnterGame();
        Assert.True(RunUntil(() => Window<LoginControl>() != null && Server.Sessions().Exists(s => !before.Contains(s))));
    }

    /// The server gives the main player count of an item (none before) and the bag shows them.
    public static void GiveMe(int itemId, int count)
    {
        ItemModule.Give(Server.SessionOf(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId), itemId, count);
        // Waits for an exact count, so the bag must hold none of the item beforehand.
        Assert.True(RunUntil(() => ItemBagLogic.Instance.GetItemCount(itemId) == count));
    }

    /// Claims the compensation in the world window as a new player does: the G and M coins the game gives a new role.
    public static void ClaimCompensation()
    {
        // The list must be filled before the click, or there is nothing to claim.
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null && ActivityLogic.Instance.GetActivityData().CompensateData.GetCompensateList().Count > 0));
        WorldUIControl world = Window<WorldUIControl>();
        world.OnClickCompensate();
        // This field is filled only after OnClickCompensate; the name is spelt as the control
        // declares it.
        Assert.True(RunUntil(() => Field<CompensateRewardControl>(world, "m_CompenstateRewardControl") != null));
        Field<CompensateRewardControl>(world, "m_CompenstateRewardControl").OnClickReceiveBtn();
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyG > 0));
    }

    public static void Login(string account, string password)
    {
        LoginControl login = Window<LoginControl>();
        UnityHost.SetInputText(Field<InputField>(login, "m_InputAccount"), account);
        UnityHost.SetInputText(Field<InputField>(login, "m_InputPassword"), password);
        login.OnLogin();
    }

    public static void CreateRole(string name)
    {
        CreateRoleControl create = Window<CreateRoleControl>();
        UnityHost.SetInputText(Field<InputField>(create, "m_InputName"), name);
        create.OnCreateRole();
    }

    /// Enters the world with a new account and role; returns the role's name.
    public static string EnterWorld()
    {
        EnterServer();
        string account = NewAccount();
        Login(account, "pw");
        Assert.True(RunUntil(() => Window<CreateRoleControl>() != null));
        // E.g. account "acc4321_3" gives role "R4321_3". Accounts whose last six characters match
        // would ask for the same name.
        CreateRole("R" + account.Substring(account.Length - 6));
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        // Reads the name from the server's records, not the one typed.
        return Server.Data.Roles[Server.Data.Accounts[account].RoleId].Name;
    }
}
