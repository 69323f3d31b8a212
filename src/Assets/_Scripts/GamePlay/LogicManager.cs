/*
 * A Unity component that registers a fixed set of singleton logic modules on Awake and keeps them
 * in a list. Registration asks each module to attach its network message handlers and then its
 * event listeners. The list then sends lifecycle calls to every module. On logout, each module
 * clears its data and detaches its handlers. On a line switch, only modules whose AutoClear is
 * true clear their data. On destroy, every module clears its data.
 */
using System.Collections.Generic;
using UnityEngine;

using Protocols;

public class LogicManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the accessor returns the most recently awakened instance and is null before
    /// any Awake runs.
    /// </summary>
    private static LogicManager s_LogicManager = null;
    /// <summary>
    /// Holds modules in registration order, and every loop below walks them in that order.
    /// </summary>
    private List<LogicModule> m_AllLogicModule = new List<LogicModule>();
    public static LogicManager logicmanager
    {
        get
        {
            return s_LogicManager;
        }
    }
    void Awake()
    {
        s_LogicManager = this;

        InitLogicManager();
        RegisterAllLogic();
    }

    /// <summary>
    /// Runs the same setup and registration as Awake but does not reassign the static instance.
    /// </summary>
    public void ReAwake()
    {
        InitLogicManager();
        RegisterAllLogic();
    }

    void OnDestroy()
    {
        // Destruction only clears data, so handlers stay attached to the dispatcher and messenger.
        for (int i = 0; i < m_AllLogicModule.Count; i++)
        {
            LogicModule logicModule = m_AllLogicModule[i];
            logicModule.ClearLogicData();
        }

    }

    private void InitLogicManager()
    {
    }

    private void RegisterAllLogic()
    {
        // Each module comes from its static accessor, and this order is also the order in which
        // modules later receive clear calls.
        RegisterLogicModule(MatchLogic.matchlogic);
        RegisterLogicModule(LoginLogic.loginLogic);
        RegisterLogicModule(ItemBagLogic.Instance);
        RegisterLogicModule(GuildLogic.Instance);
        RegisterLogicModule(QuestLogic.Instance);
        RegisterLogicModule(CoupleLogic.Instance);		
        RegisterLogicModule(WaitRoomLogic.waitRoomlogic);
        RegisterLogicModule(ChatLogic.Instance);
        RegisterLogicModule(FriendLogic.Instance);
        RegisterLogicModule(WeddingRoomLogic.Instance);
        RegisterLogicModule(WorldLogic.worldLogic);
        RegisterLogicModule(MailLogic.Instance);
        RegisterLogicModule(VipLogic.Instance);
        RegisterLogicModule(SignInLogic.signInLogic);
        RegisterLogicModule(WishLogic.wishLogic);
        RegisterLogicModule(SceneLogic.Instance);
        RegisterLogicModule(CommonLogic.Instance);
        RegisterLogicModule(MatchMarkLogic.matchMarkLogic);
        RegisterLogicModule(RankLogic.Instance);
		RegisterLogicModule(ShoppingCartLogic.Instance);
		RegisterLogicModule(MallLogic.Instance);
        RegisterLogicModule(ActivityLogic.Instance);
        RegisterLogicModule(PlayerSettingsLogic.Instance);
        RegisterLogicModule(BuffLogic.Instance);
        RegisterLogicModule(ShareLogic.Instance);
        RegisterLogicModule(NoviceTeachLogic.Instance);
        RegisterLogicModule(GuildBattleLogic.Instance);

    }

    private void RegisterLogicModule(LogicModule logicModule)
    {
        // Messages are attached before events, and the module joins the list only after both calls
        // return, so one that throws here is never cleared later.
        logicModule.RegistLogicMsg();
        logicModule.RegisterLogicEvent();
        m_AllLogicModule.Add(logicModule);
    }

    private void OnPlayerLogin(Protocol loginMsg)
    {

    }

    public void OnPlayerLogout()
    {
        // Logout also detaches all recorded handlers, unlike a line switch, which keeps them.
        for (int i = 0; i < m_AllLogicModule.Count; i++)
        {
            LogicModule logicModule = m_AllLogicModule[i];
            logicModule.ClearLogicData();
            logicModule.ClearLogicEvent();
        }
    }

    private void OnPlayerSwitchLine(Protocol switchMsg)
    {
        for (int i = 0; i < m_AllLogicModule.Count; i++)
        {
            LogicModule logicModule = m_AllLogicModule[i];
            // Modules that override AutoClear to return false keep their data across a line
            // switch.
            if (logicModule.AutoClear)
            {
                logicModule.ClearLogicData();
            }
        }
    }
}
