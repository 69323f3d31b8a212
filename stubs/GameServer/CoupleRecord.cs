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
        public int State = (int)CoupleState.InLove;
        public DateTime BecomeTime;
        public DateTime WeddingDate;
        public string Oath = string.Empty;
        public uint Blessing;
        public ulong DivorceOriginator;
        public DateTime DivorceAt;
        public readonly List<Protocols.CoupleMsgItem> Messages = new List<Protocols.CoupleMsgItem>();

        /// The seconds left of a divorce under way, 0 when none.
        public uint DivorceCountDown
        {
            get { return State == (int)CoupleState.Divorcing ? (uint)Math.Max(0, Math.Ceiling((DivorceAt - DateTime.Now).TotalSeconds)) : 0; }
        }

        public bool Together
        {
            get { return State >= (int)CoupleState.InLove && State <= (int)CoupleState.Divorcing; }
        }

        public ulong LoverOf(ulong roleId)
        {
            return roleId == MaleId ? FemaleId : MaleId;
        }
    }
}
