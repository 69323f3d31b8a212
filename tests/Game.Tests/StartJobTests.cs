/*
 * End-to-end tests that drive the client's start flow through the GameHarness helpers: choosing a
 * server, logging in (normal and guest), creating a role, entering the world, switching lines,
 * toggling settings and switching accounts. Each test reaches a starting window with Start,
 * EnterServer or EnterWorld, then calls UI handlers directly. RunUntil then advances the game
 * until a predicate holds. Assertions check both what the screen shows and the harness server's
 * state in Server.Data, so a test passes only when client and server agree.
 */
using System.Linq;
using Protocols;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>
/// xUnit does not run tests in one collection in parallel, and these tests share static state such
/// as SystemSetting.ServerList and the harness Server.
/// </summary>
[Collection("Game")]
public class StartJobTests
{
    [Fact]
    public void ChooseServerListsTheSettingAndConnects()
    {
        Start();
        SelectServerControl select = Window<SelectServerControl>();
        select.OnShowServerList();
        // Advances two frames so the shown list has its rows before they are searched; rows whose
        // m_ServerInfo is null are skipped.
        RunFrames(2);
        ServerItem row = UnityHost.ActiveComponents<ServerItem>().Find(i => i.m_ServerInfo != null);
        Assert.True(Shows("(Smooth)"));
        row.OnSelectServer();
        // Selecting the row must put the first configured server's name on screen, so the row
        // found is expected to be ServerList[0].
        Assert.True(Shows(SystemSetting.ServerList[0].m_ServerName));
        // The session count is taken before entering so the later assertion proves exactly one new
        // connection was opened.
        int sessions = Server.Sessions().Count;
        select.OnEnterGame();
        Assert.True(RunUntil(() => Window<LoginControl>() != null));
        Assert.Equal(sessions + 1, Server.Sessions().Count);
    }

    [Fact]
    public void AServerListedByItsHostNameConnectsAndANameNotFoundFails()
    {
        Start();
        try
        {
            // Rewrites the first entry's address in place; the finally block puts an address back
            // so later tests in the collection can still connect.
            SystemSetting.ServerList[0].m_ServerIp = "localhost";
            Window<SelectServerControl>().OnEnterGame();
            Assert.True(RunUntil(() => Window<LoginControl>() != null));
            // Start is called again to return to the server window before the second attempt.
            Start();
            SystemSetting.ServerList[0].m_ServerIp = "no-such-host.invalid";
            Window<SelectServerControl>().OnEnterGame();
            // Tip looks up the text for a key; the failed lookup is detected by waiting for that
            // text, not by a window change.
            Assert.True(RunUntil(() => Shows(Tip("Net_ConnectFailed"))));
        }
        finally
        {
            // Runs whether or not the assertions above failed, leaving ServerList[0] at 127.0.0.1.
            SystemSetting.ServerList[0].m_ServerIp = "127.0.0.1";
        }
    }

    [Fact]
    public void LoginCreatesANewAccountThenAsksForARole()
    {
        EnterServer();
        string account = NewAccount();
        // Remember-account is on and remember-password off, so after login the account is saved
        // and the stored password is empty.
        Window<LoginControl>().OnChangeRemeberAccountState(true);
        Window<LoginControl>().OnChangeRemeberPwdState(false);
        Login(account, "secret");
        Assert.True(RunUntil(() => Window<CreateRoleControl>() != null));
        // Logging in with an unknown account creates it on the server with the password given.
        Assert.Equal("secret", Server.Data.Accounts[account].Password);
        Assert.Equal(account, PlayerSetting.Account);
        Assert.Equal(string.Empty, PlayerSetting.AccountPwd);
        // The file-mode check runs only off Windows and expects the settings file to be readable
        // and writable by its owner alone.
        if (!System.OperatingSystem.IsWindows())
        {
            Assert.Equal(System.IO.UnixFileMode.UserRead | System.IO.UnixFileMode.UserWrite, System.IO.File.GetUnixFileMode(Application.persistentDataPath + "/PlayerSetting.txt"));
        }
    }

