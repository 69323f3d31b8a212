/*
 * A queue of incoming friend requests shown one at a time: Push adds a request unless one from the
 * same player is already queued, and ShowView displays the head of m_List when nothing is showing.
 * Accepting or declining sends the answer, removes the head and shows the next request. m_Showing
 * gates display, and m_CurrentModel holds the request on screen. Visibility changes also register
 * or unregister this box with the personal board and wish view.
 */
using System.Collections.Generic;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

//使用方法：将BeApplyFriendModel对象压入队列，即可显示
//若正在显示，下次弹框收到将压入队列缓存
public class BeApplyFriendTipsBox : MonoBehaviour
{
    [SerializeField]
    Text m_CallNameText;
    [SerializeField]
    AddFriendItem m_Item;

    private BeApplyFriendModel m_CurrentModel;
    /// <summary>
    /// While true, ShowView does nothing, so new pushes only queue up.
    /// </summary>
    private bool m_Showing = false;

    private readonly List<BeApplyFriendModel> m_List = new List<BeApplyFriendModel>();

    /// <summary>
    /// 玩家好友请求加入队列，会校验队列中是否存在该玩家好友请求
    /// </summary>
    /// <param name="model"></param>
    public void Push(BeApplyFriendModel model)
    {
        // The shown request stays at the list head until closed, so a repeat request from the
        // player on screen is also ignored.
        foreach(var e in m_List)
        {
            if(e.FriendInfo.id == model.FriendInfo.id)
            {
                return;
            }
        }
        m_List.Add(model);
        ShowView();
    }

    public void ClearList()
    {
        m_List.Clear();
    }

    public void OnClickClose()
    {
        if(m_List.Count > 0)
        {
            m_List.RemoveAt(0);
        }
        SetViewVisible(false);
    }

    public void OnClickOk()
    {
        SendAnswerApplyFriendReq(true, m_CurrentModel.FriendInfo.id);
        // m_Showing is cleared before ShowView so the next queued request can appear immediately.
        m_Showing = false;
        OnClickClose();
        ShowView();
    }

    public void OnClickCancel()
    {
        SendAnswerApplyFriendReq(false, m_CurrentModel.FriendInfo.id);
        m_Showing = false;
        OnClickClose();
        ShowView();
    }

    /// <summary>
    /// 点击好友
    /// </summary>
    public void OnClickFriendItem()
    {
        GetPlayerAttrReq getPlayerAttrReq = new GetPlayerAttrReq()
                                                {
                                                    playerId = m_CurrentModel.FriendInfo.id
                                                };
        ClientNet.SendMessage(getPlayerAttrReq);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_ATTR_RSP);
    }

    /// <summary>
    /// Declines every queued request, empties the queue and hides the box.
    /// </summary>
    public void HideAll()
    {
        for(var i = 0; i < m_List.Count; i++)
        {
            SendAnswerApplyFriendReq(false, m_List[i].FriendInfo.id);
        }
        m_List.Clear();

        if(m_Showing)
        {
            SendAnswerApplyFriendReq(false, m_CurrentModel.FriendInfo.id);
        }
        m_Showing = false;
        SetViewVisible(false);
    }

    private void ShowView()
    {
        if(m_Showing == false && m_List.Count > 0)
        {
            m_Showing = true;
            m_CurrentModel = m_List[0];
            m_Item.FriendInfo = m_CurrentModel.FriendInfo;
            // A call id with no static entry shows an empty call name.
            var friendCallData = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(m_CurrentModel.Call);
            m_CallNameText.text = friendCallData == null ? string.Empty : friendCallData.Name;
            SetViewVisible(true);
        }
    }

    /// <summary>
    /// Showing registers this box with the personal board and wish view as an attach target, and
    /// hiding unregisters it.
    /// </summary>
    private void SetViewVisible(bool flag)
    {
        if(flag)
        {
            CommonUI.Instance.PersonalBoard.RegisterAttach(transform);
            CommonUI.Instance.WishView.RegisterAttach(transform);
        }
        else
        {
            CommonUI.Instance.PersonalBoard.UnRegisterAttach(transform);
            CommonUI.Instance.WishView.UnRegisterAttach(transform);
        }
        gameObject.SetActive(flag);
    }

    private void Awake()
    {
        // Persists across scene loads; Start hides it until the first push.
        DontDestroyOnLoad(this);
        m_Showing = false;
    }

    private void Start()
    {
        SetViewVisible(false);
    }

    private void SendAnswerApplyFriendReq(bool agree, ulong applyPlayerId)
    {
        AnswerApplyFriendReq req = new AnswerApplyFriendReq
                                       {
                                           applyPlayerId = applyPlayerId,
                                           agree = agree
                                       };
        ClientNet.SendMessage(req);
    }
}
