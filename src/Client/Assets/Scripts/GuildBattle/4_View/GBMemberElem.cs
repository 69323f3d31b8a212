/*
 * Shows one guild member row in the battle roster from a ParticipateMemberInfo and turns its
 * buttons into server requests. ShowView fills the avatar, VIP, level, sex, scores and
 * contribution badge, and stores the role id. It also uses the member's participate flag to choose
 * whether the appoint or the cancel button shows. The appoint and cancel handlers send
 * DanceGroupWarEditParticipateMemberReq for the stored role id and leave the row as it is, so it
 * changes only when ShowView runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBMemberElem : MonoBehaviour 
{
    #region 显示控件
    [SerializeField]
    //参战按钮
    private Button m_AppointBtn;
    [SerializeField]
    //取消按钮
    private Button m_CancleAppointBtn;
    [SerializeField]
    //参战取消文本
    private Text m_AppointText;
    [SerializeField]
    //上星期的贡献
    private Text m_LastWeekAchievement;
    [SerializeField]
    //备战贡献
    private Text m_PrePareContribution;
    [SerializeField]
    //头像文本
    private FaceItem m_Head;
    [SerializeField]
    //参加战斗状态
    private GameObject m_BattleStateObj;
    [SerializeField]
    //VIP的等级图标
    private Image m_VipImg;
    [SerializeField]
    //玩家名称
    private Text m_MemberName;
    [SerializeField]
    //玩家等级
    private Text m_Level;
    [SerializeField]
    //玩家性别
    private Image m_SexImg;
    [SerializeField]
    //操作按钮Obj
    private GameObject m_OperateBtn;
    [SerializeField]
    //备战贡献等级标记
    private Image m_ContributionLevelImg;
    [SerializeField]
    //备战贡献标记图片
    private Sprite[] m_ContributionLevelSprites;
    #endregion

    //该菜单玩家的RoleId
    private ulong m_RoleId;

    public void ShowView(ParticipateMemberInfo info)
    { 
        //受否显示操作按钮
        m_OperateBtn.SetActive(info.playerInfo.id != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);

        // Only the leader gets interactable appoint and cancel buttons; other members still see
        // them, but disabled.
        bool isCanOperate = GuildBattleLogic.Instance.Job == EDGJob.Leader? true: false;
        //同时赋值RoleId
        m_RoleId = info.playerInfo.id;

        m_Head.InitImageItem(info.playerInfo.id, info.playerInfo.sex);
        m_LastWeekAchievement.text = info.totalScore.ToString();
        m_PrePareContribution.text = info.prepareContribution.ToString();

        m_VipImg.sprite = CommonUI.Instance.GetVipBigSprite(info.playerInfo.isVIP, info.playerInfo.vipLevel);
        m_VipImg.gameObject.SetActive(info.playerInfo.isVIP);

        m_Level.text = "Lv." + info.playerInfo.level;
        m_MemberName.text = info.playerInfo.name;
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(info.playerInfo.sex);

        // Levels 1 to 4 use sprite level - 1, level 5 and above use the last sprite, and 0 or
        // below hides the badge, so the array needs at least four entries. Example: level 3 shows
        // m_ContributionLevelSprites[2], and level 7 shows the final entry.
        if(info.prepareContributionLevel <= 0)
        {
            m_ContributionLevelImg.gameObject.SetActive(false);
        }
        else if(info.prepareContributionLevel > 0 && info.prepareContributionLevel < 5)
        {
            m_ContributionLevelImg.gameObject.SetActive(true);
            m_ContributionLevelImg.sprite = m_ContributionLevelSprites[info.prepareContributionLevel - 1];
        }
        else
        {
            m_ContributionLevelImg.gameObject.SetActive(true);
            m_ContributionLevelImg.sprite = m_ContributionLevelSprites[m_ContributionLevelSprites.Length-1];
        }

        //是否已经参战
        if(info.participate )
        {
            m_AppointBtn.gameObject.SetActive(false );
            m_CancleAppointBtn.gameObject.SetActive( true );

            //是否显示参战状态
            m_BattleStateObj.SetActive( true );
        }
        else
        {
            m_AppointBtn.gameObject.SetActive(true );
            m_CancleAppointBtn.gameObject.SetActive(false );

            //是否显示参战状态
            m_BattleStateObj.SetActive(false );
        }

        m_AppointBtn.interactable = isCanOperate;
        m_CancleAppointBtn.interactable = isCanOperate;

        this.gameObject.SetActive(true);
    }

    public void HideView()
    {
        this.gameObject.SetActive(false);
    }
    #region 按钮事件

    public void OnClickOperateBtn()
    {
        //弹出操作菜单
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.MyDanceGroup, null, m_RoleId);
    }

    //添加按钮
    public void OnClickAppointBtn()
    {
        DanceGroupWarEditParticipateMemberReq req = new DanceGroupWarEditParticipateMemberReq();
        req.roleId = m_RoleId;

        // true adds the member to the battle list; OnClickCancleBtn sends the same request with
        // false.
        req.participate = true;

        ClientNet.SendMessage(req);
    }

    //取消按钮
    public void OnClickCancleBtn()
    {
        DanceGroupWarEditParticipateMemberReq req = new DanceGroupWarEditParticipateMemberReq();
        req.roleId = m_RoleId;

        req.participate = false;

        ClientNet.SendMessage(req);
    }

    #endregion
}
