/*
 * Date status as a uint enum under a protobuf contract, numbered zero to four in declared order.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public enum EDateStatus : uint
    {
        DateStatusInit,
        DateStatusInvited,
        DateStatusBeInvited,
        DateStatusAccepted,
        DateStatusDressUp
    }
}
