/*
 * Queues incoming dance-group invitations and shows them one at a time in a persistent panel. Push
 * drops any invite whose inviter name is already queued, adds the rest to the list and calls
 * ShowView. ShowView fills the fields from the head of the list only when no invite is already on
 * screen. Declining sends a refusal, removes the head and shows the next invite; accepting sends
 * an acceptance and discards every queued invite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class DanceGroupInviteControl : MonoBehaviour
{
    [SerializeField] private Text m_PlayerName;
    [SerializeField] private Text m_Level;
    [SerializeField] private Text m_DGName;
    [SerializeField] private Image m_Bradge;
    
    private uint m_DGId;
    private bool m_IsShowing;
    private InviteInfor m_CurrentInfor;
    private List<InviteInfor> m_InviteInforList = new List<InviteInfor>();

    #region propertys

    public Text PlayerName
    {
        get { return m_PlayerName; }
        set { m_PlayerName = value; }
    }

    public Text Level
    {
        get { return m_Level; }
        set { m_Level = value; }
    }

    public Text DGName
    {
        get { return m_DGName; }
        set { m_DGName = value; }
    }

    public Image Bradge
    {
        get { return m_Bradge; }
    }

    public uint DGId
    {
        get { return m_DGId; }
        set { m_DGId = value; }
    }

    /// <summary>
    /// 界面显示信息
    /// </summary>
    /// <param name="infor">舞团通知加入的信息</param>
    public void Push(InviteInfor infor)
    {
        // Duplicates are detected by FromRoleName alone, so a second invite from the same name is
        // ignored even if it names another group.
        for (int i = 0; i < m_InviteInforList.Count; ++i)
        {
            if (m_InviteInforList[i].FromRoleName == infor.FromRoleName)
            {
                return;
            }
        }

        m_InviteInforList.Add(infor);
        ShowView();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void ShowView()
    {
        if (m_IsShowing == false && m_InviteInforList.Count > 0)
        {
            m_IsShowing = true;
            // The head stays in the list while it is displayed; OnClickClose removes index 0 when
            // the panel closes.
            m_CurrentInfor = m_InviteInforList[0];

            m_PlayerName.text = m_CurrentInfor.FromRoleName;
            m_DGName.text = m_CurrentInfor.JoinDGName;
            m_DGId = m_CurrentInfor.JoinDGId;
            m_Level.text = m_CurrentInfor.DGLevel;
            // BradgeIndex is one-based here: 1 maps to badge 0 and 2 maps to badge 1. A value of 0
            // maps to -1, which GetGuildBadge turns into null, and values above 2 leave the
            // previous sprite in place.
            if (m_CurrentInfor.BradgeIndex <= 2)
                m_Bradge.sprite = CommonUI.Instance.GetGuildBadge(m_CurrentInfor.BradgeIndex - 1);

            SetViewVisible(true);
        }
    }

    #endregion  //  end of propertys

    #region UI button events

    public void OnClickConfirm()
    {
        m_IsShowing = false;

        // Accepting drops all pending invites. m_CurrentInfor still refers to the invite on
        // screen, so the request below can still read its inviter.
        m_InviteInforList.Clear();

        ConfirmFriendJoinDanceGroupInvitingReq req = new ConfirmFriendJoinDanceGroupInvitingReq();
        req.JoiningDanceGroupId = m_DGId;
        req.InviterId = m_CurrentInfor.InviterId;
        req.Accepted = true;
        ClientNet.SendMessage(req);

        m_InviteInforList.Clear();

        OnClickClose();
    }

    public void OnClickCancle()
    {
        ConfirmFriendJoinDanceGroupInvitingReq req = new ConfirmFriendJoinDanceGroupInvitingReq();
        req.JoiningDanceGroupId = m_DGId;
        req.InviterId = m_CurrentInfor.InviterId;
        req.Accepted = false;
        ClientNet.SendMessage(req);

        // The flag is reset and OnClickClose removes the head before ShowView runs, so ShowView
        // displays the next queued invite, if there is one.
        m_IsShowing = false;

        OnClickClose();

        ShowView();
    }

    #endregion  //  end of UI button events

    #region private functions

    private void Awake()
    {
        DontDestroyOnLoad(this);

        m_DGId = 0;
        m_IsShowing = false;
        SetViewVisible(false);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    void OnClickClose()
    {
        if (m_InviteInforList.Count > 0)
        {
            m_InviteInforList.RemoveAt(0);
        }

        SetViewVisible(false);
    }

    #endregion  //  end of private functions
}
