/*
 * Shows one friend row. RefreshUI copies a WrapFriendInfo into the avatar, name, level, VIP,
 * relation badges, online overlay and a Momo marker, and keeps the friend's Id and PUId for later
 * calls. OnShowOperateBoard uses that Id to ask FriendLogic for the current relation, then opens
 * the shared operate panel with buttons that match it. OnClick passes the row to whatever
 * OnClickAction the owning list assigned. The flag properties can only be set and just toggle
 * child objects, so Id is meaningful only after RefreshUI has run.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class FriendElem : MonoBehaviour
{
    [SerializeField]
    FaceItem m_FaceItem;
    /// <summary>
    /// 未读
    /// </summary>
    [SerializeField]
    RectTransform m_UnRead;
    /// <summary>
    /// 备注名
    /// </summary>
    [SerializeField]
    Text m_RemarksName;
    /// <summary>
    /// 等级
    /// </summary>
    [SerializeField]
    Text m_Level;
    //VIP
    [SerializeField]
    Image m_VIP;
    //组队标识
    [SerializeField]
    RectTransform m_RelationDanceGroup;
    //情侣标识
    [SerializeField]
    RectTransform m_RelationCouple;
    [SerializeField]
    Image m_Bg;
    //选中
    [SerializeField]
    Image m_CheckedImg;
    //陌陌好友
    [SerializeField]
    Image m_MomoImg;
    //性别图片
    [SerializeField]
    Image m_SexImg;
    //灰化图
    [SerializeField]
    Image m_GrayImg;

    #region 外部属性
    //未读
    public bool HasUnRead
    {
        set
        {
            // Shown while the wrapped info is unread; RefreshUI passes the negation of isReaded.
            m_UnRead.gameObject.SetActive(value);
        }
    }
    //好友Id
    public ulong Id { get; private set; }
    public string PUId { get; private set; }

    //选中
    public bool Checked
    {
        set
        {
            m_CheckedImg.gameObject.SetActive(value);
        }
    }
    //是否在线
    public bool IsOnline
    {
        set
        {
            // Inverted: the gray overlay is active while the friend is offline.
            m_GrayImg.gameObject.SetActive(!value);
        }
    }
    //点击回调
    public Action<FriendElem> OnClickAction { get; set; }
    #endregion

    #region 外部方法
    public void RefreshUI(WrapFriendInfo m_WrapFriendInfo)
    {
        Id = m_WrapFriendInfo.friendInfo.id;
        // Kept for the Momo lookup below; an empty value hides the Momo marker.
        PUId = m_WrapFriendInfo.friendInfo.puid;
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(m_WrapFriendInfo.friendInfo.sex);
        m_FaceItem.InitImageItem(m_WrapFriendInfo.friendInfo.id, m_WrapFriendInfo.friendInfo.sex);
        HasUnRead = !m_WrapFriendInfo.isReaded;
        //昵称
        if(!string.IsNullOrEmpty(m_WrapFriendInfo.friendInfo.remarksName))
            m_RemarksName.text = m_WrapFriendInfo.friendInfo.remarksName;
        else
            m_RemarksName.text = m_WrapFriendInfo.friendInfo.name;
        //VIP
        m_VIP.sprite = CommonUI.Instance.GetVipSmallSprite(m_WrapFriendInfo.friendInfo.isVIP, m_WrapFriendInfo.friendInfo.vipLevel);
        m_VIP.gameObject.SetActive(m_WrapFriendInfo.friendInfo.isVIP);
        //等级
        m_Level.text = "Lv." + m_WrapFriendInfo.friendInfo.level;
        //关系
        if (m_WrapFriendInfo.friendInfo.isLover)//情侣
        {
            m_RelationCouple.gameObject.SetActive(true);
            m_RelationDanceGroup.gameObject.SetActive(false);
        }
        else//队友或无关系
        {
            m_RelationCouple.gameObject.SetActive(false);
            if (m_WrapFriendInfo.friendInfo.isInSameDanceGroup)//队友
            {
                m_RelationDanceGroup.gameObject.SetActive(true);
            }
            else//无关系
            {
                m_RelationDanceGroup.gameObject.SetActive(false);
            }
        }
        //是否在线
        IsOnline = m_WrapFriendInfo.friendInfo.isOnline;
        // The relation comes from FriendLogic at refresh time, not from the wrapped info.
        ERelationType relation = FriendLogic.Instance.GetRelationById(Id);
        // The Momo marker shows only for a Friend relation with a non-empty PUId that is a key of
        // FriendLogic.MomoFriends.
        if (relation == ERelationType.Friend && !string.IsNullOrEmpty(PUId))
        {
            //陌陌好友
            m_MomoImg.gameObject.SetActive(FriendLogic.Instance.MomoFriends.ContainsKey(PUId));
        }
        else
        {
            m_MomoImg.gameObject.SetActive(false);
        }
    }

    //显示操作面板
    public void OnShowOperateBoard()
    {
        ERelationType relation = FriendLogic.Instance.GetRelationById(Id);
        List<EOperateBtnId> btnIds;
        // Relations other than Friend, Stranger and Black match no case, so no panel opens.
        switch (relation)
        {
            case ERelationType.Friend:
                btnIds = new List<EOperateBtnId>();
                //队长或副队长
                if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
                {
                    btnIds.Add(EOperateBtnId.InviteDanceGroup);
                    // The operate panel is shared through CommonUI, so this assignment replaces
                    // any invite action set by an earlier row; the lambda reads this row's Id when
                    // the button fires.
                    CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
                    {
                        GuildLogic.Instance.InviteJoinDanceGroup(Id);
                    };
                }
                // Rename is offered to every friend, with or without invite rights.
                btnIds.Add(EOperateBtnId.ChangeRemarkName);
                CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend, btnIds, Id);
                break;
            case ERelationType.Stranger:
                // A null button list is passed for strangers and blacklisted players, and the
                // from-type passed alongside differs between the two.
                CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend, null, Id);
                break;
            case ERelationType.Black:
                CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend_BlackList, null, Id);
                break;
        }
    }

    //点击Item
    public void OnClick()
    {
        if (OnClickAction != null)
            OnClickAction(this);
    }
    #endregion
}
