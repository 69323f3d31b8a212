/*
 * Shows the recharge window and keeps its list of purchase items in step with the
 * RechargeStaticData table. On show, InitView sizes the two background halves and places the item
 * area for either the first-charge layout (with ad) or the normal one. It then reuses pooled
 * RechargeItem views, creates more as needed, and hides any surplus. While the window is shown,
 * two event listeners are registered; AlreadyHide must remove exactly the same pairs. The order-id
 * response starts a platform payment and a loading overlay, and Update ends the overlay once
 * WaitTime passes.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using StaticData;

public class RechargeControl : UIWindow
{
    /// <summary>
    /// Seconds of real time the loading overlay may stay up after a payment starts before Update
    /// hides it.
    /// </summary>
    private const int WaitTime = 30;

	#region  UI Components

	[SerializeField]
    private Transform m_ItemParent;
    [SerializeField]
    private GameObject m_RechargeItemPreb;
    [SerializeField]
    private RectTransform m_BkgLeft;
    [SerializeField]
    private RectTransform m_BkgRight;
    [SerializeField]
    private RechargeAdView m_Ad;

	#endregion

	#region  Data Filed

	/// <summary>
	/// Set by GetOrderIdRsp. Cleared by the Update timeout or by any InitView rebuild.
	/// </summary>
	private bool m_StartWaiting;
    private float m_TimeStartWait;
    /// <summary>
    /// Pool of item views. Entries are only added, never removed; surplus ones are hidden instead.
    /// </summary>
    private readonly List<RechargeItem> m_ItemList = new List<RechargeItem>();
    /// <summary>
    /// Windows that make GetShouldShowWndID return None when any of them is open besides the one
    /// being hidden.
    /// </summary>
    private List<EWndID> m_ConflictWndIDs = new List<EWndID>
    {
	    EWndID.UI_GuildLobby
    };

	#endregion

	#region  Public Method

	public void OnPayCallback(string result)
    {
        Debug.LogError("OnPayCallback:"+result);
        NetWaitControl.StopWaiting();
        LoadingControl.ShowLoading(false);
    }

    public void OnCloseBtnClick()
    {
        UIManager.HideUI(EWndID.UI_Recharge);
    }

    #endregion

    #region  Private Method

    /// <summary>
    /// The shared ItemDetailView is attached under this window here and freed again in AlreadyHide.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        InitView();
        CommonUI.Instance.ItemDetailView.AttachTo(transform, false);
    }

    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        // The generic arguments must match those used in AlreadyHide, or the removal will not find
        // this listener.
        EventManager.AddL2UEventListener("L2U_Pay_GetAttrRsp", GetAttrRsp);
        EventManager.AddL2UEventListener<string, string>("L2U_Pay_GetOrderIdRsp", GetOrderIdRsp);
    }

    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
        EventManager.RemoveL2UEventListener("L2U_Pay_GetAttrRsp", GetAttrRsp);
        EventManager.RemoveL2UEventListener<string, string>("L2U_Pay_GetOrderIdRsp", GetOrderIdRsp);
    }

    private void GetAttrRsp()
    {
        // Passing true forces the normal layout and rebate text whatever IsFirstCharged still
        // says.
        InitView(true);
    }

    private void GetOrderIdRsp(string productId, string orderId)
    {
        // This platform receives only the product and order ids. Other non-Internal platforms get
        // full role details. The Internal platform starts no payment.
        if (PCommonLogic.PlatformID == EPID.MOMO)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("productId", productId);
            dict.Add("number", orderId);
            PCommonLogic.CallPlatformMethod("beginpay", MiniJSON.jsonEncode(dict));
            // realtimeSinceStartup ignores Time.timeScale, so the timeout still runs while the
            // game is paused.
            m_TimeStartWait = Time.realtimeSinceStartup;
            m_StartWaiting = true;
            LoadingControl.ShowLoading(true);
        }
        else if (PCommonLogic.PlatformID != EPID.Internal)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("serverId", PlayerSetting.LastServerIdFirst.ToString());
            dict.Add("roleId", GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId.ToString());
            dict.Add("roleLevel", GamePlayer.MainPlayer.PlayerAttr.AttrData.Level.ToString());
            dict.Add("roleName", GamePlayer.MainPlayer.PlayerAttr.AttrData.Name);
            dict.Add("guildName", GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupName);
            dict.Add("vipLevel", GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel.ToString());
            dict.Add("balance", GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM.ToString());
            dict.Add("productId", productId);
            dict.Add("extenalString", orderId);
            PCommonLogic.CallPlatformMethod("beginpay", MiniJSON.jsonEncode(dict));
            m_TimeStartWait = Time.realtimeSinceStartup;
            m_StartWaiting = true;
            LoadingControl.ShowLoading(true);
        }
    }

    /// <summary>
    /// For example, if the guild lobby is open and hideID is another window, the result is None.
    /// Otherwise the result is the current scene's window.
    /// </summary>
    private EWndID GetShouldShowWndID(EWndID hideID)
    {
        List<EWndID> uiIDList = UIManager.uimanager.ShowUIIDs;
        for (int i = 0; i < uiIDList.Count; i++)
        {
            if (uiIDList[i] != hideID && m_ConflictWndIDs.Contains(uiIDList[i]))
            {
                return EWndID.None;
            }
        }

        return GlobalFunc.GetCurSceneWndID();
    }

    private void InitView(bool justDoneRecharge = false)
    {
        // First-charge layout uses 768, giving backgrounds 384 wide centred at -192 and +192.
        // Otherwise 600 gives halves of 300 at -150 and +150.
        float winWidth = 600;

        if (!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsFirstCharged && !justDoneRecharge)
        {
            winWidth = 768;
            // Shifts the items 88 units right to leave room for the ad.
            m_ItemParent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(88, -23, 0);
            m_Ad.InitView();
        }
        else
        {
            m_ItemParent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -23, 0);
            m_Ad.SetViewVisible(false);
        }

        m_BkgLeft.anchoredPosition3D = new Vector3(-winWidth / 4, m_BkgLeft.anchoredPosition3D.y, 0);
        m_BkgLeft.sizeDelta = new Vector2(winWidth / 2, m_BkgLeft.sizeDelta.y);
        m_BkgRight.anchoredPosition3D = new Vector3(winWidth / 4, m_BkgRight.anchoredPosition3D.y, 0);
        m_BkgRight.sizeDelta = new Vector2(winWidth / 2, m_BkgRight.sizeDelta.y);

        var rechargeInfoList = new List<RechargeStaticData>();
        foreach (var data in StaticDataVisitor.Instance.GetDataEnumerator<RechargeStaticData>())
        {
            rechargeInfoList.Add(data as RechargeStaticData);
        }
        if (rechargeInfoList.Count != 0)
        {
            // The count is taken before CreateOrReuseItem grows the pool. With 6 pooled and 4
            // rows, items 4 and 5 are hidden. With 3 pooled and 5 rows, 2 are created and none are
            // hidden.
            int currentCount = m_ItemList.Count;
            CreateOrReuseItem(rechargeInfoList, justDoneRecharge);
            HideUselessItem(currentCount, rechargeInfoList.Count);
        }
        else
            HideAllItems();

        // A rebuild cancels any pending payment timeout.
        m_StartWaiting = false;
        m_TimeStartWait = 0f;
    }

    private void CreateOrReuseItem(List<RechargeStaticData> rechargeInfoList, bool justDoneRecharge)
    {
        int currentCount = m_ItemList.Count;
        for (int i = 0; i < rechargeInfoList.Count; ++i)
        {
            RechargeItem item;
            if (i < currentCount)
                item = m_ItemList[i];
            else
            {
                // New views are parented under m_ItemParent, with scale reset to one and local
                // position reset to zero.
                var go = (GameObject)Instantiate(m_RechargeItemPreb);
                go.transform.SetParent(m_ItemParent);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                item = go.GetComponent<RechargeItem>();
                m_ItemList.Add(item);
            }

            // A prefab without a RechargeItem component gives null here; such an entry is not
            // initialised.
            if (item != null)
                item.InitItem(rechargeInfoList[i], justDoneRecharge);
        }
    }

    private void HideUselessItem(int currentCount, int itemCount)
    {
        // Does nothing unless the table now has fewer rows than the pool had before this rebuild.
        if (itemCount < currentCount)
        {
            for (int i = itemCount; i < currentCount; ++i)
                m_ItemList[i].SetViewVisible(false);
        }
    }

    private void HideAllItems()
    {
        for (int i = 0; i < m_ItemList.Count; ++i)
        {
            m_ItemList[i].SetViewVisible(false);
        }
    }

    private void Update()
    {
        // Runs every frame but acts only once per payment: the flag is cleared when the timeout
        // fires.
        if (m_StartWaiting && Time.realtimeSinceStartup - m_TimeStartWait >= WaitTime)
        {
            LoadingControl.ShowLoading(false);
            m_StartWaiting = false;
            m_TimeStartWait = 0f;
        }
    }

	#endregion
}
