/*
 * Awake runs once and wires the client together in order: platform and message callbacks, then
 * static tables, then logic components, then the UI root, common UI and network-wait window, then
 * the three network listeners. Update drives ClientNet every frame, so the connection events come
 * back to the handlers here on the main thread. A successful connect opens login, a failed one
 * shows a tip, and an unexpected loss offers LogoutGame. LogoutGame resets the logic state and
 * returns to server select.
 */
using System;
using Protocols;
using StaticData;
using UnityEngine;

/// What Unity starts: builds the program (platform, static data, logic modules, UI manager, common UI, network
/// pump) and shows the first window, select server; connecting opens the login window.
public class GameMain : MonoBehaviour
{
    private static GameMain s_MainGame = null;

    public static event Action OnZalmeviaBindSuccess;

    public string m_AccountData;
    public string m_UserId = string.Empty;
    public string m_AppID = string.Empty;
    public string m_Vtoken = string.Empty;

    private DebugPanel m_DebugPanel;

    public static GameMain maingame
    {
        get { return s_MainGame; }
    }

    public DebugPanel DebugPanel
    {
        get { return m_DebugPanel; }
    }

    void Awake()
    {
        s_MainGame = this;
        DontDestroyOnLoad(gameObject);

        PCommonLogic.StrPlatform = SystemSetting.Platform;
        PCommonLogic.InitMessageCallBack();

        // Tables load before the components below are added. Unity runs an added component's Awake
        // inside AddComponent, so those components already find the data loaded.
        StaticDataVisitor.Instance.LoadAllTables(GlobalDefine.AppDir + GlobalDefine.s_StaDataMidDir);

        gameObject.AddComponent<LogicManager>();
        gameObject.AddComponent<ThirdCallBackManager>();
        gameObject.AddComponent<ChatCallbackManager>();
        m_DebugPanel = gameObject.AddComponent<DebugPanel>();
        m_DebugPanel.enabled = false;

        // The UI root is its own DontDestroyOnLoad object, so it outlives the scene change in
        // LogoutGame.
        GameObject uiRoot = new GameObject("UIManager");
        DontDestroyOnLoad(uiRoot);
        uiRoot.AddComponent<UIManager>();

        // UIManager.uimanager must already be available here, right after the component is added.
        GameObject commonUI = UIManager.uimanager.InstantiateUI("UI_Common");
        commonUI.tag = "UI_Common";
        commonUI.GetComponent<CommonUI>();

        GameObject netWait = UIManager.uimanager.InstantiateUI("NetWait");
        DontDestroyOnLoad(netWait);
        netWait.GetComponent<NetWaitControl>();

        EventManager.AddL2UEventListener("L2U_Net_Connected", OnServerConnected);
        EventManager.AddL2UEventListener("L2U_Net_ConnectFailed", OnServerConnectFailed);
        EventManager.AddL2UEventListener("L2U_Net_Disconnected", OnServerDisconnected);
    }

    void Start()
    {
        UIManager.ShowUISync(EWndID.UI_SelectServer);
    }

    void Update()
    {
        // Without this call no protocol is dispatched, and none of the three listeners registered
        // in Awake ever fires.
        ClientNet.Update();
    }

    void OnApplicationQuit()
    {
        ClientNet.DisconnectServer();
    }

    public void LogoutGame()
    {
        ClientHeartManager.Instance.Init(false, 0);
        // HasConnectedServer is cleared before disconnecting. OnServerDisconnected then ignores
        // the disconnect event this logout causes, so no second tips box opens.
        LoginLogic.loginLogic.HasConnectedServer = false;
        ClientNet.DisconnectServer();

        UIManager.DestroyAllUI();
        CommonUI.Instance.AllFree();
        LogicManager.logicmanager.OnPlayerLogout();
        if (GamePlayer.MainPlayer != null)
        {
            GamePlayer.DestoryGamePlayer(GamePlayer.MainPlayer);
        }
        GuideData.Instance.ClearData();
        LogicManager.logicmanager.ReAwake();

        // Everything not kept by DontDestroyOnLoad is dropped here. This object, the UI root and
        // the network-wait window survive.
        Application.LoadLevel("EmptyScene");
        UIManager.ShowUISync(EWndID.UI_SelectServer);
    }

    private void OnServerConnected()
    {
        LoginLogic.loginLogic.HasConnectedServer = true;
        LoginLogic.loginLogic.IsEnterServerFailed = false;
        UIManager.ShowUISync(EWndID.UI_Login);
    }

    private void OnServerConnectFailed()
    {
        EventManager.BroadcastL2UEvent<bool>("L2U_Login_HandleLoadingGameObject", false);
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Net_ConnectFailed")), null);
    }

    private void OnServerDisconnected()
    {
        // Expected losses only reset the flags: a third-party logout, a failed enter, or a
        // connection never counted as made. Any other loss stops the heartbeat and shows a tip
        // whose OK runs LogoutGame.
        if (LoginLogic.loginLogic.IsThirdLogouting || LoginLogic.loginLogic.IsEnterServerFailed || !LoginLogic.loginLogic.HasConnectedServer)
        {
            LoginLogic.loginLogic.IsThirdLogouting = false;
            LoginLogic.loginLogic.HasConnectedServer = false;
            return;
        }
        LoginLogic.loginLogic.HasConnectedServer = false;
        ClientHeartManager.Instance.Init(false, 0);
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Net_Disconnected")), LogoutGame, true);
    }
}
