/*
 * One row of a ranking list. InitTemplate parks the row, hidden, under a container and keeps the
 * rank control that supplies rank sprites and the model view. RefreshData stores the row's rank
 * id, type and period, fills in name, level, face, sex, VIP and value, and activates the row;
 * subclasses extend it. The click handlers do not keep the info object but fetch it again from
 * RankLogic with those three keys. HideSelf clears the rank id and releases the face image.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Protocols;
using System.Collections.Generic;

public class RankBaseItem : MonoBehaviour
{
    #region 属性
    int m_RankId;
    /// <summary>
    /// Together with the type and period, this is the key passed to RankLogic.GetRankInfo; HideSelf
    /// resets it to 0.
    /// </summary>
    public int RankId { get { return m_RankId; } }

    Protocols.RANK_TYPE m_RankType;
    public Protocols.RANK_TYPE RankType { get { return m_RankType; } }

    Protocols.RANK_PERIOD_TYPE m_RankTimeType;
    public Protocols.RANK_PERIOD_TYPE RankPeriodType { get { return m_RankTimeType; } }

    [SerializeField]
    GameObject m_ImgRankTxtGo;
    [SerializeField]
    Image[] m_ImgTxtRank;
    [SerializeField]
    Image m_ImgRank;
    [SerializeField]
    FaceItem m_FaceItem;
    [SerializeField]
    Text m_TxtName;
    [SerializeField]
    Image m_ImgVip;
    [SerializeField]
    Text m_TxtValue;
    [SerializeField]
    Image m_ImgSelect;
    [SerializeField]
    LayoutElement m_LayoutElement;
    [SerializeField]
    Text m_LevelText;
    [SerializeField]
    Image m_SexImg;

    RankUIControl m_RankControl;
    #endregion

    /// <summary>
    /// 初始化 
    /// </summary>
    /// <param name="pTrans"></param>
    /// <param name="control"></param>
    public void InitTemplate(Transform pTrans, RankUIControl control)
    {
        // Stays hidden until RefreshData activates it.
        gameObject.SetActive(false);
        RectTransform rt = GetComponent<RectTransform>();
        rt.SetParent(pTrans);
        GlobalFunc.InitialRectTransform(rt);
        m_RankControl = control;
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="rankInfo"></param>
    public virtual void RefreshData(RankBaseInfo rankInfo)
    {
        m_RankId = rankInfo.RankID;
        m_RankType = rankInfo.RankType;
        m_RankTimeType = rankInfo.RankPeriodType;
        // The rank picture comes from m_RankControl, so InitTemplate must have run before the
        // first refresh.
        SetRankVale(rankInfo.RankID);
        m_FaceItem.InitImageItem(rankInfo.PlayerID, rankInfo.Sex);
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(rankInfo.Sex);
        // SetNativeSize follows each sprite change so the image takes that sprite's size.
        m_SexImg.SetNativeSize();
        m_TxtName.text = rankInfo.PlayerName;
        m_LevelText.text = "LV." + rankInfo.Level;
        m_ImgVip.gameObject.SetActive(rankInfo.IsVIP);
        // The VIP sprite is set even when the badge is hidden.
        m_ImgVip.sprite = CommonUI.Instance.GetVipSmallSprite(rankInfo.IsVIP, rankInfo.VIPLevel);
        m_ImgVip.SetNativeSize();
        m_TxtValue.text = rankInfo.KeyValue.ToString();
        ChangeSelectImgState(rankInfo.HasSelected);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击第一次弹出的操作面板
    /// </summary>
    public void OnShowFirstOperatePanel()
    {
        RankBaseInfo infoData = RankLogic.Instance.GetRankInfo(m_RankTimeType, m_RankType, m_RankId);
        // Missing info or the local player's own row opens no panel.
        if (infoData != null && infoData.PlayerID != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            FriendInfo friendInfo = new FriendInfo();
            friendInfo.id = infoData.PlayerID;
            friendInfo.isVIP = infoData.IsVIP;
            friendInfo.vipLevel = infoData.VIPLevel;
            friendInfo.level = infoData.Level;
            friendInfo.sex = infoData.Sex;
            friendInfo.name = infoData.PlayerName;
            friendInfo.headIcon = infoData.HeadURL;
            List<EOperateBtnId> btnIdList = new List<EOperateBtnId>();
            // The invite button is offered only with the CanInvite authority; its callback is set
            // on the shared operate panel and invites this row's player id.
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
            {
                btnIdList.Add(EOperateBtnId.InviteDanceGroup);
                CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
                {
                    GuildLogic.Instance.InviteJoinDanceGroup(friendInfo.id);
                };
            }
            // Without that authority the panel is given an empty button list.
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, btnIdList, friendInfo.id);
        }
    }



    public void OnClickShowModel()
    {
        RankBaseInfo infoData = RankLogic.Instance.GetRankInfo(m_RankTimeType, m_RankType, m_RankId);
        if (infoData != null)
        {
            // Showing the model is delegated to the rank control.
            m_RankControl.OnClickShowModelView(infoData);
        }
    }

    /// <summary>
    /// 改变选择状态
    /// </summary>
    /// <param name="isState"></param>
    public void ChangeSelectImgState(bool isState)
    {
        m_ImgSelect.gameObject.SetActive(isState);
    }

    /// <summary>
    /// 隐藏物体
    /// </summary>
    public virtual void HideSelf()
    {
        // The id is cleared before the row is hidden and its face image released.
        m_RankId = 0;
        this.gameObject.SetActive(false);
        m_FaceItem.RelaseImage();
    }


    #region 私有方法

    void SetRankVale(int rankId)
    {
        // Ranks up to 3 show a single medal sprite; larger ranks are drawn with two digit images.
        if (rankId <= 3)
        {
            m_ImgRankTxtGo.SetActive(false);
            m_ImgRank.sprite = m_RankControl.GetRankSprite(rankId);
            m_ImgRank.gameObject.SetActive(true);
            m_ImgRank.SetNativeSize();
        }
        else
        {
            m_ImgRankTxtGo.SetActive(true);
            // Tens and ones digits: 47 gives 4 and 7, while 5 gives a tens digit of 0, which hides
            // the tens image so only 5 shows.
            int tenNum = (rankId / 10) % 10;
            m_ImgTxtRank[0].gameObject.SetActive(tenNum != 0);
            m_ImgTxtRank[0].sprite = m_RankControl.GetRankNumSpr(tenNum);

            int onNum = rankId % 10;
            m_ImgTxtRank[1].sprite = m_RankControl.GetRankNumSpr(onNum);
            m_ImgRank.gameObject.SetActive(false);
        }
    }

    #endregion

    


    public float GetPreferredHeight()
    {
        // RankListView reads this height to size its row count and to offset the content when
        // recycling rows.
        return m_LayoutElement.preferredHeight;
    }
}
