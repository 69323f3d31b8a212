/*
 * Envelope operations: Init is zero, Set is one and Del is two.
 */
namespace Protocols
{
    public enum EnvelopeOpType
    {
        Init,
        Set,
        Del
    }
}
