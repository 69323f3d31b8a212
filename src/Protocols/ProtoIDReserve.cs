namespace Protocols
{
    // ids the client raises itself, with no body on the wire
    public class ProtoIDReserve : ProtoID
    {
        public static ProtoID CMD_SERVER_DISCONNECTED = new ProtoIDReserve(1, typeof(void), "CMD_SERVER_DISCONNECTED");

        protected ProtoIDReserve(ushort protoIDIn, System.Type bodyTypeIn, string nameIn)
            : base(protoIDIn, bodyTypeIn, nameIn)
        {
        }
    }
}
