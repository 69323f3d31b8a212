/*
 * Handles both sides of a date invitation. The inviter panel sends an invite request with a
 * message, and the invitee panel shows the received message and sends an accept request. With the
 * broadcast toggle on, sending goes through a confirmation box and a check for 100 M coins, and a
 * shortfall offers the recharge screen. Each request starts a network wait on its response id
 * before the message goes out.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class InviteView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Invite;
    [SerializeField]
    private GameObject m_BeInvite;
    [SerializeField]
    private Toggle m_Toggle;
    [SerializeField]
    private InputField m_InviteInputField;
    [SerializeField]
    private Text m_BeInviteText;
    
    private System.Action<string> m_TipAction;

    public void OnSendBtn()
    {
        //有选择广播，就弹框。选择邀请伴侣则直接发送协议
        if (m_Toggle.isOn)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Do you really want to send server-wide message? This will grant you 50 Intimacy, but 100 M coins will be used"), YesCallback);
            return;
        }
        else
        {
            SendInviteReq(false);
        }
    }

    /// <summary>
    /// 初始化Tip点击之后
    /// </summary>
    /// <param name="tipAction"></param>
    public void InitTipAction(System.Action<string> tipAction)
    {
        m_TipAction = tipAction;
    }

    /// <summary>
    /// 活动简介
    /// </summary>
    public void OnClickTipButton()
    {
        if (m_TipAction != null)
        {
            m_TipAction(SystemTips.GetIntroContent("Activity_CoupleDate"));
        }
    }

    public void OnAcceptBtn()
    {
        // Starts waiting for the accept response, then sends the request tagged with the
        // couple-date activity id.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_RSP);
        PlayerAcceptInvitationReq req = new PlayerAcceptInvitationReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.CoupleDate);
        ClientNet.SendMessage(req);
    }

    public void OnClickBlocking()
    {
        UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_CoupleDate);
    }

    /// <summary>
    /// On every refresh, resets the input to the default invite word, caps it at 60 characters and
    /// turns the broadcast toggle off, so text typed earlier is not kept between status changes.
    /// </summary>
    public void RefreshView(bool isInviter)
    {
        m_Invite.SetActive(isInviter);
        m_BeInvite.SetActive(!isInviter);
        m_InviteInputField.text = SystemTips.GetTipsContent("CoupleDateDefaultInvitateWord");
        m_InviteInputField.characterLimit = 60;

        m_BeInviteText.text = ActivityLogic.Instance.GetActivityData().CoupleDateData.InviteWord;
        m_Toggle.isOn = false;
    }

    //----------------Private region----------------

    private void YesCallback()
    {
        //判断货币是否足够，
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.CurrencyM >= 100)
        {
            //异步广播
            SendInviteReq(true);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("NotEnoughCurrencyM")), OpenRechargeUI);
        }
    }

    private void OpenRechargeUI()
    {
        // On the NORTHAMERICA platform payment goes through SendPaymentMessage; every other
        // platform opens the recharge window.
        if (PCommonLogic.PlatformID == EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge);
        }
    }

    private void SendInviteReq(bool broadcast)
    {
        // Sends nothing when the player has no couple data or its CoupleId is 0. The lover id
        // comes from the couple data and the player's RoleId.
        if (CoupleLogic.Instance.MyCoupleData.GetCoupleData() != null && CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId != 0)
        {
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_RSP);
            PlayerInviteDateReq req = new PlayerInviteDateReq();
            req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.CoupleDate);
            req.word = m_InviteInputField.text;
            req.broadcast = broadcast;
            req.loverId = CoupleLogic.Instance.MyCoupleData.GetCoupleData().GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
            ClientNet.SendMessage(req);
        }
    }
}
