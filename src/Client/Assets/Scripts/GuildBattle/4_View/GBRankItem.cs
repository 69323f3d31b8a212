/*
 * Fills one row of the guild ranking list from a DanceGroupWarGroupRankingInfo and its rank. Flag
 * and digit sprites come from the owning GBRankView, which must be set in the inspector. Ranks 1
 * to 3 use their own icon objects, ranks 4 to 999 are drawn with digit images, and higher ranks
 * are shown as plain text.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBRankItem : MonoBehaviour 
{
    [SerializeField]
    private GBRankView m_RankView;

    #region UI控件
    //军团排行
    [SerializeField]
    private GameObject[] RankNumObjs;
    //数字记数 
    [SerializeField]
    private Image[] RankNumImgs;
    //PLUS数
    [SerializeField]
    private Text RankNumTxt;

    //军团图标
    [SerializeField]
    private Image m_GuildIcon;
    //车旗
    [SerializeField]
    private Image m_FlagIcon;
    //军团名
    [SerializeField]
    private Text m_GuildNameTxt;
    //团长名
    [SerializeField]
    private Text m_LeaderNameTxt;
    //积分
    [SerializeField]
    private Text m_CurrentPointTxt;
    //据点
    [SerializeField]
    private Text m_HoldNumTxt;
    //军团资源
    [SerializeField]
    private Text m_SourceNumTxt;
    //声望
    [SerializeField]
    private Text m_RewardTxt;
    #endregion

    private DanceGroupWarGroupRankingInfo info;

    //初始化
    public void InitItem( DanceGroupWarGroupRankingInfo info, int rankNum )
    {
        this.info = info;

        //排行
        SetRankNumIco(rankNum);

        if(info == null)
        {
            Debug.LogError("GBRankItem:info is null!");
            return;
        }

        //军团头像
        m_GuildIcon.sprite = CommonUI.Instance.GetGuildBadge(info.badge - 1);

        //Flag
        GBRankRecordView.TeamSide sideTeam = info.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId? GBRankRecordView.TeamSide.Blue  : GBRankRecordView.TeamSide.Red;
        // The player's own guild gets the Blue flag (index 1), and every other guild gets Red
        // (index 0).
        m_FlagIcon.sprite = m_RankView.FlagSprites[(int)sideTeam];

        //军团名称
        m_GuildNameTxt.text = info.groupName;
        //军团长
        m_LeaderNameTxt.text = info.presidentName;
        //积分
        m_CurrentPointTxt.text = info.scores.ToString();
        //据点数
        m_HoldNumTxt.text = info.stages.ToString();
        //资源
        m_SourceNumTxt.text = info.totalResource.ToString();
        //钻石
        m_RewardTxt.text = info.honourBonus.ToString();
    }


    //排行设置
    private void SetRankNumIco( int  ranknum )
    {
        for (int i = 0; i < RankNumObjs.Length; i++)
        {
            // Activates only the object at index rank - 1 and hides the rest; for rank 2 that is
            // RankNumObjs[1].
            RankNumObjs[i].SetActive((i == ranknum-1));
        }

        if(ranknum > 999 )
        {
            RankNumTxt.gameObject.SetActive(true );
            RankNumTxt.text = ranknum.ToString();
        }
        else
        {
            RankNumTxt.gameObject.SetActive(false);

            if(ranknum > 3)
            {
                // Index 3 holds the digit display, and each character minus '0' picks its digit
                // sprite. Example: rank 47 sets image 0 to NumSprites[4] and image 1 to
                // NumSprites[7], and hides image 2.
                RankNumObjs[3].SetActive(true );
                string tempString = string.Empty + ranknum;

                for(int index = 0; index < tempString.Length; index++)
                {
                    RankNumImgs[index].sprite = m_RankView.NumSprites[tempString[index]-'0'];
                    RankNumImgs[index].gameObject.SetActive(true);
                }

                for(int index = tempString.Length; index < 3; index++ )
                {
                    RankNumImgs[index].gameObject.SetActive(false);
                }
            }
        }
    }
}
