/*
 * Login reply: an unsigned short error code, role and zone ids, the server's time, a skin colour
 * value, a picture server host URL, and default clothes for male and female roles.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UserLoginRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ushort errorCode;
        [ProtoMember(2)]
        public ulong roleID;
        [ProtoMember(3)]
        public int zoneID;
        [ProtoMember(4)]
        public DateTime serverTime;
        [ProtoMember(5)]
        public int openSkinColour;
        [ProtoMember(6)]
        public string pictureServerHostUrl;
        /// <summary>
        /// Both maps start empty and stay non-null when the reply carries no entries.
        /// </summary>
        [ProtoMember(7)]
        public Dictionary<int, int> dictMaleDefaultCloth = new Dictionary<int, int>();
        [ProtoMember(8)]
        public Dictionary<int, int> dictFemaleDefaultCloth = new Dictionary<int, int>();
    }
}
