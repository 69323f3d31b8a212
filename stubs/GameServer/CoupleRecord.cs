using System;
using System.Collections.Generic;

namespace GameServer
{
    /// A couple as the server keeps it; State holds the client's CoupleState numbers (1 InLove ... 5 Divorced).
    public class CoupleRecord
    {
        public ulong Id;
        public ulong MaleId;
        public ulong FemaleId;
        public int State = 1;
        public DateTime BecomeTime;
        public DateTime WeddingDate;
        public string Oath = string.Empty;
        public uint Blessing;
        public ulong DivorceOriginator;
        public uint DivorceCountDown;
        public readonly List<Protocols.CoupleMsgItem> Messages = new List<Protocols.CoupleMsgItem>();

        public bool Together
        {
            get { return State >= 1 && State <= 3; }
        }

        public ulong LoverOf(ulong roleId)
        {
            return roleId == MaleId ? FemaleId : MaleId;
        }
    }
}
