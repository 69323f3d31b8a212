/*
 * Shows one pending request to join the player's dance group as a list row, with name, level,
 * portrait, sex, VIP badge, online background and a countdown of the request's remaining time.
 * InitDgAppliedInfo fills the row and keeps the request body in DgApplyInfo. Update then lowers
 * that body's leftTime by one about once a second and redraws the countdown. When leftTime is no
 * longer positive, the row asks the server for the first page of applicants again and removes the
 * body from the list held in MyDanceGroupData. The buttons send reject or approve requests for the
 * applicant's role id.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class DGAppliedInfoElem : MonoBehaviour
{
    /// <summary>
    /// Seconds between countdown ticks; Update compares game time against m_StrTime plus this
    /// value.
    /// </summary>
    const float IntervalTime = 1.0f;
    [SerializeField]
    Text m_PlayerNameText;
    [SerializeField]
    Text m_PlayerLevel;
    [SerializeField]
    Text m_CountDown;
    [SerializeField]
    GameObject m_AuthorityGroup;
    [SerializeField]
    GameObject m_GrayApplyGroup;
    [SerializeField]
    Image m_Bkg;
    [SerializeField]
    Sprite m_OnlineSprite;
    [SerializeField]
    Sprite m_OfflineSprite;
    [SerializeField]
    FaceItem m_FaceItem;
    [SerializeField]
    Image m_SexImg;
    [SerializeField]
    Image m_VipImg;

    /// <summary>
    /// Game time of the last tick; it starts at zero, so the first tick comes once Time.time passes
    /// one second.
    /// </summary>
    float m_StrTime;

    public JoinDanceGroupApplicantBody DgApplyInfo
    {
        get;
        set;
    }
	// Update is called once per frame
	void Update () {


        if (DgApplyInfo != null)
        {
            if ((Time.time > m_StrTime + IntervalTime))
            {
                if (DgApplyInfo.leftTime > 0)
                {
                    // The label shows the value before it is lowered, so 5 seconds left reads 5,
                    // then 4 on the next tick. The decrement writes into the body object given to
                    // InitDgAppliedInfo, not into a copy.
                    SetTimeToShow(DgApplyInfo.leftTime, m_CountDown);
                    DgApplyInfo.leftTime--;
                }
                else
                {
                    // Page 1 reloads the applicant list from its start, and the expired body is
                    // then removed from the local list by reference.
                    GetJoinDanceGroupApplicantListReq req = new GetJoinDanceGroupApplicantListReq();
                    req.page = 1;
                    req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                    ClientNet.SendMessage(req);
                    MyDanceGroupData.s_MyDanceGroupData.m_ListBeApplyInfo.Remove(DgApplyInfo);
                }
                m_StrTime = Time.time;
            }
        }
	}

    /// <summary>
    /// Picks a unit by size. Up to 60 seconds (zero and below included) shows seconds, and up to an
    /// hour shows whole minutes, so 3600 reads 60 minutes. Up to a day shows hours plus the
    /// remaining minutes, so 3700 gives 1 hour and 100 / 60 = 1 minute. Beyond a day it shows a
    /// compact day, hour and minute string, so 90000 gives "1d1hr0m".
    /// </summary>
    private void SetTimeToShow(int time, Text uiText)
    {
        if (time <= 60)
        {
            uiText.text = time + SystemTips.GetTipsContent("All_Second");
        }
        else if (time <= 3600 && time > 60)
        {
            int min = GetMinute(time);
            uiText.text = min + SystemTips.GetTipsContent("All_Minute");

        }
        //时间在1-24小时
        else if (time <= 24 * 3600 && time > 3600)
        {
            int hour = GetHour(time);
            int min = GetMinute(time % 3600);
            uiText.text = hour + SystemTips.GetTipsContent("All_Hour") + min + SystemTips.GetTipsContent("All_Minute");
        }
        //一天限时 
        else if (time > 24 * 3600)
        {
            int day = GetDay(time);

            int hour = GetHour(time % (24 * 3600));
            int min = GetMinute(time % 3600);
            uiText.text = string.Format("{0}d{1}hr{2}m",day,hour,min);
        }
    }


    /// <summary>
    /// Removes the remainder before dividing, which equals whole-number division for non-negative
    /// input: 150 gives 2.
    /// </summary>
    private int GetMinute(int time)
    {
        int min = 0;
        min = (time - time % 60) / 60;
        return min;
    }

    private int GetHour(int time)
    {
        int hour = 0;
        hour = (time - time % 3600) / 3600;
        return hour;
    }

    private int GetDay(int time)
    {
        int day = 0;
        day = (time - time % (24 * 3600)) / 24 / 3600;

        return day;
    }

    /// <summary>
    /// Must run before the buttons are used, since both read DgApplyInfo; Update does nothing while
    /// it is null. The countdown is drawn here at once instead of waiting for the first tick.
    /// </summary>
    public void InitDgAppliedInfo(JoinDanceGroupApplicantBody info)
    {
        DgApplyInfo = info;
        m_PlayerNameText.text = info.name;
        m_PlayerLevel.text = "LV."+info.level;
        SetTimeToShow(DgApplyInfo.leftTime, m_CountDown);
        SetMyMyAuthorityButton();
        m_Bkg.sprite = info.isOnline ? m_OnlineSprite : m_OfflineSprite;
        m_FaceItem.InitImageItem(info.roleId, info.isMale ? ESex.Male : ESex.Female);
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(info.isMale ? ESex.Male : ESex.Female);
        m_SexImg.SetNativeSize();

        m_VipImg.sprite = CommonUI.Instance.GetVipSmallSprite(info.isVip, info.vipLevel);
        m_VipImg.SetNativeSize();
        m_VipImg.gameObject.SetActive(info.isVip);
    }


    /// <summary>
    /// The approve/reject group is visible only when the player's authority list contains
    /// MangerApply.
    /// </summary>
    public void SetMyMyAuthorityButton()
    {
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.MangerApply))
            {
                m_AuthorityGroup.SetActive(true);
            }
            else
            {
                m_AuthorityGroup.SetActive(false);
            }
    }

    /// <summary>
    /// Sends a reject for this applicant in the player's current group; this method does not change
    /// the row or any list.
    /// </summary>
    public void OnRefuseApplyButton()
    {
        RejectJoinDanceGroupApplyReq req = new RejectJoinDanceGroupApplyReq();
        req.RoleId = DgApplyInfo.roleId;
        req.GroupId = MyDanceGroupData.s_MyDanceGroupData.GetMyDanceGroupID();
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Same request shape as the reject, but approving; again the row is left as it is.
    /// </summary>
    public void OnAgreeApplyButton()
    {
        ApproveJoinDanceGroupApplyReq req = new ApproveJoinDanceGroupApplyReq();
        req.RoleId = DgApplyInfo.roleId;
        req.GroupId = MyDanceGroupData.s_MyDanceGroupData.GetMyDanceGroupID();
        ClientNet.SendMessage(req);

    }

}
