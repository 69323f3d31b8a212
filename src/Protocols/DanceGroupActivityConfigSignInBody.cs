/*
 * Sign-in configuration subtype that adds no fields beyond the base Type.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigSignInBody : DanceGroupActivityConfigBaseBody
    {
    }
}
