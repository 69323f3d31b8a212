using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Each role's mailbox: the list, reading, drawing the attachments into the bag, deleting; Deliver puts a mail
    /// in a mailbox and tells the role's client when it is online.
    public class MailModule
    {
        private static readonly Dictionary<Server, MailModule> s_Modules = new Dictionary<Server, MailModule>();
        private readonly Server m_Server;
        private readonly Dictionary<ulong, List<MailBriefBody>> m_Mailboxes = new Dictionary<ulong, List<MailBriefBody>>();
        private long m_NextId;

        public MailModule(Server server)
        {
            m_Server = server;
            s_Modules[server] = this;
            server.Register<GetRoleMailListReq>((session, req) => session.Send(new GetRoleMailListRsp { error = ErrorID.Success, mails = Mailbox(session.Role.RoleId).ToArray() }));
            server.Register<ReadMailReq>(OnRead);
            server.Register<DrawMailAttacherReq>(OnDraw);
            server.Register<DeleteMailReq>(OnDelete);
        }

        public static MailModule Of(Server server)
        {
            return s_Modules[server];
        }

        public List<MailBriefBody> Mailbox(ulong roleId)
        {
            List<MailBriefBody> mails;
            if (!m_Mailboxes.TryGetValue(roleId, out mails))
            {
                mails = m_Mailboxes[roleId] = new List<MailBriefBody>();
            }
            return mails;
        }

        public MailBriefBody Deliver(ulong roleId, MailType type, string sender, string title, string content, List<ItemAddInfo> attachers)
        {
            MailBriefBody mail = new MailBriefBody { mailItemId = ++m_NextId, mailItemType = (int)type, status = (int)MailStatus.STATUS_NEW, senderName = sender, title = title, content = content, sendTime = DateTime.Now };
            mail.attachers.AddRange(attachers);
            mail.hasAttacher = attachers.Count > 0;
            Mailbox(roleId).Add(mail);
            m_Server.SendTo(roleId, new MailReceivingNtf { briefBody = mail });
            return mail;
        }

        private void OnRead(ClientSession session, ReadMailReq req)
        {
            MailBriefBody mail = Mailbox(session.Role.RoleId).Find(m => m.mailItemId == req.mailItemId);
            if (mail != null)
            {
                mail.status = (int)MailStatus.STATUS_READ;
            }
            session.Send(new ReadMailRsp { error = mail == null ? ErrorID.Mail_MailItemNotFound : ErrorID.Success, mailItem = mail });
        }

        private void OnDraw(ClientSession session, DrawMailAttacherReq req)
        {
            DrawMailAttacherRsp rsp = new DrawMailAttacherRsp { error = ErrorID.Success, mailItemIdList = req.mailItemIdList };
            foreach (long id in req.mailItemIdList)
            {
                MailBriefBody mail = Mailbox(session.Role.RoleId).Find(m => m.mailItemId == id);
                if (mail == null)
                {
                    rsp.errorMap[id] = ErrorID.Mail_MailItemNotFound;
                }
                else if (!mail.hasAttacher || mail.IsDrawAttachedItems)
                {
                    rsp.errorMap[id] = ErrorID.Mail_AttacherInvalid;
                }
                else
                {
                    mail.IsDrawAttachedItems = true;
                    foreach (ItemAddInfo item in mail.attachers)
                    {
                        ItemModule.Give(session, item.itemId, item.itemCount);
                    }
                }
            }
            session.Send(rsp);
        }

        private void OnDelete(ClientSession session, DeleteMailReq req)
        {
            List<long> deleted = new List<long>();
            foreach (long id in req.mailItemIds ?? new long[0])
            {
                if (Mailbox(session.Role.RoleId).RemoveAll(m => m.mailItemId == id) > 0)
                {
                    deleted.Add(id);
                }
            }
            session.Send(new DeleteMailRsp { error = ErrorID.Success, succeededMailItemIds = deleted.ToArray() });
        }
    }
}
