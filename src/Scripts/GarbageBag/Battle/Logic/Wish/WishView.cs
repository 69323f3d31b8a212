/*
 * A persistent wish panel that parents itself to the most recently registered attach point. It
 * shows a player's wish items, wish-star records and a three-row ranking from a WishData, and
 * sends receive, delete and use-star requests. ShowView stores the data and role id, shows and
 * refreshes the panel, and for the main player also requests records and ranking. Responses arrive
 * through L2U listeners that exist only while the panel is enabled. Item, record and ranking rows
 * are pooled: created when needed, then reused or hidden when the data has fewer entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class WishView : MonoBehaviour
{
    [SerializeField]
    private WishItemCtrl m_WishItemCtrlPrefab;
    [SerializeField]
    private WishRecordOwn m_WishRecordOwnPrefab;
    [SerializeField]
    private WishRecordOther m_WishRecordOtherPrefab;
    [SerializeField]
    private RectTransform m_ItemContainer;
    [SerializeField]
    private RectTransform m_RecordContainer;
    [SerializeField]
    private RectTransform m_RankingContainer;
    [SerializeField]
    private WishRankingItem m_WishRankingItemPrefab;
    [SerializeField]
    private Toggle m_RecordToggle;
    [SerializeField]
    private Toggle m_RankingToggle;
    [SerializeField]
    private UseItemControl m_UseItemControlPrefab;
    [SerializeField]
    private GameObject m_ScreenShotPrefab;

    /// <summary>
    /// Created on the first ShowView and kept for later shows.
    /// </summary>
    private CaptureScreenShotElem m_CaptureScreenShotToShareElem = null;
    private List<WishItemCtrl> m_WishItemCtrls = new List<WishItemCtrl>();
    private List<WishRecordOther> m_RecordOthers = new List<WishRecordOther>();
    private List<WishRecordOwn> m_RecordOwns = new List<WishRecordOwn>();
    private List<WishRankingItem> m_RankingItems = new List<WishRankingItem>();
    private WishData m_WishData = null;
    /// <summary>
    /// Wish picked in OnLight; OnUseWishStar reads its id once the star count is confirmed.
    /// </summary>
    private Protocols.WishItem m_LightWishItem = null;
    private Transform m_Transform;
    private RectTransform m_RectTransform;
    /// <summary>
    /// Keeps listeners from being added twice across repeated enable and disable.
    /// </summary>
    private bool m_IsEventsRegistered = false;

    /// <summary>
    /// Owner of the shown wish data and target of star requests; 0 is logged as an error.
    /// </summary>
    ulong m_RoleId;

    public PlayerGetWishRsp PlayerGetWishRsp
    {
        get; private set;
    }

    private List<Transform> m_AttachedPointList;
    /// <summary>
    /// Created on first use; entry 0 is the parent that SetViewVisible uses.
    /// </summary>
    private List<Transform> AttachedPointList
    {
        get
        {
            return m_AttachedPointList ?? (m_AttachedPointList = new List<Transform>());
        }
    }

    /// <summary>
    /// A point already in the list is moved to the front rather than added twice, so the latest
    /// registration becomes the parent.
    /// </summary>
    public void RegisterAttach(Transform attachedPoint)
    {
        if(attachedPoint!=null)
        {
            int index = AttachedPointList.IndexOf(attachedPoint);
            if (index != -1)
            {
                if(index != 0)
                {
                    AttachedPointList.RemoveAt(index);
                    AttachedPointList.Insert(0, attachedPoint);
                }
            }
            else
            {
                AttachedPointList.Insert(0, attachedPoint);
            }
        }
    }

    /// <summary>
    /// The view is reparented to the new first entry, so at least one other point must still be
    /// registered when one is removed.
    /// </summary>
    public void UnRegisterAttach(Transform attachedPoint)
    {
        if (attachedPoint != null)
        {
            int index = AttachedPointList.IndexOf(attachedPoint);
            if (index >= 0)
            {
                AttachedPointList.RemoveAt(index);
                // Zero offset and size with unit scale reset any layout left from the previous
                // parent; the view is then hidden.
                m_Transform.SetParent(AttachedPointList[0]);
                m_RectTransform.anchoredPosition3D = Vector3.zero;
                m_RectTransform.sizeDelta = Vector2.zero;
                m_Transform.localScale = Vector3.one;
                SetViewVisible(false);
            }
        }
    }

    public void ShowView(WishData wishData,ulong roleId)
    {
        m_WishData = wishData;
        m_RoleId = roleId;
        SetViewVisible(true);
        RefreshView();
        // Records and ranking are requested only for the main player's own role id; for other
        // players the data as passed in is shown.
        if(roleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            PlayerGetWishStarRecordReq recordReq = new PlayerGetWishStarRecordReq();
            recordReq.targetId = roleId;
            ClientNet.SendMessage(recordReq);

            PlayerGetWishStarRankingListReq rankingListReq = new PlayerGetWishStarRankingListReq();
            rankingListReq.targetId = roleId;
            ClientNet.SendMessage(rankingListReq);
        }

        // Screenshot element created once and stretched over the panel through zero offsets.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();
            RectTransform rectShotRt = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            rectShotRt.transform.SetParent(transform);
            rectShotRt.localScale = Vector3.one;
            rectShotRt.anchoredPosition3D = Vector3.zero;
            rectShotRt.offsetMin = Vector2.zero;
            rectShotRt.offsetMax = Vector2.zero;
        }
        // Shown only when the server share switch is on.
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.Wish);
    }

    public void OnToggleChange(Toggle toggle)
    {
        // Only the toggle turning on is handled, so the other toggle's off event does not refresh
        // twice.
        if (toggle.isOn)
        {
            if (toggle == m_RecordToggle)
            {
                m_RecordContainer.gameObject.SetActive(true);
                m_RankingContainer.gameObject.SetActive(false);
            }
            else
            {
                m_RecordContainer.gameObject.SetActive(false);
                m_RankingContainer.gameObject.SetActive(true);
            }

            // Before the first ShowView there is no data, so no refresh is possible.
            if (m_WishData != null)
            {
                RefreshView();
            }
        }
    }

    public void OnCloseBtn()
    {
        SetViewVisible(false);
    }

    public void SetViewVisible(bool flag)
    {
        if (flag)
        {
            // Reparented only when not already under the front point; SetAsLastSibling then draws
            // the panel above its siblings.
            if (m_Transform.parent != AttachedPointList[0])
            {
                m_Transform.SetParent(AttachedPointList[0]);
                m_RectTransform.anchoredPosition3D = Vector3.zero;
                m_RectTransform.sizeDelta = Vector2.zero;
                m_Transform.localScale = Vector3.one;
            }
            m_Transform.SetAsLastSibling();
        }
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// DontDestroyOnLoad keeps the panel across scene loads; hiding here skips the attach list, so
    /// it works before any point is registered.
    /// </summary>
    void Awake()
    {
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();
        DontDestroyOnLoad(this);
        m_RecordToggle.isOn = true;
        m_IsEventsRegistered = false;
        SetViewVisible(false);
    }

    void OnEnable()
    {
        // Listeners follow enable state, so a hidden panel receives no responses.
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;
            RegisterEvents();
        }
    }

    void OnDisable()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            UnRegisterEvents();
        }
    }

    void RegisterEvents()
    {
        EventManager.AddL2UEventListener<Protocol>("L2U_Wish_PlayerGetWishItemRsp", HandleGetWishItemRsp);
        EventManager.AddL2UEventListener<Protocol>("L2U_Wish_PlayerRemoveWishRsp", HandleRemoveWishRsp);
        EventManager.AddL2UEventListener<Protocol>("L2U_Wish_UseWishStarRsp", HandleUseWishStarRsp);
        EventManager.AddL2UEventListener("L2U_Wish_GetWishStarRecordRsp", HandleGetWishStarRecordRsp);
        EventManager.AddL2UEventListener("L2U_Wish_GetWishStarRankingListRsp", HandleGetWishStarRankingListRsp);
    }

    void UnRegisterEvents()
    {
        EventManager.RemoveL2UEventListener<Protocol>("L2U_Wish_PlayerGetWishItemRsp", HandleGetWishItemRsp);
        EventManager.RemoveL2UEventListener<Protocol>("L2U_Wish_PlayerRemoveWishRsp", HandleRemoveWishRsp);
        EventManager.RemoveL2UEventListener<Protocol>("L2U_Wish_UseWishStarRsp", HandleUseWishStarRsp);
        EventManager.RemoveL2UEventListener("L2U_Wish_GetWishStarRecordRsp", HandleGetWishStarRecordRsp);
        EventManager.RemoveL2UEventListener("L2U_Wish_GetWishStarRankingListRsp", HandleGetWishStarRankingListRsp);
    }

    /// <summary>
    /// Rebuilds record rows from the current m_WishData; the handler itself takes no data.
    /// </summary>
    void HandleGetWishStarRecordRsp()
    {
        CheckCreateWishRecord();
    }

    void HandleGetWishStarRankingListRsp()
    {
        RefreshRanking();
    }

    /// <summary>
    /// Shows the star count used and then re-requests the owner's wish data so the panel can
    /// reflect the new totals.
    /// </summary>
    void HandleUseWishStarRsp(Protocol protocol)
    {
        NetWaitControl.StopWaiting();
        PlayerUseWishStarRsp rsp = protocol.GetBody() as PlayerUseWishStarRsp;

        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Wish_UseWishStar", new string[] { rsp.wishStar.ToString() }), string.Empty), null, false);
        //重新请求信息
        if (m_RoleId > 0)
        {
            WishLogic.wishLogic.RequestOwnWishData(m_RoleId);
        }
        else
        {
            Debug.LogError("roleid error:" + m_RoleId);
        }
    }

    void HandleRemoveWishRsp(Protocol protocol)
    {
        NetWaitControl.StopWaiting();
        PlayerRemoveWishRsp rsp = protocol.GetBody() as PlayerRemoveWishRsp;
        // Only a zero error code hides the matching item; only the first match is hidden.
        if (rsp.errorCode == 0)
        {
            for (int i = 0; i < m_WishItemCtrls.Count; i++)
            {
                if(m_WishItemCtrls[i].WishItem.wishId == rsp.wishId)
                {
                    m_WishItemCtrls[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    void HandleGetWishItemRsp(Protocol protocol)
    {
        NetWaitControl.StopWaiting();
        PlayerGetWishItemRsp rsp = protocol.GetBody() as PlayerGetWishItemRsp;
        // Same as removal: on success the received wish's row is hidden, and a nonzero error code
        // leaves rows unchanged.
        if (rsp.errorCode == 0)
        {
            for (int i = 0; i < m_WishItemCtrls.Count; i++)
            {
                if (m_WishItemCtrls[i].WishItem.wishId == rsp.wishId)
                {
                    m_WishItemCtrls[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    void RefreshView()
    {
        CheckCreateWishItemCtrl();
        CheckCreateWishRecord();
        RefreshRanking();
    }

    /// <summary>
    /// Sorts the WishData list in place, creates rows only for items beyond the pool size, and
    /// binds callbacks only at creation. Editable mode is chosen by reference, when the shown data
    /// is the same object as the own wish data.
    /// </summary>
    void CheckCreateWishItemCtrl()
    {
        int min = m_WishItemCtrls.Count;

        List<WishItem> wishItems = m_WishData.WishItems;

        wishItems.Sort(m_WishData.SortWishItem);

        for (int i = min; i < wishItems.Count; i++)
        {
            GameObject go = Instantiate(m_WishItemCtrlPrefab.gameObject) as GameObject;
            go.transform.SetParent(m_ItemContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            WishItemCtrl wish = go.GetComponent<WishItemCtrl>();
            m_WishItemCtrls.Add(wish);

            wish.OnReceiveAction = OnReceive;
            wish.OnDelAction = OnDel;
            wish.OnLightAction = OnLight;
        }

        for (int i = 0; i < m_WishItemCtrls.Count; i++)
        {
            if (i < wishItems.Count)
            {
                m_WishItemCtrls[i].gameObject.SetActive(true);
                if(m_WishData == WishLogic.wishLogic.OwnWishData)
                {
                    m_WishItemCtrls[i].RefreshUi(wishItems[i],true);
                }
                else
                {
                    m_WishItemCtrls[i].RefreshUi(wishItems[i], false);
                }
            }
            else
            {
                m_WishItemCtrls[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pool sizes come from OwnRecordNum and OtherRecordNum, while the walk below splits records by
    /// role id, so these counts must match that split for the indexing to hold.
    /// </summary>
    void CheckCreateWishRecord()
    {
        int ownRecordNum = m_WishData.OwnRecordNum;
        int otherRecordNum = m_WishData.OtherRecordNum;

        //修改心愿本人记录
        int min = m_RecordOwns.Count;
        // A larger pool hides its surplus; otherwise existing rows are shown and missing ones
        // created, and new rows are parented during the walk below.
        if(m_RecordOwns.Count > ownRecordNum)
        {
            for (int i = 0; i < m_RecordOwns.Count; i++)
            {
                m_RecordOwns[i].gameObject.SetActive(i < ownRecordNum);
            }
        }
        else
        {
            for (int i = 0; i < ownRecordNum; i++)
            {
                if (i < min)
                {
                    m_RecordOwns[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = Instantiate(m_WishRecordOwnPrefab.gameObject) as GameObject;
                    m_RecordOwns.Add(go.GetComponent<WishRecordOwn>());
                }
            }
        }

        //修改心愿他人记录
        min = m_RecordOthers.Count;
        if (m_RecordOthers.Count > otherRecordNum)
        {
            for (int i = 0; i < m_RecordOthers.Count; i++)
            {
                m_RecordOthers[i].gameObject.SetActive(i < otherRecordNum);
            }
        }
        else
        {
            for (int i = 0; i < otherRecordNum; i++)
            {
                if (i < min)
                {
                    m_RecordOthers[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = Instantiate(m_WishRecordOtherPrefab.gameObject) as GameObject;
                    m_RecordOthers.Add(go.GetComponent<WishRecordOther>());
                }
            }
        }

        // Separate counters hand out own and other rows in the order records are walked, from last
        // to first.
        int ownCount = 0;
        int otherCount = 0;
        //心愿记录排序
        for (int i = m_WishData.WishStarRecords.Count-1; i >=0; i--)
        {
            if(m_WishData.WishStarRecords[i].playerInfo.id == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
            {
                WishRecordOwn recordOwn = m_RecordOwns[ownCount++];
                Transform trans = recordOwn.gameObject.transform;
                trans.SetParent(m_RecordContainer);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                // 300 is the row width the own-record layout right-aligns within.
                recordOwn.RefreshUI(m_WishData.WishStarRecords[i],300);
            }
            else
            {
                WishRecordOther recordOther = m_RecordOthers[otherCount++];
                Transform trans = recordOther.gameObject.transform;
                trans.SetParent(m_RecordContainer);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                recordOther.RefreshUI(m_WishData.WishStarRecords[i]);
            }
        }
    }

    void RefreshRanking()
    {
        // Exactly three ranking rows are created once; ranks passed on are 1-based, and rows
        // beyond the ranking count are hidden.
        if(m_RankingItems.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject go = Instantiate(m_WishRankingItemPrefab.gameObject) as GameObject;
                go.transform.SetParent(m_RankingContainer);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                m_RankingItems.Add(go.GetComponent<WishRankingItem>());
            }
        }

        for (int i = 0; i < m_RankingItems.Count; i++)
        {
            if (i < m_WishData.WishStarRankings.Count)
            {
                m_RankingItems[i].gameObject.SetActive(true);
                m_RankingItems[i].RefreshUI(i + 1, m_WishData.WishStarRankings[i]);
            }
            else
            {
                m_RankingItems[i].gameObject.SetActive(false);
            }
        }
    }

    void OnReceive(WishItem wishItem)
    {
        // The waiting state lasts until the matching response, where the handler stops it.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_WISHITEM_RSP);
        PlayerGetWishItemReq req = new PlayerGetWishItemReq();
        req.wishId = wishItem.wishId;
        ClientNet.SendMessage(req);
    }

    void OnDel(WishItem wishItem)
    {
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_REMOVE_WISH_RSP);
        PlayerRemoveWishReq req = new PlayerRemoveWishReq();
        req.wishId = wishItem.wishId;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// With none of the configured wish item in the bag, a buy prompt is shown; otherwise a
    /// UseItemControl receives the stars still needed, so a wish needing 10 with 7 gets 3.
    /// </summary>
    void OnLight(WishItem wishItem)
    {
        m_LightWishItem = wishItem;
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.WishSetting.wishItemId);
        if (ItemBagLogic.Instance.GetItemCount(itemData.Id) == 0)
        {
            OnClickBuy();
        }
        else
        {
            GameObject go = Instantiate(m_UseItemControlPrefab.gameObject) as GameObject;
            go.transform.SetParent(transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            UseItemControl control = go.GetComponent<UseItemControl>();
            control.Init(itemData, wishItem.needWishStar - wishItem.wishStar, SystemTips.GetTipsContent("Wish_Light"), OnUseWishStar);
        }
    }

    void OnUseWishStar(int num)
    {
        // A count of zero or less leads to the buy prompt instead of a request.
        if (num > 0)
        {
            if (m_RoleId > 0)
            {
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_USE_WISHSTAR_RSP);
                PlayerUseWishStarReq req = new PlayerUseWishStarReq();
                req.targetId = m_RoleId;
                req.wishId = m_LightWishItem.wishId;
                req.wishStar = num;
                ClientNet.SendMessage(req);
            }
            else
            {
                Debug.LogError("roleid error:" + m_RoleId);
            }
        }
        else
        {
            OnClickBuy();
        }
    }

    void OnClickBuy()
    {
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.WishSetting.wishItemId);
        // Choosing yes quick-buys the configured wish item; no does nothing.
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Item_NeedBuyItem", new string[] { itemData.Name }), string.Empty), SystemTips.GetTipsContent("Item_BuyNowTip"),
        delegate ()
        {
            ShoppingCartLogic.Instance.OnQuickBuyItem(ServerSetting.WishSetting.wishItemId);
        }
        , string.Empty, null, false);
    }
}
