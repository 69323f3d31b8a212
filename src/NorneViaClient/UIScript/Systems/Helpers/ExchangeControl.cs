/*
 * A gift-code redemption window: while shown it hosts the shared item detail view, and on exchange
 * it checks the entered code locally, then sends a reward request and waits for the reply. The
 * input is cleared after every attempt.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ExchangeControl : UIWindow
{
    [SerializeField]
    private GameObject m_Content;
    [SerializeField]
    InputField ExchangeNum;
    protected override void OnDoAwake()
    {
        ExchangeNum.text = string.Empty;
    }
    protected override void ReadyToShow(object uiData)
    {
        this.m_Content.SetActive(true);
        // The detail view is attached while the window is shown and released again in AlreadyHide.
        CommonUI.Instance.ItemDetailView.AttachTo(this.transform, false);
    }
    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
    }
    public void OnCloseBtn()
    {
        this.m_Content.SetActive(false);
        UIManager.HideUI(EWndID.UI_Exchange);
    }
    public void OnClickExchange()
    {
        string tips = string.Empty;
        if (ExchangeNum.text != string.Empty)
        {
            // Codes must be exactly 10 characters long. For a wrong length, the length tip is
            // replaced by the format tip when the text is also not numeric. The numeric check runs
            // only on this branch, so a 10-character code is sent as typed.
            if (ExchangeNum.text.Length != 10)
            {
                tips = SystemTips.GetTipsContent("Gift_CodeLengthIsInval");
                if (!GlobalFunc.IsNumStr(ExchangeNum.text))
                {
                    tips = SystemTips.GetTipsContent("Gift_CodeFuncError");
                }
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tips, string.Empty, null), null);
            }
            else
            {
                PlayerGiftRewardReq req = new PlayerGiftRewardReq();
                req.giftCode = ExchangeNum.text;
                ClientNet.SendMessage(req);
                NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GIFT_REWARD_RSP);
            }
        }
        // Runs whether or not a request was sent.
        ExchangeNum.text = string.Empty;
    }
}
