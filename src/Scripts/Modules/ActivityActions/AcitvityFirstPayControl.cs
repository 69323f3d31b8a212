/*
 * Shows the first-recharge activity window. On show it reads the first-charge data held by
 * ActivityLogic, converts its reward list into item infos, fills a fixed set of reward slots and
 * writes the activity date range. The recharge button hides the window, then either sends a
 * payment message on the NORTHAMERICA platform or opens the recharge window. PrepareToShow
 * attaches the shared item detail view to this window's canvas. AlreadyHide frees that view again
 * and clears the collected rewards, so each show starts from an empty list.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 活动窗口-首次充值
/// </summary>
public class AcitvityFirstPayControl : UIWindow
{
    #region 外部调用 Button Event

    [SerializeField]
    private Text m_TxtMoneyDesc;
    [SerializeField]
    private RawImage m_AcitivityIcon;
    [SerializeField]
    private ActivityRewardItem[] m_Reward;

    [SerializeField]
    private ActivityRewardItem m_PreCommonReward;

    [SerializeField]
    private Text m_TxtTimeRange;

    private RenderTexture m_RenderTexture;
    private TextureLoader m_TextureLoader;
    List<ActivityRewardItem> m_MainRewardList = new List<ActivityRewardItem>();

    /// <summary>
    /// Filled by InitRewardList on each show and cleared in AlreadyHide; slot i of m_Reward shows
    /// entry i.
    /// </summary>
    List<CommonItemInfo> m_GameMinorReward = new List<CommonItemInfo>();
    ActivityFirstChargeData m_Data = new ActivityFirstChargeData();


    public void OnGOTOCharge()
    {
        // The window is hidden before either payment path runs.
        UIManager.HideUI(EWndID.UI_ActivityFirstRecharge);
        Debug.Log("=====OnGOTOCharge=" + PCommonLogic.PlatformID);
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge, null);
        }
    }
    public void OnClose()
    {
        UIManager.HideUI(EWndID.UI_ActivityFirstRecharge);
    }

    /// <summary>
    /// 准备打开UI
    /// </summary>
    /// <param name="uiData">此UI数据对象</param>
    protected override void PrepareToShow(System.Object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
    }
    /// <summary>
    /// 准备好打开UI
    /// </summary>
    /// <param name="uiData">此UI数据对象</param>
    protected override void ReadyToShow(System.Object uiData)
    {
        m_Data = ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData;
        // Until the server data has arrived, the slots and date text keep whatever they showed
        // before, and only an error is logged.
        if (m_Data.m_IsInitedData)
        {
            InitRewardList(m_Data);
            //初始化显示奖励物品
            for (int i = 0; i < m_Reward.Length; i++)
            {
                // With 4 slots and 2 rewards, slots 0 and 1 are filled and slots 2 and 3 are
                // hidden; rewards beyond the slot count are not shown.
                if (i < m_GameMinorReward.Count)
                {
                    m_Reward[i].InitItem(m_GameMinorReward[i], false);
                    m_Reward[i].SetViewVisible(true);
                }
                else
                {
                    m_Reward[i].SetViewVisible(false);
                }

            }
            m_TxtTimeRange.text = m_Data.BeginTime.ToString("yyyy-MM-dd") + " to " + m_Data.EndTime.ToString("yyyy-MM-dd");
        }
        else
        {
            Debug.LogError("the first charge data is not received from server");
        }
    }
    private void InitRewardList(ActivityFirstChargeData data)
    {
        List<GameItemBase> rewards = data.RewardList;

        // A null reward list leaves m_GameMinorReward empty, which hides every slot.
        if (rewards != null)
        {
            // Types are matched exactly with GetType, so a subclass of either item type, or any
            // other item type, is skipped and gets no slot.
            for (int i = 0; i < rewards.Count; i++)
            {
                //将奖励转换为GameItemBase
                if (rewards[i].GetType() == typeof(GameNormalItem))
                {
                    CommonItemInfo citem = new CommonItemInfo();
                    citem.ItemId = ((GameNormalItem)rewards[i]).ItemId;
                    citem.Count = ((GameNormalItem)rewards[i]).ItemCount;
                    citem.LeftTime = ((GameNormalItem)rewards[i]).ItemDuration;
                    m_GameMinorReward.Add(citem);
                }
                else if (rewards[i].GetType() == typeof(GameResourceItem))
                {
                    CommonItemInfo citem = new CommonItemInfo();
                    citem.ItemId = ((GameResourceItem)rewards[i]).ItemId;
                    citem.Count = ((GameResourceItem)rewards[i]).ItemCount;
                    citem.LeftTime = ((GameResourceItem)rewards[i]).ItemDuration;
                    m_GameMinorReward.Add(citem);
                }
            }
        }
    }

    /// <summary>
    /// 已经关闭ui之后动作
    /// </summary>
    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        CommonUI.Instance.ItemDetailView.Free();
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }

        if (m_TextureLoader != null)
        {
            m_TextureLoader.ReleaseTexture();
        }
        m_TextureLoader = null;
        m_MainRewardList.Clear();
        // Cleared here because InitRewardList only appends; without this, the next show would list
        // the previous rewards again.
        m_GameMinorReward.Clear();
    }

    #endregion
}