    [Fact]
    public void GuestLoginMakesANewGuestAccountThenAsksForARole()
    {
        EnterServer();
        int accounts = Server.Data.Accounts.Count;
        // The quick-login handler asks for confirmation in the tips box, which is answered yes
        // below.
        Window<LoginControl>().OnClickQuickLogic();
        Assert.True(RunUntil(() => Shows(Tip("LoginIn_Tourist"))));
        CommonUI.Instance.TipsBox.OnClickYes();
        Assert.True(RunUntil(() => Window<CreateRoleControl>() != null));
        Assert.Equal(accounts + 1, Server.Data.Accounts.Count);
        // The role name is "G" plus the second '_'-separated part of a new account string.
        CreateRole("G" + NewAccount().Split('_')[1]);
        // Entering the world passes an explicit limit of 900 to RunUntil.
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        Assert.StartsWith("guest", Server.Data.Roles[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId].Account);
    }

    [Fact]
    public void WrongPasswordShowsItsTips()
    {
        EnterServer();
        string account = NewAccount();
        Server.Data.Accounts.Add(account, new GameServer.AccountData { Name = account, Password = "right" });
        Login(account, "wrong");
        string tips = Tip("Error_Password_Check_Failed");
        // Checks that the key resolved to real text, so the Shows check cannot pass on the bare
        // key.
        Assert.NotEqual("Error_Password_Check_Failed", tips);
        Assert.True(RunUntil(() => Shows(tips)));
        Assert.Null(Window<CreateRoleControl>());
    }

    [Fact]
    public void EmptyAccountIsRefusedByTheWindow()
    {
        EnterServer();
        int accounts = Server.Data.Accounts.Count;
        Login(string.Empty, "pw");
        string tips = Tip("Login_MainEmptyAcc");
        Assert.NotEqual("Login_MainEmptyAcc", tips);
        Assert.True(RunUntil(() => Shows(tips)));
        // An unchanged account count shows that the refused login created nothing on the server.
        Assert.Equal(accounts, Server.Data.Accounts.Count);
    }

    [Fact]
    public void CreateRoleStoresItAndASecondLoginSelectsIt()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        Assert.NotNull(role);
        EnterServer();
        // A second login for the same account must go straight to the world and select the stored
        // role, skipping role creation.
        Login(role.Account, "pw");
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        Assert.Equal(role.RoleId, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
    }

    [Fact]
    public void TappingTheBoyToggleMakesABoy()
    {
        EnterServer();
        string account = NewAccount();
        Login(account, "pw");
        Assert.True(RunUntil(() => Window<CreateRoleControl>() != null));
        // Field reads the m_SexToggle array from the window by name.
        UnityEngine.UI.Toggle[] sexes = Field<UnityEngine.UI.Toggle[]>(Window<CreateRoleControl>(), "m_SexToggle");
        // Clicks the second toggle and then the first, so the final state proves the last click
        // wins and only one toggle stays on; the server must then record Male.
        Assert.True(UnityHost.Click(sexes[1].gameObject));
        Assert.True(UnityHost.Click(sexes[0].gameObject));
        Assert.Equal(new[] { sexes[0] }, sexes.Where(t => t.isOn));
        // The role name is "B" plus the account's last six characters.
        CreateRole("B" + account.Substring(account.Length - 6));
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
        Assert.Equal(ESex.Male, Server.Data.Roles[Server.Data.Accounts[account].RoleId].Sex);
    }

    [Fact]
    public void NameOverTheLimitIsRefused()
    {
        EnterServer();
        Login(NewAccount(), "pw");
        Assert.True(RunUntil(() => Window<CreateRoleControl>() != null));
        int roles = Server.Data.Roles.Count;
        // A 17-character name must be refused by the window, with no role added on the server.
        CreateRole(new string('n', 17));
        string tips = Tip("Greate_RoleNameTooLong");
        Assert.NotEqual("Greate_RoleNameTooLong", tips);
        Assert.True(RunUntil(() => Shows(tips)));
        Assert.Equal(roles, Server.Data.Roles.Count);
    }

