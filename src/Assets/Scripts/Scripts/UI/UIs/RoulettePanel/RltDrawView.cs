/*
 * Roulette draw panel. ShowView fills the slot items from the loot list, stores the version, reset
 * deadline and roulette item id, and shows the point and item counts. OnDrawBtnClick opens quick
 * buy when the bag holds fewer roulette items than the draw needs; otherwise it sends a draw
 * request and sets IsDrawing until OnGetDrawRsp arrives. The response shows either the results or
 * an error tip, then refreshes the owning RouletteControl and the item count. Update redraws a
 * countdown to the reset every frame.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class RltDrawView : MonoBehaviour
{
    [SerializeField]
    private RltRewardItem[] m_SlotItems;
    [SerializeField]
    private RltResultView m_ResultView;
    [SerializeField]
    private Text m_ResetTimeText;
    [SerializeField]
    private Text m_LuckyPointsText;
    [SerializeField]
    private Text m_RltItemCountText;

    private int m_Version;
    private float m_ResetEndTime;
    private int m_RouletteItemId;
    private RouletteControl m_RouletteControl;

    public bool IsDrawing { get; private set; }

    public void ShowView(int version, int resetLeftSeconds, int luckyPoints, int rouletteCoinNumber, List<ItemAddInfo> lootSlots, int rouletteItemId, RouletteControl rouletteControl)
    {
        m_Version = version;
        // Stored as an absolute deadline so Update can derive the remaining time each frame.
        m_ResetEndTime = Time.time + resetLeftSeconds;
        m_RouletteItemId = rouletteItemId;
        m_RouletteControl = rouletteControl;
        m_LuckyPointsText.text = luckyPoints.ToString();

        // A null list hides every slot. Slots past the end of the list are hidden, and list
        // entries past the slot count are not shown.
        int slotCount = lootSlots != null ? lootSlots.Count : 0;
        for (int i = 0; i < m_SlotItems.Length; i++)
        {
            if (i < slotCount)
            {
                m_SlotItems[i].InitItem(lootSlots[i], ERltRewardType.Normal, i);
                m_SlotItems[i].SetViewVisible(true);
            }
            else
            {
                m_SlotItems[i].SetViewVisible(false);
            }
        }
        RefreshRltItemCount();
        SetViewVisible(true);
    }

    public void RefreshRltItemCount()
    {
        m_RltItemCountText.text = ItemBagLogic.Instance.GetItemCount(m_RouletteItemId).ToString();
    }

    public void SetViewVisible(bool flag)
    {
        if (!flag)
        {
            // Hiding clears IsDrawing so that a draw left waiting does not block draws after the
            // panel is reopened.
            IsDrawing = false;
        }
        gameObject.SetActive(flag);
    }

    public void OnDrawBtnClick(int drawCount)
    {
        if (IsDrawing)
        {
            return;
        }
        if (ItemBagLogic.Instance.GetItemCount(m_RouletteItemId) < drawCount)
        {
            ShoppingCartLogic.Instance.OnQuickBuyItem(m_RouletteItemId);
            return;
        }
        PlayerActivityRouletteDrawReq req = new PlayerActivityRouletteDrawReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.Roulette);
        req.drawCount = drawCount;
        req.version = m_Version;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_Roulette_Draw_Rsp);
        // Set after sending, so further clicks return early until OnGetDrawRsp or hiding clears
        // it.
        IsDrawing = true;
    }

    public void OnGetDrawRsp(PlayerActivityRouletteDrawRsp rsp)
    {
        IsDrawing = false;
        if (rsp.errorCode != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString())));
        }
        else
        {
            m_ResultView.ShowView(rsp.rewardTypeList, rsp.rewardList);
        }
        m_RouletteControl.RefreshView();
        RefreshRltItemCount();
    }

    private void Update()
    {
        int left = Mathf.Max(0, (int)(m_ResetEndTime - Time.time));
        // For example, 3725 seconds left shows 01:02:05. Hours are not wrapped, so 90000 shows
        // 25:00:00.
        m_ResetTimeText.text = (left / 3600).ToString("D2") + ":" + (left / 60 % 60).ToString("D2") + ":" + (left % 60).ToString("D2");
    }
}
