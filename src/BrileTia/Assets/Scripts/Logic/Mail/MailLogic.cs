/*
 * Keeps the client's cached list of mail summaries in step with the server and tells the UI when
 * it changes. Server responses and notifications go to the handlers registered in RegistLogicMsg.
 * Each handler checks the error code, updates the cache through the Data-region methods, then
 * broadcasts L2U events so listening windows refresh. A null m_MailList means the full list has
 * not arrived yet; until then unread state comes only from m_UnreadCount, and incoming mails are
 * not cached. ClearLogicData resets this state and drops the singleton.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Protocols;
using Error = Protocols.Error;

public class MailLogic : LogicModule
{
    private static MailLogic s_Instance = null;
    /// <summary>
    /// Null until the first non-null mail array arrives through SetMailList; HasInited, AddMail and
    /// the lookup methods all branch on this.
    /// </summary>
    private List<MailBriefBody> m_MailList;
    /// <summary>
    /// Set by the brief-info notification and read by HasUnreadMails only while m_MailList is still
    /// null.
    /// </summary>
    private int m_UnreadCount = 0;


    private MailLogic()
    {
    }

    public static MailLogic Instance
    {
        get
        {
            return s_Instance ?? (s_Instance = new MailLogic());
        }
    }

    /// <summary>
    /// Binds five response handlers (list, delete, read, draw attachment, send) and three
    /// server-pushed notifications (receive, remove, brief info) to their protocol IDs.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_GETLIST_RSP, OnHandleGetMailListRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_DELETEMAIL_RSP, OnHandleDeleteMailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_READMAIL_RSP, OnHandleReadMailRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_DRAWATTACHER_RSP, OnHandleDrawAttacherRsp);
		AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_SENDMAIL_RSP, OnHandleSendMailRsp);

        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_RECEIVING_NTF, OnHandleMailNtf);
		AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_REMOVING_NTF, OnHandleMailRemoveNtf);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_MAIL_MAILLISTBRIEFINFO_NTF, OnHandleMailBriefInfoNtf);
    }

    /// <summary>
    /// Setting s_Instance to null makes the next Instance access build a fresh object; any
    /// reference kept to the old one still points at the cleared state.
    /// </summary>
    public override void ClearLogicData()
    {
        base.ClearLogicData();

        m_MailList = null;
        m_UnreadCount = 0;
        s_Instance = null;
    }

    public bool HasInited
    {
        get
        {
            return m_MailList != null;
        }
    }

    /// <summary>
    /// Before the list is loaded this returns a new empty list, so edits to it are lost; afterwards
    /// it returns the live cache, so caller edits change the stored mail.
    /// </summary>
    public List<MailBriefBody> GetMailList()
    {
        if (m_MailList == null)
        {
            return new List<MailBriefBody>();
        }
        return m_MailList;
    }
    
    /// <summary>
    /// Once the list is loaded, only entries with STATUS_NEW count and m_UnreadCount is ignored;
    /// before that, a positive count from the brief-info notification is the only source.
    /// </summary>
    public bool HasUnreadMails()
    {
        if (m_MailList == null)
        {
            if (m_UnreadCount > 0)
                return true;
        }
        else
        {
            for(int i = 0; i < m_MailList.Count; i++)
            {
                if (m_MailList[i].status == (int)MailStatus.STATUS_NEW)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the type check of the first entry whose id matches; returns false if no entry
    /// matches or the list is not loaded.
    /// </summary>
    public bool IsSystemMail(long mailId)
    {
        if (m_MailList != null)
        {
            for (int i = 0; i < m_MailList.Count; i++)
            {
                MailBriefBody mail = m_MailList[i];
                if (mail.mailItemId == mailId)
                    return mail.mailItemType == (int)MailType.MAILTYPE_SYSTEM;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when a matching entry has an attachment and IsDrawAttachedItems is still false,
    /// which DrawAttachers sets after a successful claim.
    /// </summary>
    public bool HasAttachersToDraw(long mailId)
    {
        if (m_MailList != null)
        {
            for (int i = 0; i < m_MailList.Count; i++)
            {
                MailBriefBody mail = m_MailList[i];
                if (mail.mailItemId == mailId && mail.hasAttacher && !mail.IsDrawAttachedItems)
                    return true;
            }
        }
        return false;
    }

    //客户端邮箱请求返回
    private void OnHandleGetMailListRsp(Protocol protocl)
    {
        GetRoleMailListRsp msg = protocl.GetBody() as GetRoleMailListRsp;
        if (msg != null)
        {
            if (msg.error == Error.ErrorID.Success)
            {
                // Captured before SetMailList, because a non-null list there makes HasInited true.
                // Only the first successful response therefore opens UI_Mail, and later ones just
                // refresh.
                bool inited = HasInited;
                SetMailList(msg.mails);

                if (!inited)
                {
                    UIManager.ShowUISync(EWndID.UI_Mail);
                }

                EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                ShowError(msg.error);
            }
        }
    }

    private void OnHandleDeleteMailRsp(Protocol protocl)
    {
        DeleteMailRsp msg = protocl.GetBody() as DeleteMailRsp;
        if (msg != null)
        {
            if (msg.error == Error.ErrorID.Success)
            {
                // Only ids listed as succeeded are removed. The two events below are broadcast
                // even when the array is null.
                if (msg.succeededMailItemIds != null)
                {
                    for (int i = 0; i < msg.succeededMailItemIds.Length; i++)
                    {
                        RemoveMail(msg.succeededMailItemIds[i]);
                    }
                }
                EventManager.BroadcastL2UEvent("L2U_Mail_DeleteMailRsp", MessengerMode.DONT_REQUIRE_LISTENER);
                EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                ShowError(msg.error);
            }
        }
    }

    private void OnHandleReadMailRsp(Protocol protocl)
    {
        ReadMailRsp msg = protocl.GetBody() as ReadMailRsp;
        if (msg != null)
        {
            if (msg.error == Error.ErrorID.Success)
            {
                MarkMailReaded(msg.mailItem.mailItemId);
                EventManager.BroadcastL2UEvent("L2U_Mail_ReadMailRsp", msg.mailItem, MessengerMode.DONT_REQUIRE_LISTENER);
                EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                ShowError(msg.error);
            }
        }
    }

    private void OnHandleDrawAttacherRsp(Protocol protocl)
    {
        DrawMailAttacherRsp msg = protocl.GetBody() as DrawMailAttacherRsp;
        if (msg != null)
        {
            if (msg.error == Error.ErrorID.Success)
            {
                List<long> mailItemIdList = msg.mailItemIdList;
                if (msg.errorMap != null)
                {
                    // Walks backwards so RemoveAt does not shift entries that are still unvisited.
                    // Example: ids [5,7,9] with 7 in errorMap shows 7's error and leaves [5,9].
                    for (int i = mailItemIdList.Count - 1; i >= 0; i--)
                    {
                        if (msg.errorMap.ContainsKey(mailItemIdList[i]))
                        {
                            ShowError(msg.errorMap[mailItemIdList[i]]);
                            mailItemIdList.RemoveAt(i);
                        }
                    }
                }
                // The response's own list has been filtered in place, so both the cache update and
                // the UI event receive only the ids that were claimed without a per-mail error.
                DrawAttachers(mailItemIdList);
                EventManager.BroadcastL2UEvent("L2U_Mail_DrawAttacherRsp", mailItemIdList, MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                ShowError(msg.error);
            }
        }
    }
    
	private void OnHandleSendMailRsp(Protocol protocl)
	{
		SendMailRsp msg = protocl.GetBody() as SendMailRsp;
		if(msg.error == Error.ErrorID.Success)
		{
			EventManager.BroadcastL2UEvent("L2U_Mail_SendMailRsp", MessengerMode.DONT_REQUIRE_LISTENER);
		}
		else
		{
			ShowError(msg.error);
		}
	}

    private void OnHandleMailNtf(Protocol protocl)
    {
        MailReceivingNtf msg = protocl.GetBody() as MailReceivingNtf;
        if (msg != null && msg.briefBody != null)
        {
            // AddMail does nothing while the full list is not loaded; the events are still
            // broadcast.
            AddMail(msg.briefBody);
            EventManager.BroadcastL2UEvent("L2U_Mail_ReceivingNtf", MessengerMode.DONT_REQUIRE_LISTENER);
            EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    
    private void OnHandleMailRemoveNtf(Protocol protocol)
    {
        MailRemovingNtf ntf = protocol.GetBody() as MailRemovingNtf;
        if (ntf != null)
        {
            List<long> removingMailItemIds = ntf.removingMailItemIds;
            if (removingMailItemIds != null && removingMailItemIds.Count > 0)
            {      
                for (int i = 0; i < removingMailItemIds.Count; i++)
                {
                    RemoveMail(removingMailItemIds[i]);
                }
            }
            // Broadcast even when the notification carries no ids.
            EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    private void OnHandleMailBriefInfoNtf(Protocol protocol)
    {
        MailListBriefInfoNtf ntf = protocol.GetBody() as MailListBriefInfoNtf;
        if (ntf != null)
        {
            SetMailBriefInfo(ntf.UnReadCount, ntf.TotalCount);
            EventManager.BroadcastL2UEvent("L2U_Mail_MailStatusChanged", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    #region Show
    /// <summary>
    /// Uses the error enum's name as the key for SystemTips text and shows it in an OK-only tips
    /// box.
    /// </summary>
    private void ShowError(Error.ErrorID errorId)
    {        
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(errorId.ToString()), string.Empty)
            , null, false);
    }
    #endregion Show

    #region Data
    /// <summary>
    /// A null array leaves the cache as it was. Otherwise the existing list object is cleared and
    /// refilled, so references already returned by GetMailList see the new contents.
    /// </summary>
    private void SetMailList(MailBriefBody[] mails)
    {
        if (mails != null)
        {
            if (m_MailList == null)
            {
                m_MailList = new List<MailBriefBody>();
            }
            else
            {
                m_MailList.Clear();
            }
            m_MailList.AddRange(mails);
        }
    }

    public void SetMailBriefInfo(int unreadCount, int totalCount)
    {
        m_UnreadCount = unreadCount;
    }

    /// <summary>
    /// Inserting at index 0 puts the newest mail first.
    /// </summary>
    public void AddMail(MailBriefBody mail)
    {
        if (mail != null && m_MailList != null)
        {
            m_MailList.Insert(0, mail);          
        }
    }

    /// <summary>
    /// Removes only the first entry with this id, then stops.
    /// </summary>
    public void RemoveMail(long id)
    {
        if (m_MailList != null)
        {
            for (int i = 0; i < m_MailList.Count; i++)
            {
                if (m_MailList[i].mailItemId == id)
                {
                    m_MailList.RemoveAt(i);
                    return;
                }
            }
            
        }
    }

    /// <summary>
    /// Unlike RemoveMail, this marks every entry whose id matches.
    /// </summary>
    public void MarkMailReaded(long mailId)
    {
        if (m_MailList != null)
        {
            for (int i = 0; i < m_MailList.Count; i++)
            {
                if (m_MailList[i].mailItemId == mailId)
                {
                    m_MailList[i].status = (int)MailStatus.STATUS_READ;
                }
            } 
        }
    }

    /// <summary>
    /// Compares every cached entry with every id; for n mails and m ids that is n×m checks.
    /// </summary>
    public void DrawAttachers(List<long> mailIdList)
    {
        if (m_MailList != null)
        {
            for (int i = 0; i < m_MailList.Count; i++)
            {
                for (int j = 0; j < mailIdList.Count; j++)
                {
                    if (m_MailList[i].mailItemId == mailIdList[j])
                    {
                        m_MailList[i].IsDrawAttachedItems = true;
                    }
                }
            }
        }
    }
    #endregion Data
}
