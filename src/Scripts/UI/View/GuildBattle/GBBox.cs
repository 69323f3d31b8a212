/*
 * Acts as the entry box for the guild battle UI and picks which sub-panel to open from three
 * things: whether the player has a dance group, the current war phase, and whether the player has
 * enrolled personally. The enrollment, prepare, member and help panels are each built from a
 * prefab under this transform the first time their property is read, then reused. Most panels are
 * not shown directly. ShowView and OpenMemberListBox send a request and start a net wait. The
 * server's reply arrives through event listeners that exist only while this object is enabled, and
 * those listeners fill the matching panel.
 */
using UnityEngine;
using Protocols;

public class GBBox : MonoBehaviour
{
    //报名 
    [SerializeField]
    private GameObject m_EnrollPreb = null;
    private GBEnrollView m_EnrollView = null;
    /// <summary>
    /// Creates the enroll view on first access: parents it to this box, sets its offsets, calls
    /// InitialRectTransform and hands it this box through SetParent. Later reads return the same
    /// instance.
    /// </summary>
    private GBEnrollView SignUp
    {
        get
        {
            if (m_EnrollView == null)
            {
                GameObject go = Instantiate(m_EnrollPreb) as GameObject;
                go.transform.SetParent(transform);
                RectTransform rt = go.GetComponent<RectTransform>();
                if (rt != null)
                {
                    rt.offsetMin = new Vector2(0, 0);
                    rt.offsetMax = new Vector2(1, 1);
                    GlobalFunc.InitialRectTransform(rt);
                }
                m_EnrollView = go.GetComponent<GBEnrollView>();
                m_EnrollView.SetParent(this);
            }
            return m_EnrollView;
        }
    }
    //分配
    [SerializeField]
    private GameObject m_PrepareBattlePre = null;
    private GBPrepare m_PrepareView = null;
    /// <summary>
    /// Built lazily in the same way as SignUp, for the prepare (allocation) view, which also
    /// receives this box through SetParent.
    /// </summary>
    private GBPrepare PrepareView
    {
        get
        {
            if (m_PrepareView == null)
            {
                GameObject go = Instantiate(m_PrepareBattlePre) as GameObject;
                go.transform.SetParent(transform);
                RectTransform rt = go.GetComponent<RectTransform>();
                if (rt != null)
                {
                    rt.offsetMin = new Vector2(0, 0);
                    rt.offsetMax = new Vector2(1, 1);
                    GlobalFunc.InitialRectTransform(rt);
                }
                m_PrepareView = go.GetComponent<GBPrepare>();
                m_PrepareView.SetParent(this);
            }
            return m_PrepareView;
        }
    }
    //舞团成员
    [SerializeField]
    private GameObject m_BattleMemberPre = null;
    private GBDispatchView m_MemberView = null;
    /// <summary>
    /// Built lazily like the other panels, but unlike SignUp and PrepareView, no SetParent call is
    /// made on the member view.
    /// </summary>
    private GBDispatchView MemberView
    {
        get
        {
            if (m_MemberView == null)
            {
                GameObject go = Instantiate(m_BattleMemberPre) as GameObject;
                go.transform.SetParent(transform);
                RectTransform rt = go.GetComponent<RectTransform>();
                if (rt != null)
                {
                    rt.offsetMin = new Vector2(0, 0);
                    rt.offsetMax = new Vector2(1, 1);
                    GlobalFunc.InitialRectTransform(rt);
                }
                m_MemberView = go.GetComponent<GBDispatchView>();
            }
            return m_MemberView;
        }
    }
    //帮助视图
    [SerializeField]
    private GameObject m_SystemIntroPre = null;
    private SystemIntro m_Intro = null;
    /// <summary>
    /// Help panel built lazily on first read and used by OpenTipBox.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get
        {
            if (m_Intro == null)
            {
                GameObject go = (GameObject)Instantiate(m_SystemIntroPre);
                go.transform.SetParent(this.transform);
                RectTransform rt = go.GetComponent<RectTransform>();
                if (rt != null)
                {
                    rt.offsetMin = new Vector2(0, 0);
                    rt.offsetMax = new Vector2(1, 1);
                    GlobalFunc.InitialRectTransform(rt);
                }
                m_Intro = go.GetComponent<SystemIntro>();
            }
            return m_Intro;
        }
    }
    public void ShowView()
    {
        // Without a dance group, the enroll view opens at once with false, and no request is sent.
        if (!GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
        {  //没有舞团显示报名
            this.gameObject.SetActive(true);
            SignUp.ShowView(false);
        }
        else
        {
            // The State > Enroll test relies on the declared order of the DanceGroupWarPhase
            // values. A player whose group is in but who has not enrolled personally after the
            // Enroll phase still gets the enroll request instead of the phase panel.
            if (GuildBattleLogic.Instance.State > DanceGroupWarPhase.Enroll && GuildBattleLogic.Instance.IsEnroll == false)
            {
                //已舞团报名，没有个人报名 
                this.gameObject.SetActive(true);
                // The box is activated before the request goes out because OnEnable registers the
                // listener that handles the reply. The enroll view appears only when
                // OnHandleOpenEnrollUIRsp runs.
                DanceGroupWarOpenEnrollUIReq addMsg = new DanceGroupWarOpenEnrollUIReq();
                addMsg.opCode = 1;
                ClientNet.SendMessage(addMsg);
                NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_WarOpenEnrollUIRsp);
            }
            else
            {
                switch (GuildBattleLogic.Instance.State)
                {
                    case DanceGroupWarPhase.Enroll: //显示个人报名界面
                        this.gameObject.SetActive(true);
                        {
                            DanceGroupWarOpenEnrollUIReq addMsg = new DanceGroupWarOpenEnrollUIReq();
                            addMsg.opCode = 1;
                            ClientNet.SendMessage(addMsg);
                            NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_WarOpenEnrollUIRsp);
                        }
                        break;
                    case DanceGroupWarPhase.Prepare: //显示分配界面 
                        this.gameObject.SetActive(true);
                        {
                            DanceGroupWarOpenPrepareUIReq addMsg = new DanceGroupWarOpenPrepareUIReq();
                            addMsg.opCode = 1;
                            ClientNet.SendMessage(addMsg);
                            // This request waits on the prepare-state notify rather than on a
                            // response id. OnHandlePrepareUIStateNtf then shows the prepare view
                            // with that notify.
                            NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_WarPrepareUIStateNtf);
                        }

                        break;
                    // From PrepareFinished onward the box does not show itself. It enters the
                    // battle scene and deactivates, and OnDisable then removes its listeners.
                    case DanceGroupWarPhase.PrepareFinished:
                    case DanceGroupWarPhase.Start: //已经开始就直接跳转界面
                    case DanceGroupWarPhase.Closed:
                        {
                            GuildBattleLogic.Instance.EnterGBScene(null);
                            this.gameObject.SetActive(false); 
                        }
                        break;
                    // Any other phase just hides the box.
                    default:
                        this.gameObject.SetActive(false);
                        break;
                }
            }
        }
        // Moves the box to the end of its parent's children so that it draws above its siblings.
        this.transform.SetAsLastSibling();
    }

    public void HideView()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 单独开启舞团成员面板
    /// </summary>
    public void OpenMemberListBox()
    {
        // The member panel opens only when the participate-member notify arrives, and only while
        // this box is active, since that listener is added in OnEnable.
        DanceGroupWarParticipateMemberListReq req = new DanceGroupWarParticipateMemberListReq();
        req.opCode = 1;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_WarParticipateMemberListStateNtf);
    }
    /// <summary>
    /// 单独开启帮助面板
    /// </summary>
    public void OpenTipBox(string instruction)
    {
        // Builds the help panel if needed and shows the given instruction text.
        this.SystemIntro.ShowView(instruction);
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable with the same keys and handlers, so
    /// replies are handled only while the box is active. Any change to one list must be mirrored in
    /// the other.
    /// </summary>
    private void OnEnable()
    {
        EventManager.AddL2UEventListener<DanceGroupWarOpenRewardUIRsp>("L2U_GuildBattle_DanceGroupWarOpenRewardUIRsp", OnHandleOpenRewardUIRsp);
        EventManager.AddL2UEventListener<Protocols.DanceGroupWarPrepareUIStateNtf>("L2U_GuildBattle_WarPrepareUIStateNtf", OnHandlePrepareUIStateNtf);
        EventManager.AddL2UEventListener<Protocols.DanceGroupWarParticipateMemberListStateNtf>("L2U_GuildBattle_WarParticipateMemberListStateNtf", OnHandleParticipateMemberListStateNtf);
        EventManager.AddL2UEventListener<DanceGroupWarOpenEnrollUIRsp>("L2U_GuildBattle_WarOpenEnrollUIRsp", OnHandleOpenEnrollUIRsp);
        EventManager.AddL2UEventListener("L2U_GuildBattle_WarPhaseNtf", OnHandlePhaseNtf);
        EventManager.AddL2UEventListener<DanceGroupWarEditParticipateMemberRsp>("L2U_GuildBattle_WarEditParticipateMemberRsp", OnHandleWarEditParticipateMemberRsp);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<DanceGroupWarOpenRewardUIRsp>("L2U_GuildBattle_DanceGroupWarOpenRewardUIRsp", OnHandleOpenRewardUIRsp);
        EventManager.RemoveL2UEventListener<Protocols.DanceGroupWarPrepareUIStateNtf>("L2U_GuildBattle_WarPrepareUIStateNtf", OnHandlePrepareUIStateNtf);
        EventManager.RemoveL2UEventListener<Protocols.DanceGroupWarParticipateMemberListStateNtf>("L2U_GuildBattle_WarParticipateMemberListStateNtf", OnHandleParticipateMemberListStateNtf);
        EventManager.RemoveL2UEventListener<DanceGroupWarOpenEnrollUIRsp>("L2U_GuildBattle_WarOpenEnrollUIRsp", OnHandleOpenEnrollUIRsp);
        EventManager.RemoveL2UEventListener("L2U_GuildBattle_WarPhaseNtf", OnHandlePhaseNtf);
        EventManager.RemoveL2UEventListener<DanceGroupWarEditParticipateMemberRsp>("L2U_GuildBattle_WarEditParticipateMemberRsp", OnHandleWarEditParticipateMemberRsp);
    }

    /// <summary>
    /// Forwards the reward response to the prepare view, creating that view if it does not exist
    /// yet.
    /// </summary>
    void OnHandleOpenRewardUIRsp(DanceGroupWarOpenRewardUIRsp rsp)
    {
        PrepareView.OpenRewardBox(rsp);
    }
    void OnHandlePrepareUIStateNtf(DanceGroupWarPrepareUIStateNtf ntf)
    {
        PrepareView.ShowView(ntf);
    }
    /// <summary>
    /// Shows the member panel with the notify, then moves it last so it sits above the other panels
    /// in this box.
    /// </summary>
    void OnHandleParticipateMemberListStateNtf(DanceGroupWarParticipateMemberListStateNtf ntf)
    {
        MemberView.ShowView(ntf);
        MemberView.transform.SetAsLastSibling();
    }
    void OnHandleOpenEnrollUIRsp(DanceGroupWarOpenEnrollUIRsp rsp)
    {
        SignUp.ShowView(true);
    }
    /// <summary>
    /// On a phase change, the enroll view is refreshed only when the phase is Enroll and that view
    /// is already active. Reading SignUp here builds the view if it does not exist yet.
    /// </summary>
    void OnHandlePhaseNtf()
    {
        if (GuildBattleLogic.Instance.State == DanceGroupWarPhase.Enroll)
        {
            if (SignUp.gameObject.activeSelf == true)
            {
                SignUp.ShowView(true);
            }
        }
    }
    /// <summary>
    /// Edit responses are applied only while the member panel is active and are otherwise ignored.
    /// Reading MemberView may build the panel.
    /// </summary>
    void OnHandleWarEditParticipateMemberRsp(DanceGroupWarEditParticipateMemberRsp rsp)
    {
        if (MemberView.gameObject.activeSelf == true)
        {
            MemberView.EditParticipateMember(rsp);
        }
    }
}
