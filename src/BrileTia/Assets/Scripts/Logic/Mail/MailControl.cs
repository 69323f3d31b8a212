/*
 * Mail window that lists the mails held by MailLogic, opens a mail's detail when the server
 * answers a read request, and sends draw-attachment and delete requests. Mail buttons and
 * attachment views are pooled and reused by index; surplus ones are hidden, not destroyed. Clicks
 * only send a request and start NetWaitControl waiting for the matching response id. The view
 * changes only when the status-changed, read and draw events arrive; these are subscribed while
 * the window is enabled. m_CurMailId links the detail view to the list and is zero when no detail
 * is open.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class MailControl : UIWindow
{
    [SerializeField]
    private RectTransform m_MailListContainer;
    [SerializeField]
    private Button m_MailItemPrefab;
    [SerializeField]
    private GameObject m_EmptyTip;
    [SerializeField]
    private GameObject m_DetailView;
    [SerializeField]
    private Text m_TitleText;
    [SerializeField]
    private Text m_SenderText;
    [SerializeField]
    private Text m_ContentText;
    [SerializeField]
    private RectTransform m_AttacherContainer;
    [SerializeField]
    private CommonItemBrief m_AttacherItemPrefab;
    [SerializeField]
    private Button m_DrawBtn;

    /// <summary>
    /// Zero means no detail is open; delete, refresh and the draw handler all check against it.
    /// </summary>
    private long m_CurMailId = 0;
    private List<Button> m_MailItems = new List<Button>();
    private List<CommonItemBrief> m_AttacherItems = new List<CommonItemBrief>();

    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        // Cleared on every show, so a detail left open from the previous visit is not shown again.
        m_CurMailId = 0;
        m_DetailView.SetActive(false);
        RefreshMailList();
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        // Releases atlases for every pooled attachment view, including hidden ones.
        for (int i = 0; i < m_AttacherItems.Count; i++)
        {
            m_AttacherItems[i].ReleaseAtlas();
        }
    }

    protected override void OnDoEnable()
    {
        // Subscribed here and unsubscribed in OnDoDisable with the same handlers, so a disabled
        // window reacts to no mail events.
        EventManager.AddL2UEventListener("L2U_Mail_MailStatusChanged", RefreshMailList);
        EventManager.AddL2UEventListener<MailBriefBody>("L2U_Mail_ReadMailRsp", OnHandleReadMailRsp);
        EventManager.AddL2UEventListener<List<long>>("L2U_Mail_DrawAttacherRsp", OnHandleDrawAttacherRsp);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_Mail_MailStatusChanged", RefreshMailList);
        EventManager.RemoveL2UEventListener<MailBriefBody>("L2U_Mail_ReadMailRsp", OnHandleReadMailRsp);
        EventManager.RemoveL2UEventListener<List<long>>("L2U_Mail_DrawAttacherRsp", OnHandleDrawAttacherRsp);
    }

    private void RefreshMailList()
    {
        List<MailBriefBody> mails = MailLogic.Instance.GetMailList();
        for (int i = 0; i < mails.Count; i++)
        {
            // The pool grows only when there are more mails than buttons made so far; existing
            // buttons are reused in list order.
            if (i >= m_MailItems.Count)
            {
                Button newItem = Instantiate(m_MailItemPrefab.gameObject).GetComponent<Button>();
                newItem.transform.SetParent(m_MailListContainer);
                newItem.transform.localScale = Vector3.one;
                m_MailItems.Add(newItem);
            }
            MailBriefBody mail = mails[i];
            Button item = m_MailItems[i];
            item.name = "Mail" + mail.mailItemId;
            // Label example: "[New] Title  Sender  2020-01-31"; the prefix appears only for mails
            // still in the new state.
            item.GetComponentInChildren<Text>().text = (mail.status == (int)MailStatus.STATUS_NEW ? "[New] " : string.Empty)
                + mail.title + "  " + mail.senderName + "  " + mail.sendTime.ToString("yyyy-MM-dd");
            // Copies the id into a local so each button's lambda keeps its own mail. Old listeners
            // are cleared first, so a reused button does not also open the mail it showed before.
            long mailId = mail.mailItemId;
            item.onClick.RemoveAllListeners();
            item.onClick.AddListener(() => OnClickMail(mailId));
            item.gameObject.SetActive(true);
        }
        for (int i = mails.Count; i < m_MailItems.Count; i++)
        {
            m_MailItems[i].gameObject.SetActive(false);
        }
        m_EmptyTip.SetActive(mails.Count == 0);
        // If the open mail no longer appears in the list, for example after it was deleted, the
        // detail view is closed.
        if (m_CurMailId != 0 && GetMail(m_CurMailId) == null)
        {
            m_CurMailId = 0;
            m_DetailView.SetActive(false);
        }
    }

    private MailBriefBody GetMail(long mailId)
    {
        List<MailBriefBody> mails = MailLogic.Instance.GetMailList();
        for (int i = 0; i < mails.Count; i++)
        {
            if (mails[i].mailItemId == mailId)
            {
                return mails[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Does not open anything itself; the detail appears only when the read response event calls
    /// OnHandleReadMailRsp.
    /// </summary>
    private void OnClickMail(long mailId)
    {
        ReadMailReq req = new ReadMailReq();
        req.mailItemId = mailId;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_MAIL_READMAIL_RSP);
    }

    private void OnHandleReadMailRsp(MailBriefBody mail)
    {
        m_CurMailId = mail.mailItemId;
        m_TitleText.text = mail.title;
        // System mails show a fixed sender name instead of the sender's own name.
        m_SenderText.text = MailLogic.Instance.IsSystemMail(mail.mailItemId) ? "System" : mail.senderName;
        m_ContentText.text = mail.content;

        // A null attachment list is treated as no attachments.
        int count = mail.attachers != null ? mail.attachers.Count : 0;
        for (int i = 0; i < count; i++)
        {
            if (i >= m_AttacherItems.Count)
            {
                CommonItemBrief newItem = Instantiate(m_AttacherItemPrefab.gameObject).GetComponent<CommonItemBrief>();
                newItem.transform.SetParent(m_AttacherContainer);
                newItem.transform.localScale = Vector3.one;
                m_AttacherItems.Add(newItem);
            }
            ItemAddInfo attacher = mail.attachers[i];
            // ItemDuration is passed as the remaining time of the item shown.
            m_AttacherItems[i].InitItem(new CommonItemInfo { ItemId = attacher.ItemId, Count = attacher.ItemCount, LeftTime = attacher.ItemDuration }, false);
            m_AttacherItems[i].SetViewVisible(true);
        }
        for (int i = count; i < m_AttacherItems.Count; i++)
        {
            m_AttacherItems[i].SetViewVisible(false);
        }
        // The draw button shows only while MailLogic reports undrawn attachments for the open
        // mail.
        m_DrawBtn.gameObject.SetActive(MailLogic.Instance.HasAttachersToDraw(m_CurMailId));
        m_DetailView.SetActive(true);
    }

    private void OnHandleDrawAttacherRsp(List<long> mailItemIdList)
    {
        // Only hides the button when the open mail is among those drawn; drawing other mails
        // leaves the detail unchanged.
        if (mailItemIdList.Contains(m_CurMailId))
        {
            m_DrawBtn.gameObject.SetActive(false);
        }
    }

    public void OnClickDrawAttacher()
    {
        if (MailLogic.Instance.HasAttachersToDraw(m_CurMailId))
        {
            SendDrawReq(new List<long> { m_CurMailId });
        }
    }

    public void OnClickDrawAll()
    {
        // Collects every mail with undrawn attachments into one request; if there are none,
        // nothing is sent.
        List<long> mailIds = new List<long>();
        List<MailBriefBody> mails = MailLogic.Instance.GetMailList();
        for (int i = 0; i < mails.Count; i++)
        {
            if (MailLogic.Instance.HasAttachersToDraw(mails[i].mailItemId))
            {
                mailIds.Add(mails[i].mailItemId);
            }
        }
        if (mailIds.Count > 0)
        {
            SendDrawReq(mailIds);
        }
    }

    private void SendDrawReq(List<long> mailIds)
    {
        DrawMailAttacherReq req = new DrawMailAttacherReq();
        req.mailItemIdList = mailIds;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_MAIL_DRAWATTACHER_RSP);
    }

    public void OnClickDelete()
    {
        if (m_CurMailId == 0)
        {
            return;
        }
        // Asks for confirmation before deleting a mail that still holds attachments. The lambda
        // reads m_CurMailId when Yes is pressed, not when the box opens.
        if (MailLogic.Instance.HasAttachersToDraw(m_CurMailId))
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("The attachments have not been drawn. Delete anyway?"), () => SendDeleteReq(new long[] { m_CurMailId }));
        }
        else
        {
            SendDeleteReq(new long[] { m_CurMailId });
        }
    }

    public void OnClickDeleteReaded()
    {
        List<long> mailIds = new List<long>();
        List<MailBriefBody> mails = MailLogic.Instance.GetMailList();
        for (int i = 0; i < mails.Count; i++)
        {
            // Keeps new mails and mails with undrawn attachments; only read mails with nothing
            // left to draw are deleted.
            if (mails[i].status != (int)MailStatus.STATUS_NEW && !MailLogic.Instance.HasAttachersToDraw(mails[i].mailItemId))
            {
                mailIds.Add(mails[i].mailItemId);
            }
        }
        if (mailIds.Count > 0)
        {
            SendDeleteReq(mailIds.ToArray());
        }
    }

    private void SendDeleteReq(long[] mailIds)
    {
        DeleteMailReq req = new DeleteMailReq();
        req.mailItemIds = mailIds;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_MAIL_DELETEMAIL_RSP);
    }

    public void OnClickCloseDetail()
    {
        // Closing the detail only clears local state; no request is sent.
        m_CurMailId = 0;
        m_DetailView.SetActive(false);
    }

    public void OnClickClose()
    {
        // Leaves mail by showing the window for the current scene, as chosen by GetCurSceneWndID.
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_Mail);
    }
}
