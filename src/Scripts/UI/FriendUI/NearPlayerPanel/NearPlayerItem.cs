/*
 * Shows one nearby player card. InitItem copies a NearPlayerInfo's user info into name, level,
 * sex, VIP, avatar, distance and a friend marker, and keeps that info for OnClickExpend.
 * OnClickExpend opens the shared operate panel for that player, with an optional
 * invite-to-dance-group button.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class NearPlayerItem : MonoBehaviour
{
    [SerializeField]
    private FaceItem m_FaceItem;
    //备注名
    [SerializeField]
    private Text m_RemarksName;
    //等级
    [SerializeField]
    private Text m_Level;
    //VIP
    [SerializeField]
    private Image m_ImgVip;
    //性别
    [SerializeField]
    private Image m_ImgSex;
    //距离
    [SerializeField]
    private Text m_TxtDistance;
    //是否为好友
    [SerializeField]
    private Image m_FriendNotice;

    private NearPlayerInfo m_NearPlayerInfo;

    public void InitItem(NearPlayerInfo playerInfo)
    {
        if (playerInfo.userInfo != null)
        {
            // Stored only when userInfo is present; with a null userInfo the error is logged and
            // the card is still activated below with whatever it showed before.
            m_NearPlayerInfo = playerInfo;
            m_RemarksName.text = playerInfo.userInfo.name;
            m_Level.text = "Lv." + playerInfo.userInfo.level;
            m_ImgSex.sprite = CommonUI.Instance.GetSexSmallSprite((ESex)playerInfo.userInfo.sex);
            m_ImgSex.SetNativeSize();
            m_ImgVip.sprite = CommonUI.Instance.GetVipSmallSprite(playerInfo.userInfo.isvip == 1, playerInfo.userInfo.viplevel);
            m_ImgVip.SetNativeSize();
            m_ImgVip.gameObject.SetActive(playerInfo.userInfo.isvip == 1);

            m_FaceItem.InitImageItem(playerInfo.userInfo.roleid, (ESex)playerInfo.userInfo.sex);

            // Distances of 1000 and up show in km, e.g. 1500 gives "1.5km"; lower values show in
            // m, e.g. 800 gives "800m".
            if (playerInfo.Distance >= 1000)
            {
                m_TxtDistance.text = ((playerInfo.Distance / 1000f).ToString()) + "km";
            }
            else
            {
                m_TxtDistance.text = playerInfo.Distance.ToString() + "m";
            }

            //是否为好友
            ERelationType relationtyp = FriendLogic.Instance.GetRelationById(playerInfo.userInfo.roleid);
            // The marker shows only for a Friend relation, looked up by roleid.
            if (relationtyp == ERelationType.Friend)
            {
                m_FriendNotice.gameObject.SetActive(true);
            }
            else
            {
                m_FriendNotice.gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.LogError("userinfo is null");
        }
        gameObject.SetActive(true);
    }

    public void OnClickExpend()
    {
        // Built from the stored userInfo, so InitItem must first have run with a non-null
        // userInfo.
        FriendInfo friendinfo = new FriendInfo
        {
            headIcon = m_NearPlayerInfo.userInfo.headicon,
            id = m_NearPlayerInfo.userInfo.roleid,
            isVIP = (m_NearPlayerInfo.userInfo.isvip == 1),
            vipLevel = m_NearPlayerInfo.userInfo.viplevel,
            sex = (ESex)m_NearPlayerInfo.userInfo.sex,
            level = m_NearPlayerInfo.userInfo.level,
            name = m_NearPlayerInfo.userInfo.name,
        };
        List<EOperateBtnId> btnIds = new List<EOperateBtnId>();
        //队长或副队长
        if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
        {
            btnIds.Add(EOperateBtnId.InviteDanceGroup);
            CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
            {
                GuildLogic.Instance.InviteJoinDanceGroup(friendinfo.id);
            };
        }
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend, btnIds, friendinfo.id);
    }

    private void OnDisable()
    {
        // Releases the avatar image whenever the card is hidden, including when the panel hides
        // all cards between pages.
        m_FaceItem.RelaseImage();
    }
}
