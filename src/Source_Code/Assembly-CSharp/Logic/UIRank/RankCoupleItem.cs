/*
 * Couple ranking row with a second, female player. RefreshData fills in her name, face and VIP
 * badge, then runs the base refresh for the main player, which activates the row.
 * OnShowSecondOperatePanel opens the operate panel for the female player, except when she is the
 * local player.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Collections.Generic;

public class RankCoupleItem : RankBaseItem
{

    [SerializeField]
    FaceItem m_FemaleFaceItem;
    [SerializeField]
    Text m_TxtFemaleName;
    [SerializeField]
    Image m_ImgFemaleVip;

    public override void RefreshData(RankBaseInfo rankInfo)
    {
        RankCoupleInfo coupleInfo = rankInfo as RankCoupleInfo;
        m_TxtFemaleName.text = coupleInfo.FemalePlayerName;
        m_FemaleFaceItem.InitImageItem(coupleInfo.FemalePlayerID, Protocols.ESex.Female);
        m_ImgFemaleVip.gameObject.SetActive(coupleInfo.FemaleIsVIP);
        m_ImgFemaleVip.sprite = CommonUI.Instance.GetVipSmallSprite(coupleInfo.FemaleIsVIP, coupleInfo.FemaleVIPLevel);
        m_ImgFemaleVip.SetNativeSize();
        // Called last, so the row becomes visible only after the female fields are set.
        base.RefreshData(rankInfo);
    }

    public void OnShowSecondOperatePanel()
    {
        // The info is fetched again by the inherited period, type and id; an entry that is not
        // couple info casts to null and nothing opens.
        RankCoupleInfo rankInfo = RankLogic.Instance.GetRankInfo(RankPeriodType, RankType, RankId) as RankCoupleInfo;
        if (rankInfo != null && rankInfo.FemalePlayerID != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.id = rankInfo.FemalePlayerID;
            friendInfo.isVIP = rankInfo.FemaleIsVIP;
            friendInfo.vipLevel = rankInfo.FemaleVIPLevel;
            friendInfo.level = rankInfo.FemaleLevel;
            // Sex is fixed to female here rather than read from the info.
            friendInfo.sex = Protocols.ESex.Female;
            friendInfo.name = rankInfo.FemalePlayerName;
            friendInfo.headIcon = rankInfo.FemaleHeadURL;
            List<EOperateBtnId> btnIdList = new List<EOperateBtnId>();
            // As in the base row, the invite button and its callback depend on the CanInvite
            // authority.
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
            {
                btnIdList.Add(EOperateBtnId.InviteDanceGroup);
                CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
                {
                    GuildLogic.Instance.InviteJoinDanceGroup(friendInfo.id);
                };
            }
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, btnIdList, friendInfo.id);
        }
    }
}
