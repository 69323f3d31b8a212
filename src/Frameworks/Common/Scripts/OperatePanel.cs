/*
 * Player action popup. InitView records the target player and the extra buttons allowed, then
 * requests that player's panel data; ShowView fills the header and sets each button's visibility
 * when the data arrives. Built-in buttons send add-black, remove-black or player-info requests, or
 * open the friend, chat and remark windows. The scene, dance group, kick and appoint buttons only
 * run callbacks the caller sets. The most recently registered attach point decides where the panel
 * is parented, and every button hides the panel after acting.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class OperatePanel : MonoBehaviour
{
    [SerializeField]
    private FaceItem m_FaceItem;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_LevelText;
    [SerializeField]
    private Text m_GuildNameText;
    [SerializeField]
    private Image m_SexImg;
    [SerializeField]
    private Image m_VipImg;
    [SerializeField]
    private Button m_PlayerInfoBtn;
    [SerializeField]
    private Button m_AddFriendBtn;
    [SerializeField]
    private Button m_PrivateChatBtn;
    [SerializeField]
    private Button m_AddBlackBtn;
    [SerializeField]
    private Button m_RemoveBlackBtn;
    [SerializeField]
    private Button m_InviteJoinSceneBtn;
    [SerializeField]
    private Button m_InviteDanceGroupBtn;
    [SerializeField]
    private Button m_ChangeRemarkNameBtn;
    [SerializeField]
    private Button m_KickWaitRoomBtn;
    [SerializeField]
    private Button m_KickDGBtn;
    [SerializeField]
    private Button m_AppintJobBtn;
    [SerializeField]
    private Button m_AppintAudianceBtn;
    [SerializeField]
    private Button m_AppintJudgeBtn;
    [SerializeField]
    private Button m_AppointDancerBtn;
    [SerializeField]
    private Button m_AppointHostBtn;

    private EOperateFromType m_FromType = EOperateFromType.None;
    /// <summary>
    /// Extra buttons the caller allows; InitView turns a null list into an empty one.
    /// </summary>
    private List<EOperateBtnId> m_BtnIds = new List<EOperateBtnId>();
    /// <summary>
    /// Set by ShowView before its id check; CreateFriendInfo copies from it.
    /// </summary>
    private PlayerBaseInfo m_BaseInfo;

    /// <summary>
    /// Callbacks for the caller-specific buttons, run by DoAction; a null callback just closes the
    /// panel.
    /// </summary>
    public Action OnInviteJoinDanceGroupAction { get; set; }
    public Action OnInviteJoinSceneAction { get; set; }
    public Action OnKickWaitRoomAction { get; set; }
    public Action OnKickMemberAction { get; set; }
    public Action OnAppiontJobAction { get; set; }
    public Action OnAppiontAudianceAction { get; set; }
    public Action OnAppiontDancerAction { get; set; }
    public Action OnAppointHostAction { get; set; }
    public Action OnAppointJudgeAction { get; set; }

    /// <summary>
    /// Player the panel targets; ShowView ignores data for any other id.
    /// </summary>
    public ulong CurPlayerId { get; private set; }

    /// <summary>
    /// Attach points with the most recent first; the first entry is where the panel is placed.
    /// </summary>
    private List<Transform> m_AttachedPointList = new List<Transform>();

    /// <summary>
    /// Moves the point to the front and removes any earlier copy, so each point appears once;
    /// registering A, then B, then A leaves A followed by B.
    /// </summary>
    public void RegisterAttach(Transform attachedPoint)
    {
        if (attachedPoint != null)
        {
            m_AttachedPointList.Remove(attachedPoint);
            m_AttachedPointList.Insert(0, attachedPoint);
        }
    }

    /// <summary>
    /// Removing a registered point reparents the panel to the new front entry, if there is one, and
    /// hides it. A null or unknown point does nothing. With no points left, the panel stays under
    /// the removed parent.
    /// </summary>
    public void UnRegisterAttach(Transform attachedPoint)
    {
        if (attachedPoint != null && m_AttachedPointList.Remove(attachedPoint))
        {
            if (m_AttachedPointList.Count > 0)
            {
                AttachTo(m_AttachedPointList[0]);
            }
            SetViewVisible(false);
        }
    }

    /// <summary>
    /// Zero anchored position and zero size delta make the rect cover exactly the area its anchors
    /// span in the new parent.
    /// </summary>
    private void AttachTo(Transform parent)
    {
        transform.SetParent(parent);
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition3D = Vector3.zero;
        rectTransform.sizeDelta = Vector2.zero;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Only stores state and sends the request; the panel appears later, when ShowView gets data
    /// whose player id matches.
    /// </summary>
    public void InitView(EOperateFromType fromType, List<EOperateBtnId> btnIds, ulong playerId)
    {
        m_FromType = fromType;
        m_BtnIds = btnIds != null ? btnIds : new List<EOperateBtnId>();
        CurPlayerId = playerId;

        GetPlayerOpPanelAttrReq req = new GetPlayerOpPanelAttrReq();
        req.playerId = playerId;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_OP_PANEL_ATTR_RSP);
    }

    /// <summary>
    /// Data for another player is dropped by the id check. Opening the panel for player 7 and then
    /// player 9 means a late reply for player 7 is ignored.
    /// </summary>
    public void ShowView(OperatePanelModel model)
    {
        m_BaseInfo = model.BaseInfo;
        if (m_BaseInfo == null || m_BaseInfo.id != CurPlayerId)
        {
            return;
        }
        m_FaceItem.InitImageItem(m_BaseInfo.id, m_BaseInfo.sex);
        m_NameText.text = m_BaseInfo.name;
        m_LevelText.text = "Lv." + m_BaseInfo.level;
        m_GuildNameText.text = model.GuildName;
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(m_BaseInfo.sex);
        m_VipImg.sprite = CommonUI.Instance.GetVipSmallSprite(m_BaseInfo.isVIP, m_BaseInfo.vipLevel);
        m_VipImg.gameObject.SetActive(m_BaseInfo.isVIP);

        // On the player's own entry every relation button is hidden. Add friend needs a stranger
        // not opened from the blacklist, chat and add-black need a player not blacklisted, and
        // remove-black needs a blacklisted one. The join-scene button depends only on the source
        // type, and the remaining buttons depend only on the allowed ids.
        bool isSelf = CurPlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        ERelationType relation = FriendLogic.Instance.GetRelationById(CurPlayerId);
        m_PlayerInfoBtn.gameObject.SetActive(true);
        m_AddFriendBtn.gameObject.SetActive(!isSelf && relation == ERelationType.Stranger && m_FromType != EOperateFromType.Friend_BlackList);
        m_PrivateChatBtn.gameObject.SetActive(!isSelf && relation != ERelationType.Black);
        m_AddBlackBtn.gameObject.SetActive(!isSelf && relation != ERelationType.Black);
        m_RemoveBlackBtn.gameObject.SetActive(!isSelf && relation == ERelationType.Black);
        m_InviteJoinSceneBtn.gameObject.SetActive(m_FromType == EOperateFromType.Invitation);
        m_InviteDanceGroupBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.InviteDanceGroup));
        m_ChangeRemarkNameBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.ChangeRemarkName));
        m_KickWaitRoomBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.KickWaitRoom));
        m_KickDGBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.KickDG));
        m_AppintJobBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.AppintJob));
        m_AppintAudianceBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.AppintAudiance));
        m_AppintJudgeBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.AppintJudge));
        m_AppointDancerBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.AppointDancer));
        m_AppointHostBtn.gameObject.SetActive(m_BtnIds.Contains(EOperateBtnId.AppointHost));

        // Reparents to the front attach point if the panel is not already under it, then moves it
        // last among its siblings so it draws on top.
        if (m_AttachedPointList.Count > 0 && transform.parent != m_AttachedPointList[0])
        {
            AttachTo(m_AttachedPointList[0]);
        }
        transform.SetAsLastSibling();
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Builds a FriendInfo from the last base info for windows that expect one; fields not copied
    /// keep their defaults.
    /// </summary>
    private FriendInfo CreateFriendInfo()
    {
        FriendInfo info = new FriendInfo();
        info.id = m_BaseInfo.id;
        info.name = m_BaseInfo.name;
        info.sex = m_BaseInfo.sex;
        info.headIcon = m_BaseInfo.headIcon;
        info.level = m_BaseInfo.level;
        info.isVIP = m_BaseInfo.isVIP;
        info.vipLevel = m_BaseInfo.vipLevel;
        return info;
    }

    public void OnClickPlayerInfo()
    {
        GetPlayerAttrReq req = new GetPlayerAttrReq();
        req.playerId = CurPlayerId;
        ClientNet.SendMessage(req);
        SetViewVisible(false);
    }

    public void OnClickAddFriend()
    {
        CommonUI.Instance.ApplyFriendTipsBox.gameObject.SetActive(true);
        CommonUI.Instance.ApplyFriendTipsBox.RefreshUI(CreateFriendInfo());
        SetViewVisible(false);
    }

    /// <summary>
    /// Reuses an active friend window to open the chat directly. Otherwise it opens the friend
    /// window with the FriendInfo as its data, and that window's ReadyToShow turns the data into an
    /// open chat.
    /// </summary>
    public void OnClickPrivateChat()
    {
        FriendInfo friendInfo = CreateFriendInfo();
        FriendControl friendControl = FindObjectOfType<FriendControl>();
        if (friendControl != null && friendControl.gameObject.activeSelf)
        {
            friendControl.RefreshUI(friendInfo);
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Friend, friendInfo, GlobalFunc.GetCurSceneWndID());
        }
        SetViewVisible(false);
    }

    public void OnClickAddBlack()
    {
        AddBlackReq req = new AddBlackReq();
        req.targetPlayerId = CurPlayerId;
        ClientNet.SendMessage(req);
        SetViewVisible(false);
    }

    public void OnClickRemoveBlack()
    {
        RemoveBlackReq req = new RemoveBlackReq();
        req.targetPlayerId = CurPlayerId;
        ClientNet.SendMessage(req);
        SetViewVisible(false);
    }

    public void OnClickChangeRemarkName()
    {
        WrapFriendInfo wrapInfo;
        // A friend's stored FriendInfo is used so the remark window sees the existing friend data;
        // anyone else gets a copy built from the base info.
        FriendInfo info = FriendLogic.Instance.WrapFriends.TryGetValue(CurPlayerId, out wrapInfo) ? wrapInfo.friendInfo : CreateFriendInfo();
        CommonUI.Instance.ChangeRemarkName.RefreshUI(info);
        CommonUI.Instance.ChangeRemarkName.ShowUI(null, null, true);
        SetViewVisible(false);
    }

    public void OnClickInviteJoinScene()
    {
        DoAction(OnInviteJoinSceneAction);
    }

    public void OnClickInviteDanceGroup()
    {
        DoAction(OnInviteJoinDanceGroupAction);
    }

    public void OnClickKickWaitRoom()
    {
        DoAction(OnKickWaitRoomAction);
    }

    public void OnClickKickDG()
    {
        DoAction(OnKickMemberAction);
    }

    public void OnClickAppintJob()
    {
        DoAction(OnAppiontJobAction);
    }

    public void OnClickAppintAudiance()
    {
        DoAction(OnAppiontAudianceAction);
    }

    public void OnClickAppintJudge()
    {
        DoAction(OnAppointJudgeAction);
    }

    public void OnClickAppointDancer()
    {
        DoAction(OnAppiontDancerAction);
    }

    public void OnClickAppointHost()
    {
        DoAction(OnAppointHostAction);
    }

    public void OnClickClose()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// Runs the callback when one is set, then always hides the panel.
    /// </summary>
    private void DoAction(Action action)
    {
        if (action != null)
        {
            action();
        }
        SetViewVisible(false);
    }
}
