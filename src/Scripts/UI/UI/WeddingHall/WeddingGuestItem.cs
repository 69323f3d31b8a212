/*
 * Shows one guest in the guest list, with the player's business card and wedding status, and
 * offers actions on that player. InitTemplate parents the entry, keeps the shared popup and list
 * controls and creates the card. RefreshData must follow before any action is used, since the
 * actions read m_PlayerInfo. Clicking the status opens the status popup only when a bride or groom
 * views a guest who is neither. Clicking the card opens the shared operate panel with kick and
 * dance-group invite options for other players.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Collections.Generic;

public class WeddingGuestItem : MonoBehaviour 
{
    [SerializeField]   Text m_TxtGuestStatus;
    [SerializeField]   BusinessCardItem m_PreBusinessCardItem;
    [SerializeField]   RectTransform m_CardParentRTrans;
    [SerializeField]   Transform m_DockTransform;

    GuestStatusControl m_GuestStatusControl;
    GuestControl m_GuestControl;

    /// <summary>
    /// Set by RefreshData; GuestStatusControl.SelectStatus reads its role id and current status
    /// through PlayerInfo.
    /// </summary>
    private WeddingRoomPlayer m_PlayerInfo;
    public  WeddingRoomPlayer PlayerInfo
    {
        get { return m_PlayerInfo; }
        set { m_PlayerInfo = value; }
    }

    BusinessCardItem m_BusinessCardItem;

    public void InitTemplate(Transform pTrans, GuestStatusControl guestStatusControl, GuestControl guestControl)
    {
        gameObject.SetActive(false);

        RectTransform rectTrans = GetComponent<RectTransform>();
        rectTrans.SetParent(pTrans);
        rectTrans.localPosition = Vector3.zero;
        rectTrans.localRotation = Quaternion.identity;
        rectTrans.localScale = Vector3.one;

        m_GuestStatusControl = guestStatusControl;
        m_GuestControl = guestControl;

        // Because of the null check, a repeated InitTemplate keeps the existing card instead of
        // making another; RefreshData only updates it.
        if (m_BusinessCardItem == null)
        {
            GameObject cardObj = GameObject.Instantiate(m_PreBusinessCardItem.gameObject) as GameObject;
            m_BusinessCardItem = cardObj.GetComponent<BusinessCardItem>();
            m_BusinessCardItem.InitTemplate(m_CardParentRTrans);
        }
    }

    public void RefreshData(WeddingRoomPlayer info)
    {
        m_PlayerInfo = info;
        m_BusinessCardItem.RefreshUI(info.ConverToBusinessCardInfo());
        // The key is "Wedding_" plus the status enum name, e.g. Bride gives "Wedding_Bride".
        m_TxtGuestStatus.text = SystemTips.GetTipsContent("Wedding_" + info.m_PlayerStatus.ToString());
        gameObject.SetActive(true);
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }

    public void OnShowStustsList()
    {
        // Only a local player whose own status is bride or groom may reassign statuses, and never
        // the status of the bride or groom.
        if (WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Bride ||
            WeddingRoomLogic.Instance.m_PlayerStatus == EWeddingScenePlayerStatus.Groom)
        {
            if (m_PlayerInfo.m_PlayerStatus != EWeddingScenePlayerStatus.Bride &&
                m_PlayerInfo.m_PlayerStatus != EWeddingScenePlayerStatus.Groom)
            {
                List<EWeddingScenePlayerStatus> statusList = GetList();

                m_GuestStatusControl.OnShowStatusList(statusList, m_DockTransform, this);
            }
        }
    }

    public void OnShowFriendItems()
    {
        // Nothing happens on the local player's own entry or before data is set.
        if (m_PlayerInfo != null && m_PlayerInfo.m_RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.id = m_PlayerInfo.m_RoleId;
            friendInfo.isVIP = m_PlayerInfo.m_IsVip;
            friendInfo.vipLevel = m_PlayerInfo.m_VipLevel;
            friendInfo.level = m_PlayerInfo.m_Level;
            friendInfo.sex = m_PlayerInfo.m_RoleSex;
            friendInfo.name = m_PlayerInfo.m_RoleName;
            friendInfo.headIcon = m_PlayerInfo.m_HeadUrl;

            List<EOperateBtnId> btnIdList = new List<EOperateBtnId>();

            // The kick option and its callback are added only when the local role id equals the
            // room's bride or groom id. The callback is bound to this entry, so the kick targets
            // this player.
            if (GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == WeddingRoomLogic.Instance.m_BrideId ||
                GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == WeddingRoomLogic.Instance.m_GroomId)
            {
                btnIdList.Add(EOperateBtnId.KickWaitRoom);
                CommonUI.Instance.OperatePanel.OnKickWaitRoomAction = KickWaitRoom;
            }

            // The invite is offered only if the local player's dance group authority includes
            // CanInvite. The lambda captures friendInfo, so it invites this player's id.
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
            {
                btnIdList.Add(EOperateBtnId.InviteDanceGroup);
                CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () => { GuildLogic.Instance.InviteJoinDanceGroup(friendInfo.id); };
            }

            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.WeddingRoom, btnIdList, friendInfo.id);
        }
    }

    public void KickWaitRoom()
    {
        // The bride and groom cannot be kicked: only a bubble tip is shown.
        if (m_PlayerInfo.m_PlayerStatus == EWeddingScenePlayerStatus.Bride ||
            m_PlayerInfo.m_PlayerStatus == EWeddingScenePlayerStatus.Groom)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Wedding_CannotKick"), false);
        }
        else
        {
            PlayerKickPlayerInSceneReq req = new PlayerKickPlayerInSceneReq();
            req.kickedPlayerId = m_PlayerInfo.m_RoleId;
            ClientNet.SendMessage(req);
            // Both the kick-failure response id and the kicked notification id are passed as the
            // replies to wait for.
            NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP, ProtoID.CMD_SCENE_PLAYER_ISKICKED_INSCENE_NTF });
        }
    }

    #region Status List
    /// <summary>
    /// Builds the popup choices: the sex-matched attendant (Groomsman for male, Bridesmaid
    /// otherwise), then Guest and Audiance, with the current status moved to the front. E.g. a
    /// female with status Guest gets [Bridesmaid, Guest, Audiance]; removing Guest and inserting it
    /// at 0 gives [Guest, Bridesmaid, Audiance]. A status outside these three, such as None, is
    /// only logged and the order is unchanged.
    /// </summary>
    List<EWeddingScenePlayerStatus> GetList()
    {
        List<EWeddingScenePlayerStatus> playerStatusList = new List<EWeddingScenePlayerStatus>();

        EWeddingScenePlayerStatus attendantStatus = EWeddingScenePlayerStatus.None;
        if (m_PlayerInfo.m_RoleSex == ESex.Male)
        {
            attendantStatus = EWeddingScenePlayerStatus.Groomsman;
        }
        else
        {
            attendantStatus = EWeddingScenePlayerStatus.Bridesmaid;
        }
        playerStatusList.Add(attendantStatus);
        playerStatusList.Add(EWeddingScenePlayerStatus.Guest);
        playerStatusList.Add(EWeddingScenePlayerStatus.Audiance);

        if (playerStatusList.Contains(m_PlayerInfo.m_PlayerStatus))
        {
            playerStatusList.Remove(m_PlayerInfo.m_PlayerStatus);
            playerStatusList.Insert(0, m_PlayerInfo.m_PlayerStatus);
        }
        else
        {
            Debug.LogError("status error " + m_PlayerInfo.m_PlayerStatus);
        }
        
        return playerStatusList;
    }
    #endregion 
    
}
