/*
 * One reward entry: separate item ids for male and female roles, a count, a time value, and an
 * integer condition type and value for doubling.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInReward
    {
        [ProtoMember(1)]
        public int MaleItemId;

        [ProtoMember(2)]
        public int FemaleItemId;

        [ProtoMember(3)]
        public int ItemCount;

        [ProtoMember(4)]
        public int ItemTime;

        [ProtoMember(5)]
        public int DoubleCondType;

        [ProtoMember(6)]
        public int DoubleCondValue;
    }
}
