namespace Protocols
{
    public abstract class ProtoBody
    {
    }
}
