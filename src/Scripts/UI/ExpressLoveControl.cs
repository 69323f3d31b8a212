/*
 * Shows one confession popup at a time, for requests the player is about to send and for requests
 * received from other players. Push filters each request, queues the ones that pass in m_List and
 * calls ShowView, which takes the head of the queue only when nothing is on screen. Each button
 * handler ends the current request by clearing m_Showing, hiding the object and calling ShowView
 * again, so the next queued request appears at once. HideAll empties the queue by sending an
 * ignore for every pending sender.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 告白
/// 需要++类型为ApplyForCouple的玩家设置
/// </summary>
public class ExpressLoveControl : MonoBehaviour
{
    [SerializeField]
    private Text m_ToText;
    [SerializeField]
    private Text m_FromText;
    [SerializeField]
    private InputField m_ApplyMsgText;
    [SerializeField]
    private GameObject m_BtnGroupSendExpression;
    [SerializeField]
    private GameObject m_BtnGroupReciveExpression;

    /// <summary>
    /// Guards ShowView: while it is true, new pushes only join the queue, and the visible request
    /// stays in m_CurrentModel until a button handler resets the flag.
    /// </summary>
    bool m_Showing;                                         //全局标志位
    ExpressLoveModel m_CurrentModel;                        //当前展示的数据
    /// <summary>
    /// Works as a first-in, first-out queue: ShowView always takes index 0, so requests appear in
    /// the order they were pushed.
    /// </summary>
    List<ExpressLoveModel> m_List = new List<ExpressLoveModel>(); //告白数据队列

    /// <summary>
    /// 压入告白数据
    /// </summary>
    /// <param name="model">告白数据</param>
    public void Push(ExpressLoveModel model)
    {
        // An outgoing request to a player on the black list is dropped with a tip and never
        // queued.
        if (!model.IsReceive && FriendLogic.Instance.GetRelationById(model.ToId) == Protocols.ERelationType.Black)
        {
            string content = SystemTips.GetTipsContent("Couple_ExpressLoveFailTip");
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(content), null);
            return;
        }
        // An outgoing request also needs the main player's level to reach the configured couple
        // level, and the tip shows that level.
        if (!model.IsReceive && GamePlayer.MainPlayer.PlayerAttr.AttrData.Level < ServerSetting.CoupleSetting.coupleForPlayerLevel)
        {
            string content = SystemTips.GetTipsContent("Couple_NotReachLevelToExpressLove", new string[] { ServerSetting.CoupleSetting.coupleForPlayerLevel.ToString() });
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(content), null);
            return;
        }
        // When the ApplyForCouple setting is off, an incoming request is answered with an ignore
        // straight away and never shown.
        if(model.IsReceive&&!(PlayerSettingsLogic.Instance.GetPlayerSettingsData().GetPlayerSettingsByType(Protocols.EPlayerSettingType.ApplyForCouple)))
        {
            CoupleLogic.Instance.IgnoreExpressing(model.FromId);
            return;
        }   
        m_List.Add(model);
        ShowView();
    }

    public void OnAgreeBtnClick()
    {
        // Agree and Refuse both send the sender's id and the original message back with the chosen
        // answer.
        CoupleLogic.Instance.SendAnswerApplyReq(Protocols.EAnswerType.Agree, m_CurrentModel.FromId, m_CurrentModel.ApplyMsg);
        m_Showing = false;
        SetViewVisible(false);
        ShowView();
    }
    public void OnIgnoreBtnClick()
    {
        CoupleLogic.Instance.IgnoreExpressing(m_CurrentModel.FromId);
        m_Showing = false;
        SetViewVisible(false);
        ShowView();
    }
    public void OnRefuseBtnClick()
    {
        CoupleLogic.Instance.SendAnswerApplyReq(Protocols.EAnswerType.Refuse, m_CurrentModel.FromId, m_CurrentModel.ApplyMsg);
        m_Showing = false;
        SetViewVisible(false);
        ShowView();
    }
    public void OnExpressBtnClick()
    {
        // Sending costs the configured apply item. With none in the bag, the request stays on
        // screen. If the mall sells that item, a yes/no box offers to add it to the cart and open
        // the quick cart.
        var item = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(ServerSetting.CoupleSetting.applyCoupleItemId);
        bool hasItem = ItemBagLogic.Instance.GetItemCount((StaticData.EItemType)item.Type, item.Id) > 0;
        if (hasItem)
        {
            // The message the player typed is sent in place of the one the request was built with.
            CoupleLogic.Instance.SendApplyReq(m_CurrentModel.ToId, m_ApplyMsgText.text);
            m_Showing = false;
            SetViewVisible(false);
            ShowView();
        }
        else
        {
            Protocols.MomoGoods momoGood = MomoMallData.Instance.GetMomoGoodByItemId(item.Id);
            if (momoGood != null)
            {

                string tips = SystemTips.GetTipsContent("Item_NeedBuyItem", new string[] { item.Name });
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(tips), () =>
                        {
                            ShoppingCartData.Instance.AddCartGood(momoGood.Id);
                            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
                        });
            }
        }
    }
    public void OnCancelBtnClick()
    {
        // Cancel closes the current request without sending anything to CoupleLogic, then shows
        // the next queued one.
        m_Showing = false;
        SetViewVisible(false);
        ShowView();
    }


    public void HideAll()
    {
        // Each queued entry gets an ignore for its FromId. The request currently on screen was
        // already removed from m_List, so it is not included here.
        for (int i = 0; i < m_List.Count;i++ )
        {
            CoupleLogic.Instance.IgnoreExpressing(m_List[i].FromId);
        }
        m_List.Clear();
        m_Showing = false;
        SetViewVisible(false);
    }

    public bool IsShowing()
    {
        // Reads the object's own active flag, which SetViewVisible toggles, not m_Showing.
        return gameObject.activeSelf;
    }

    private void Awake()
    {
        // Marks the popup to persist across scene loads, so queued requests outlive a scene
        // change.
        DontDestroyOnLoad(this);
        m_Showing = false;
        SetViewVisible(false);
    }

    private void ShowView()
    {
        if (!m_Showing && m_List.Count > 0)
        {
            m_Showing = true;
            m_CurrentModel = m_List[0];
            m_List.RemoveAt(0);
            m_ToText.text = new StringBuilder("To: ").Append(m_CurrentModel.ToName).ToString();
            m_FromText.text = new StringBuilder("From: ").Append(m_CurrentModel.FromName).ToString();
            m_ApplyMsgText.text = m_CurrentModel.ApplyMsg;
            // Only outgoing requests let the player edit the message. Received ones are read-only
            // and show the receive button group instead of the send group.
            m_ApplyMsgText.interactable = !m_CurrentModel.IsReceive;
            m_BtnGroupReciveExpression.SetActive(m_CurrentModel.IsReceive);
            m_BtnGroupSendExpression.SetActive(!m_CurrentModel.IsReceive);
            SetViewVisible(true);
        }
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