    [Fact]
    public void EnterWorldShowsTheRolesBriefInfo()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        Assert.True(role.Online);
        Assert.True(RunUntil(() => Shows(name)));
        Assert.True(Shows(Server.Data.FindLine(role.LineId).Name));
        Assert.Equal(name, GamePlayer.MainPlayer.PlayerAttr.AttrData.Name);
        Assert.Equal(role.LineId, GamePlayer.MainPlayer.PlayerAttr.AttrData.CurLineId);
    }

    [Fact]
    public void LinesListAndSwitch()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        CommonUI.Instance.RoleBrifeInfoUI.OnClickShowLineUI();
        // HasGetLineList is polled until the line list has arrived from the server.
        Assert.True(RunUntil(() => WorldLogic.worldLogic.HasGetLineList));
        Assert.Equal(Server.Data.Lines.Count, WorldLogic.worldLogic.GameLineList.Count);
        // Picks any line other than the role's current one, so the switch is a real change.
        int target = Server.Data.Lines.First(l => l.Id != role.LineId).Id;
        Window<LinesCtrl>().SlelectLine(target);
        Assert.True(RunUntil(() => role.LineId == target));
        // The string array fills the target id into the "Line_Changed" message.
        Assert.True(RunUntil(() => Shows(Tip("Line_Changed", new string[] { target.ToString() }))));
        Assert.True(RunUntil(() => GamePlayer.MainPlayer.PlayerAttr.AttrData.CurLineId == target));
    }

    [Fact]
    public void SettingsSwitchMovesWhenTheAnswerComes()
    {
        string name = EnterWorld();
        GameServer.RoleData role = Server.Data.FindRoleByName(name);
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null));
        SettingsSwitchItem item = UnityHost.ActiveComponents<SettingsSwitchItem>().Single(i => i.SettingType == EPlayerSettingType.GameSound);
        Assert.True(item.IsOn);
        item.OnSwitchClick();
        // The switch is polled rather than checked at once, because it only moves when the answer
        // comes; the server then holds 0 for that setting.
        Assert.True(RunUntil(() => !item.IsOn));
        Assert.Equal(0, role.Settings[(byte)EPlayerSettingType.GameSound]);
    }

    /// The music switch: off stops the world's music and a room then plays nothing; on plays the place's music again.
    [Fact]
    public void TheMusicSwitchStopsTheMusicAndOnPlaysItAgain()
    {
        EnterWorld();
        // BgMusic names the playing track; "world" is expected once the world scene plays, and
        // null means nothing plays.
        Assert.True(RunUntil(() => BgMusic() == "world"));
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null));
        SettingsSwitchItem music = UnityHost.ActiveComponents<SettingsSwitchItem>().Single(i => i.SettingType == EPlayerSettingType.BackgroundMusic);
        music.OnSwitchClick();
        Assert.True(RunUntil(() => !music.IsOn));
        Assert.Null(BgMusic());
        music.OnSwitchClick();
        Assert.True(RunUntil(() => BgMusic() == "world"));
    }

    /// Switching the account in settings: the platform signs out and answers through the logout callback.
    [Fact]
    public void SwitchingTheAccountGoesBackToTheStartAndLogsInAgain()
    {
        string name = EnterWorld();
        Window<WorldUIControl>().OnClickSettingBtn();
        Assert.True(RunUntil(() => Window<SetControl>() != null));
        Window<SetControl>().OnClickswitch();
        // Confirms the switch-account prompt.
        CommonUI.Instance.TipsBox.OnClickYes();
        // Waits both for the return to the server window and for the server to mark the role
        // offline.
        Assert.True(RunUntil(() => Window<SelectServerControl>() != null && !Server.Data.FindRoleByName(name).Online));
        Assert.Null(Window<WorldUIControl>());
        Window<SelectServerControl>().OnEnterGame();
        Assert.True(RunUntil(() => Window<LoginControl>() != null));
        // Logging back in with the role's own account must lead straight to the world.
        Login(Server.Data.FindRoleByName(name).Account, "pw");
        Assert.True(RunUntil(() => Window<WorldUIControl>() != null, 900));
    }
}
