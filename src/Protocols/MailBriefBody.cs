/*
 * Summary of one mail: id, type, status, attachment flags, title, sender, content, send time and
 * attached items, which start as an empty list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailBriefBody
    {
        /// <summary>
        /// mailItemId is a long, the same type MailRemovingNtf uses for the ids it removes.
        /// </summary>
        [ProtoMember(1)]
        public long mailItemId;
        [ProtoMember(2)]
        public int mailItemType;
        [ProtoMember(3)]
        public int status;
        [ProtoMember(4)]
        public bool hasAttacher;
        [ProtoMember(5)]
        public bool IsDrawAttachedItems;
        [ProtoMember(6)]
        public string title;
        [ProtoMember(7)]
        public string senderName;
        [ProtoMember(8)]
        public string content;
        [ProtoMember(9)]
        public DateTime sendTime;
        [ProtoMember(10)]
        public List<ItemAddInfo> attachers = new List<ItemAddInfo>();
    }
}
