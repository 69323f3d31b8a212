/*
 * Fills one dance group member row from a DGMemberInfo: portrait, sex and VIP icons, name, level,
 * job, status and contribution. A friend's online state comes from the friend list, anyone else's
 * from the member info. Offline rows show how long ago the member logged out. When the row's
 * toggle turns on, it reports itself to the MyGuildControl given at init, so InitMemberInfoElem
 * must run before the toggle is used.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class MyGuildMemberItem : MonoBehaviour
{
    public DGMemberInfo MemberInfo { get; set; }

    [SerializeField]
    private FaceItem m_FaceItem;
    [SerializeField]
    private Image m_SexImage;
    [SerializeField]
    private Image m_BG;
    [SerializeField]
    private Text m_PlayerName;
    [SerializeField]
    private Text m_PlayerLevel;
    [SerializeField]
    private Text m_PlayerJob;
    [SerializeField]
    private Text m_PlayerStatus;
    [SerializeField]
    private Text m_Contribution;
    [SerializeField]
    private Text m_OnlineSituation;
    [SerializeField]
    private Sprite[] m_BgSprite;
    [SerializeField]
    private Image m_VipImg;
    /// <summary>
    /// Set in InitMemberInfoElem and needed by the toggle callback.
    /// </summary>
    private MyGuildControl m_MyGuildControl;

    public void OnToggleValueChange(Toggle toggle)
    {
        if (toggle.isOn)
        {
            m_MyGuildControl.OnMemberClick(this);
        }
    }

    public void InitMemberInfoElem(DGMemberInfo info, MyGuildControl control)
    {
        m_MyGuildControl = control;
        MemberInfo = info;
        m_FaceItem.InitImageItem(info.id, info.isMale ? Protocols.ESex.Male : Protocols.ESex.Female);
        m_SexImage.sprite = CommonUI.Instance.GetSexSmallSprite(info.isMale ? Protocols.ESex.Male : Protocols.ESex.Female);
        m_SexImage.SetNativeSize();
        m_SexImage.SetNativeSize();
        m_PlayerName.text = info.name;
        m_PlayerLevel.text = "LV." + info.level;
        m_PlayerJob.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(info.job);
        m_PlayerStatus.text = info.statusName;
        m_Contribution.text = info.contribution.ToString();
        // 设置Vip图片
        m_VipImg.sprite = CommonUI.Instance.GetVipSmallSprite(info.isVIP, info.vipLevel);
        m_VipImg.SetNativeSize();
        m_VipImg.gameObject.SetActive(info.isVIP);

        bool isOnline = false;
        // For friends the friend list's online flag wins. WrapFriends must hold every friend id,
        // or its indexer throws.
        if(FriendLogic.Instance.GetRelationById(info.id) == ERelationType.Friend)
        {
            WrapFriendInfo wFriend = FriendLogic.Instance.WrapFriends[info.id];
            isOnline = wFriend.friendInfo.isOnline;
        }
        else
        {
            isOnline = info.isOnline;
        }
        
        // 是否在线
        if (isOnline)
        {
           m_OnlineSituation.text = SystemTips.GetTipsContent("Guild_MemberInfoOnline");
        }
        else
        {
            SetTimeToShow(info.logoutTime, m_OnlineSituation);
        }

        // 显示背景框
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == info.id)
        {
            m_BG.sprite = m_BgSprite[0];
        }
        else if (isOnline)
        {
            m_BG.sprite = m_BgSprite[1];
        }
        else
        {
            m_BG.sprite = m_BgSprite[2];
        }
    }

    private void SetTimeToShow(int time, Text UIText)
    {
        // time is seconds since logout. Up to 60 shows seconds, up to 1 hour minutes, up to 1 day
        // hours, up to 7 days days, and beyond that a fixed text. For example, 3600 gives 60
        // minutes and 7200 gives 2 hours.
        if (time <= 60)
        {
            UIText.text = time + string.Empty + SystemTips.GetTipsContent("Guild_MemberInfoSecondsAgo");
            return;
        }
        else if (time <= 3600 && time > 60)
        {
            int min = GetMinute(time);
            UIText.text = min + string.Empty + SystemTips.GetTipsContent("Guild_MemberInfoMinutesAgo");
            return;
        }
        else if (time <= (1 * 3600 * 24) && time > 3600)
        {
            int hou = GetHour(time);
            UIText.text = hou + string.Empty + SystemTips.GetTipsContent("Guild_MemberInfoHoursAgo");
            return;
        }
        else if (time <= (7 * 3600 * 24) && time > (1 * 3600 * 24))
        {
            int day = GetDay(time);
            UIText.text = day + string.Empty + SystemTips.GetTipsContent("Guild_MemberInfoDaysAgo");
            return;
        }
        else if (time > (7 * 3600 * 24))
        {
            UIText.text = SystemTips.GetTipsContent("Guild_MemberInfoLongTimeAgo");
        }


    }
    private int GetMinute(int time)
    {
        int min = 0;
        // Removing the remainder before dividing rounds down. For example, 125 gives (125 - 5) /
        // 60 = 2.
        min = (time - time % 60) / 60;
        return min;
    }
    private int GetHour(int time)
    {
        int hou = 0;
        hou = (time - time % 3600) / 3600;
        return hou;
    }
    private int GetDay(int time)
    {
        int day = 0;
        day = (time - time % (3600 * 24)) / (3600 * 24);
        return day;
    }
}
