/*
 * Runs the main roulette window. On show it requests roulette state for the current roulette
 * activity and blocks on the state notification. That notification is stored and, unless the draw
 * view is mid-draw, applied by RefreshView to the draw view, the points text and the draw history.
 * Draw responses go to the draw view, and exchange responses open the lazily created exchange
 * view. Item-added notifications refresh the draw view's coin count when no draw is running.
 * Listeners are added in OnDoEnable and removed in OnDoDisable with matching keys and callback
 * types.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using UnityEngine.UI;

public class RouletteControl : UIWindow
{
    [SerializeField]
    RltDrawView m_RltDrawView;
    [SerializeField]
    GameObject m_ExchangeViewPreb;
    [SerializeField]
    Text m_RoulettePointsText;
    [SerializeField]
    GameObject m_RecordItemPreb;
    [SerializeField]
    Transform m_RecordLayout;
    [SerializeField]
    List<RltRecordItem> m_RecordItemList;
    [SerializeField]
    GameObject m_SystemDescriptionPre;
    [SerializeField]
    Text m_RltPointsTipText;


    /// <summary>
    /// Latest state notification. RefreshView does nothing until the first one arrives, and one
    /// that arrives during a draw is stored here without being shown.
    /// </summary>
    PlayerActivityRouletteStateNtf m_RouletteStateNtf;
    RltPointsExchangeView m_ExchangeView;
    SystemIntro m_SystemIntro;

    /// <summary>
    /// Created under this window on first access and reused afterwards.
    /// </summary>
    RltPointsExchangeView ExchangeView
    {
        get
        {
            if(m_ExchangeView == null)
            {
                GameObject exchangeView = (GameObject)Instantiate(m_ExchangeViewPreb);
                exchangeView.name = "ExchangeView";
                exchangeView.transform.SetParent(this.transform);
                exchangeView.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                exchangeView.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                exchangeView.transform.localScale = Vector3.one;
                m_ExchangeView = exchangeView.GetComponent<RltPointsExchangeView>();
            }
            return m_ExchangeView;
        }
    }

    /// <summary>
    /// Created on first access; ReadyToShow touches it, so the intro popup exists, hidden, from the
    /// first time the window is shown.
    /// </summary>
    SystemIntro SystemIntro
    {
        get
        {
            if(m_SystemIntro == null)
            {
                var o = (GameObject)Instantiate(m_SystemDescriptionPre);
                o.transform.SetParent(this.transform);
                o.transform.localPosition = Vector3.zero;
                o.transform.localScale = Vector3.one;
                var rect = o.GetComponent<RectTransform>();
                rect.anchoredPosition3D = Vector3.zero;
                rect.sizeDelta = Vector2.zero;
                m_SystemIntro = o.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }

    protected override void PrepareToShow( object uiData )
    {
        base.PrepareToShow( uiData );
        // The shared item detail view is attached to this window before it shows, and freed again
        // in AlreadyHide.
        CommonUI.Instance.ItemDetailView.AttachTo(this.transform, false);
    }

    protected override void ReadyToShow( object uiData )
    {
        base.ReadyToShow( uiData );
        SystemIntro.HideView();
        PlayerActivityRouletteOpenUIReq req = new PlayerActivityRouletteOpenUIReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.Roulette);
        ClientNet.SendMessage(req);
        // Waits on the state notification id rather than a response id, because the open request
        // is answered by a state notification.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_Roulette_State_Ntf);
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        m_RltDrawView.SetViewVisible(false);
        CommonUI.Instance.ItemDetailView.Free();
    }

    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener<PlayerActivityRouletteDrawRsp>("L2U_PlayerActivityRouletteDrawRsp", new Callback<PlayerActivityRouletteDrawRsp>(OnHandlePlayerActivityRouletteDrawRsp));
        EventManager.AddL2UEventListener<PlayerActivityRouletteStateNtf>("L2U_PlayerActivityRouletteStateNtf", new Callback<PlayerActivityRouletteStateNtf>(OnHandlePlayerActivityRouletteStateNtf));
        EventManager.AddL2UEventListener<int, List<ItemAddInfo>, List<int>>("L2U_PlayerActivityRouletteOpenExchangeUIRsp", new Callback<int, List<ItemAddInfo>, List<int>>(OnHandleOpenExchangeViewRsp));

        EventManager.AddL2UEventListener("L2U_ItemBag_ItemAddNtf", new Callback(OnHandleItemAddNtf));
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerActivityRouletteDrawRsp>("L2U_PlayerActivityRouletteDrawRsp", new Callback<PlayerActivityRouletteDrawRsp>(OnHandlePlayerActivityRouletteDrawRsp));
        EventManager.RemoveL2UEventListener<PlayerActivityRouletteStateNtf>("L2U_PlayerActivityRouletteStateNtf", new Callback<PlayerActivityRouletteStateNtf>(OnHandlePlayerActivityRouletteStateNtf));
        EventManager.RemoveL2UEventListener<int, List<ItemAddInfo>, List<int>>("L2U_PlayerActivityRouletteOpenExchangeUIRsp", new Callback<int, List<ItemAddInfo>, List<int>>(OnHandleOpenExchangeViewRsp));

        EventManager.RemoveL2UEventListener("L2U_ItemBag_ItemAddNtf", new Callback(OnHandleItemAddNtf));
    }

    public void OnCloseBtnClick()
    {
        // Closing works by showing the window for the current scene and passing this roulette
        // window's id.
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_Roulette);
    }

    public void OnExchangeBtnClick()
    {
        PlayerActivityRouletteOpenExchangeUIReq req = new PlayerActivityRouletteOpenExchangeUIReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.Roulette);
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Rsp);
    }

    public void OnInfoBtnClick()
    {
        SystemIntro.ShowView(SystemTips.GetIntroContent("Activity_Roulette"));
    }

    public void RefreshView()
    {
        if(m_RouletteStateNtf == null) return;

        // Remaining time is resetTime minus serverTime in seconds, truncated toward zero; for
        // example, 90.7 seconds becomes 90.
        m_RltDrawView.ShowView(m_RouletteStateNtf.version, (int)(m_RouletteStateNtf.resetTime - m_RouletteStateNtf.serverTime).TotalSeconds, 
            m_RouletteStateNtf.luckyPoints, m_RouletteStateNtf.rouletteCoinNumber, m_RouletteStateNtf.lootSlots, m_RouletteStateNtf.rouletteItemId, this);

        ChangeRltPointsText(m_RouletteStateNtf.roulettePoints.ToString());
        m_RltPointsTipText.text = SystemTips.GetTipsContent("Roulette_PointsTipText");

        {
            if(m_RecordItemList == null)
                m_RecordItemList = new List<RltRecordItem>();

            // All existing rows are hidden first, so rows beyond the new record count stay hidden.
            for(int i = 0; i < m_RecordItemList.Count; i++)
            {
                m_RecordItemList[i].SetViewVisible(false);
            }

            // Sorts the stored records in place, newest createTime first.
            m_RouletteStateNtf.drawRecords.Sort((record1, record2) => { return record2.createTime.CompareTo(record1.createTime); } );

            for(int i = 0; i < m_RouletteStateNtf.drawRecords.Count; i++)
            {
                // At most 30 records are shown: at index 30 an error is logged and the method
                // returns, leaving rows 0 to 29 filled.
                if(i >= 30)
                {
                    Debug.LogError("too much:" + m_RouletteStateNtf.drawRecords.Count);
                    return;
                }

                RltRecordItem item;
                if(i < m_RecordItemList.Count)
                {
                    item = m_RecordItemList[i];
                }
                else
                {
                    GameObject itemObj = (GameObject)Instantiate(m_RecordItemPreb);
                    itemObj.transform.SetParent(m_RecordLayout);
                    itemObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    itemObj.transform.localScale = Vector3.one;
                    item = itemObj.GetComponent<RltRecordItem>();
                    m_RecordItemList.Add(item);
                }

                // Reused and new rows are moved to the end in turn, so the layout order follows
                // the sorted order.
                item.transform.SetAsLastSibling();
                item.InitItem(m_RouletteStateNtf.drawRecords[i].roleName, m_RouletteStateNtf.drawRecords[i].itemId,
                    m_RouletteStateNtf.drawRecords[i].itemCount, m_RouletteStateNtf.drawRecords[i].itemDuration);
            }
        }
    }

    /// <summary>
    /// Resets the scale first so an interrupted pulse does not leave the text enlarged. When the
    /// text is unchanged, it stops there. Otherwise it sets the new text and pulses the scale
    /// toward 1.5 in a 0.3 second ping-pong. After the callback has run twice, it restores the
    /// scale and removes the tween component.
    /// </summary>
    void ChangeRltPointsText( string text )
    {
        m_RoulettePointsText.transform.localScale = Vector3.one;

        if( text == m_RoulettePointsText.text )
            return;

        m_RoulettePointsText.text = text;
        int times = 0;

        TweenScale.Tween( m_RoulettePointsText.gameObject, new Vector3( 1.5f, 1.5f, 1.5f ), EaseType.Linear, LoopType.Pingpong, 0.3f, () =>
        {
            times++;
            if( times == 2 )
            {
                m_RoulettePointsText.transform.localScale = Vector3.one;
                Destroy( m_RoulettePointsText.GetComponent<TweenScale>() );
            }
        } );
    }

    void OnHandlePlayerActivityRouletteDrawRsp(PlayerActivityRouletteDrawRsp rsp)
    {
        m_RltDrawView.OnGetDrawRsp(rsp);
    }

    void OnHandlePlayerActivityRouletteStateNtf(PlayerActivityRouletteStateNtf ntf)
    {
        m_RouletteStateNtf = ntf;
        // During a draw only the stored state changes.
        if(!m_RltDrawView.IsDrawing)
            RefreshView();
    }

    void OnHandleOpenExchangeViewRsp(int rltPoints, List<ItemAddInfo> itemList, List<int> rltPointsList)
    {
        ExchangeView.ShowView(rltPoints, itemList, rltPointsList);
    }

    void OnHandleItemAddNtf()
    {
        // Coin count refresh is skipped during a draw, so the displayed count is not changed while
        // the roulette is spinning.
        if(!m_RltDrawView.IsDrawing)
        {
            m_RltDrawView.RefreshRltItemCount();
        }
    }
}
