/*
 * Drives the card grid of the secret zone. ShowView fills the cards and cost data from a state
 * notification, and draw requests go out either for one clicked card or for all unopened cards at
 * once. Draw responses reach OnDrawRsp through the controller, which refreshes and animates the
 * cards. RefreshDrawingStatus locks the buttons while any card is drawing and hands control back
 * to the controller once none is. The view also keeps the record list, the reward previews and a
 * once-per-second countdown to the next reset.
 */
using Protocols;
using StaticData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SecretZoneView : MonoBehaviour {
    [SerializeField] private SecretZoneCardItem[] m_ItemList = null;
    [SerializeField] private Button m_RefreshBtn;
    [SerializeField] private Button m_DrawBtn;
    [SerializeField] private Button m_CloseBtn;
    [SerializeField] private Text m_ItemCountText;
    [SerializeField] private CommonItemBase m_ItemIcon;
    [SerializeField] private GameObject m_RecordPreb;
    [SerializeField] private Transform m_RecordParent;
    [SerializeField] private SecretZoneRewardItem[] m_BigRewardList;
    [SerializeField] private Text m_TipText;
    [SerializeField] private Text m_RefreshTimeText;

    private int m_DrawItemId; //抽奖道具Id
    private int m_RefreshItemId;
    private int m_RefreshItemCount;
    private List<SecretZoneRecordItem> m_RecordList;
    private SecretZoneControl m_SecretZoneCtrl;
    private bool m_IsDrawing;

    /// <summary>
    /// Setting this also locks or unlocks the refresh, close and draw buttons; the draw button
    /// stays off while drawing and whenever fewer than two cards are unopened.
    /// </summary>
    public bool IsDrawing {
        get {
            return m_IsDrawing;
        }
        set {
            m_IsDrawing = value;

            m_DrawBtn.interactable = GetUnopenedItemsCount() >= 2 && !value;
            m_RefreshBtn.interactable = !value;
            m_CloseBtn.interactable = !value;
        }
    }

    public void ShowView(PlayerActivitySecretZoneStateNtf ntf, SecretZoneControl ctrl) {
        m_DrawItemId = ntf.SecretZoneItemId;
        m_RefreshItemId = ntf.ResetMoneyType;
        m_RefreshItemCount = ntf.ResetMoneyCount;
        m_SecretZoneCtrl = ctrl;

        // A count mismatch leaves every card untouched, while the rest of the view is still
        // refreshed.
        if (ntf.cards.Count != m_ItemList.Length) {
            Debug.LogError("Secret zone : Invalid card count !");
        } else {
            for (ushort i = 0; i < m_ItemList.Length; ++i) {
                // Cards are paired with notification entries by position.
                m_ItemList[i].InitItem(i, ntf.cards[i], this);
            }
        }

        RefreshItemCountText();
        RefreshDrawBtnState(); // 刷新开牌按钮状态
        ItemStaticData staticData = GlobalFunc.GetStaticDataById<ItemStaticData>(m_DrawItemId);
        // A missing static entry for the draw item leaves the tip text empty.
        m_TipText.text = staticData == null ? string.Empty : SystemTips.GetTipsContent("SecretZoneDrawTip", staticData.Name);

        // 设置抽奖道具图标
        m_ItemIcon.InitItem(ntf.SecretZoneItemId, true, true);
        m_ItemIcon.SetViewVisible(true);

        SetViewVisible(true);
    }

    public void ShowRecords(List<RouletteDrawRecord> records) {
        
        // Record items are pooled: created lazily, reused by position and hidden rather than
        // destroyed, so the pool only grows, up to 30 entries.
        if (m_RecordList == null)
            m_RecordList = new List<SecretZoneRecordItem>();
        
        //一次性: 隐藏掉 全部
        for(int i = 0; i < m_RecordList.Count; i++)
        {
            m_RecordList[i].SetViewVisible(false);   
        }

        //新的放最前:先按时间排序
        records.Sort(delegate(RouletteDrawRecord record1, RouletteDrawRecord record2) {
            return record2.createTime.CompareTo(record1.createTime); //倒序正好
        });


        //遍历 写 当前传过来的 记录列表
        for (int i = 0; i < records.Count; ++i) {
            // Only the 30 newest records are shown; the rest are logged and dropped.
            if(i >= 30)
            {
                Debug.LogError("too much:" +records.Count);
                break; //多了
            }

            SecretZoneRecordItem recordItem = null;
            if (i < m_RecordList.Count) { //复用已有的，多了就再生成
                recordItem = m_RecordList[i];
            } else {
                GameObject recordObj = Instantiate(m_RecordPreb) as GameObject;
                recordObj.transform.SetParent(m_RecordParent);
                recordObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                recordObj.transform.localScale = Vector3.one;
                recordItem = recordObj.GetComponent<SecretZoneRecordItem>();
                m_RecordList.Add(recordItem);
            }

            // Moving each item last in loop order leaves the shown items at the end of the parent
            // in sorted order, after any hidden leftovers.
            recordItem.transform.SetAsLastSibling(); //新弹出的最上面
            recordItem.InitItem(records[i].roleName, records[i].itemId, records[i].itemCount, records[i].itemDuration);
        }
    }

    public void ShowBigRewards(List<SecretZoneReward> rewards) {
        
        //一次性: 隐藏掉 全部
        for (int i = 0; i < m_BigRewardList.Length; i++) {
            m_BigRewardList[i].SetViewVisible(false);
        }

        // On a null or mismatched list every preview stays hidden.
        if (rewards == null || rewards.Count != m_BigRewardList.Length) {
            Debug.LogError("Secret zone : Invalid big reward count!");
            return;
        }
   
        //逐个初始化
        for (int i = 0; i < m_BigRewardList.Length; ++i) {
            m_BigRewardList[i].InitItem(new CommonItemInfo { ItemId = rewards[i].ItemId, Count = rewards[i].ItemCount, LeftTime = rewards[i].ItemDuration }, rewards[i].quality);
            m_BigRewardList[i].SetViewVisible(true);
        }
    }
    
    //刷新列表下面 那块倒计时 xx天后刷新
    public void ResetTime(DateTime resetTime) {
        // Stops the previous countdown so only one updates the label; this also stops any other
        // coroutine running on this component.
        StopAllCoroutines();
        StartCoroutine(RefreshTime(resetTime));
    }

    public void OnRefreshBtnClick() {
        // With unopened cards left, the player confirms a reset against the listed cost; with all
        // cards open the confirmation shows no cost. Both paths send the same reset request.
        if (GetUnopenedItemsCount() != 0) { // 刷新费用
            TipsBoxControl tipsBoxCtrl = CommonUI.Instance.TipsBox;
            string tips =  SystemTips.GetTipsContent("SecretZonePayRefreshConfirmTip");
            string daysLeftTips = string.Empty;

            List<CommonItemInfo> cost = new List<CommonItemInfo>();
            cost.Add(new CommonItemInfo { ItemId = m_RefreshItemId, Count = m_RefreshItemCount });
            tipsBoxCtrl.ShowYesNoTipsBox(new TipsBoxContent(tips, daysLeftTips, cost), () => {
                PlayerActivitySecretZoneResetReq refreshReq = new PlayerActivitySecretZoneResetReq();
                refreshReq.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SecretZone);
                ClientNet.SendMessage(refreshReq);
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Reset_Rsp);
            }, null);
        } else { // 刷新不收费
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("SecretZoneFreeRefreshConfirmTip"), string.Empty, null), () => {
                PlayerActivitySecretZoneResetReq refreshReq = new PlayerActivitySecretZoneResetReq();
                refreshReq.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SecretZone);
                ClientNet.SendMessage(refreshReq);
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Reset_Rsp);
            }, null);
        }
    }

    public void OnDrawBtnClick() {
        TipsBoxControl tipsBoxCtrl = CommonUI.Instance.TipsBox;
        string tips = SystemTips.GetTipsContent("SecretZoneOpenAllConfirmTip");
        string daysLeftTips = string.Empty;

        List<CommonItemInfo> cost = new List<CommonItemInfo>();
        // The confirm box shows one draw item per unopened card; the count is checked again on
        // confirm, after the player's choice.
        cost.Add(new CommonItemInfo { ItemId = m_DrawItemId, Count = GetUnopenedItemsCount() });
        tipsBoxCtrl.ShowYesNoTipsBox(new TipsBoxContent(tips, daysLeftTips, cost), () => {
            if (CheckDrawItemCount(GetUnopenedItemsCount())) {

                // 抽奖
                for (int i = 0; i < m_ItemList.Length; ++i) {
                    // Only unopened cards are marked drawing; RefreshDrawingStatus keeps the view
                    // locked while any of them still reports drawing.
                    m_ItemList[i].IsDrawing = !m_ItemList[i].IsOpen;
                }

                PlayerActivitySecretZoneDrawReq drawReq = new PlayerActivitySecretZoneDrawReq();
                drawReq.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SecretZone);
                // Type 9 is the value OnDrawRsp routes to PlayDrawAllAnim.
                drawReq.drawType = 9;
                ClientNet.SendMessage(drawReq);
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Draw_Rsp);
            }
        }, null);
    }

    public void OnCardItemClick(SecretZoneCardItem cardItem) {
        // Opening one card costs one draw item; when short, CheckDrawItemCount shows the buy
        // prompt and nothing is sent.
        if (CheckDrawItemCount(1)) {
            cardItem.WaitForRsp = true;

            PlayerActivitySecretZoneDrawReq drawReq = new PlayerActivitySecretZoneDrawReq();
            drawReq.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SecretZone);
            drawReq.drawType = 1;
            drawReq.cardIndex = cardItem.Index;
            ClientNet.SendMessage(drawReq);
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SecretZone_Draw_Rsp);
        }
    }

    /// <summary>
    /// Any card still drawing keeps the view locked; once none is, the view unlocks and the
    /// controller applies any state notification it held back during the draw.
    /// </summary>
    public void RefreshDrawingStatus() {
        for (int i = 0; i < m_ItemList.Length; ++i) {
            if (m_ItemList[i].IsDrawing == true) {
                IsDrawing = true;
                return;
            }
        }

        IsDrawing = false;
        m_SecretZoneCtrl.RefreshView();
    }

    public void OnDrawRsp(List<int> cardList, int drawType, List<SecretZoneCard> cards) {
        // A single draw matches the card whose Index equals the first returned entry and shows the
        // first returned card with no delay. A type 1 response with a null or empty list falls
        // through to the final branch.
        if (drawType == 1 && cardList != null && cardList.Count > 0) { // 单独抽奖
            for (int i = 0; i < m_ItemList.Length; ++i) {
                if (m_ItemList[i].Index == cardList[0]) {
                    m_ItemList[i].WaitForRsp = false;
                    m_ItemList[i].RefreshItem(cards[0]);
                    m_ItemList[i].PlayAnim(0f);
                }
            }
        }
        else if (drawType == 9) { // 全部开启
            PlayDrawAllAnim(cardList, cards);
        }
        else { // 一个都没翻过
            // Any other response clears the waiting and drawing flags on every card, unblocking
            // the grid.
            for (int i = 0; i < m_ItemList.Length; ++i) {
                m_ItemList[i].WaitForRsp = false;
                m_ItemList[i].IsDrawing = false;
            }
        }

        RefreshDrawBtnState();
    }

    public void RefreshItemCountText() {
        m_ItemCountText.text = ItemBagLogic.Instance.GetItemCount(m_DrawItemId).ToString();
    }

    private void SetViewVisible(bool flag) {
        gameObject.SetActive(flag);
    }

    private void RefreshDrawBtnState() {
        int unopenedItemCount = GetUnopenedItemsCount();
        // The label is filled with the unopened count; SetNativeSize then resizes the button to
        // its sprite.
        m_DrawBtn.GetComponentInChildren<Text>().text = SystemTips.GetTipsContent("SecretZoneDrawBtnText", unopenedItemCount.ToString());
        m_DrawBtn.interactable = unopenedItemCount >= 2;
        m_DrawBtn.GetComponent<Image>().SetNativeSize();
    }

    // 未翻开的卡牌数量
    private int GetUnopenedItemsCount() {
        int count = 0;
        for (int i = 0; i < m_ItemList.Length; ++i) {
            if (!m_ItemList[i].IsOpen)
                ++count;
        }

        return count;
    }

    /// <summary>
    /// Compares the bag count of the draw item with count; on a shortage it offers a quick buy and
    /// returns false. A missing static entry also returns false, without any prompt.
    /// </summary>
    private bool CheckDrawItemCount(int count) {
        ItemStaticData itemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(m_DrawItemId);
        if (itemInfo != null) {
            bool isEnough = ItemBagLogic.Instance.GetItemCount((EItemType)itemInfo.Type, itemInfo.Id) >= count;
            if (isEnough)
                return true;

            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Item_NeedBuyItem", itemInfo.Name), string.Empty, null),
                SystemTips.GetTipsContent("Item_BuyNowTip"), () => { ShoppingCartLogic.Instance.OnQuickBuyItem(itemInfo.Id); }, string.Empty, null);
            return false;
        }

        return false;
    }

    private void PlayDrawAllAnim(List<int> cardList, List<SecretZoneCard> cards) {
        // Entries of cardList are positions in m_ItemList, paired with cards by order. Each entry
        // starts 0.08 seconds after the previous one, so the fourth waits 0.24 seconds; already
        // open cards are skipped but still use up their slot in the timing.
        for (int i = 0; i < cardList.Count; ++i) {
            if (!m_ItemList[cardList[i]].IsOpen) {
                m_ItemList[cardList[i]].WaitForRsp = false;
                m_ItemList[cardList[i]].RefreshItem(cards[i]);
                m_ItemList[cardList[i]].PlayAnim(i * 0.08f);
            }
        }
    }

    private void OnDisable() {
        for (int i = 0; i < m_ItemList.Length; ++i) {
            m_ItemList[i].ReleaseAtlas(); // 释放图集资源
        }

        m_ItemIcon.ReleaseAtlas();
    }

    private IEnumerator RefreshTime(DateTime resetTime) {
        // Counts down once per second against server time; after resetTime passes the loop ends
        // and the label keeps its last value.
        while (true) {
            // 距离刷新时间
            TimeSpan ts = resetTime.Subtract(ServerTime.Instance.CurServerTime);
            if (ts.TotalSeconds < 0) {
                break;
            }

            m_RefreshTimeText.text = FormatTime((int)ts.TotalSeconds);
            yield return new WaitForSeconds(1f);
        }
    }

    private string FormatTime(int seconds)
    {
        // Negative input shows as zero. Hours are not wrapped into days: 90061 seconds gives
        // 25:01:01.
        if (seconds < 0)
        {
            seconds = 0;
        }
         
         int mm,ss,hh;

         ss = seconds%60; //取出秒
         mm = (seconds/60)%60; //取出分
         hh = (seconds/60)/60;//取出时


         StringBuilder sb = new StringBuilder();
         //实位数显示
         sb.Append(hh.ToString("D2"));
         sb.Append(":");
         sb.Append(mm.ToString("D2"));
         sb.Append(":");
         sb.Append(ss.ToString("D2"));

         return sb.ToString();
    }


}
