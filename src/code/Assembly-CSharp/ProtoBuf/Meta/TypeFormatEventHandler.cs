/*
 * Event handler signature for type-format events, raised with TypeFormatEventArgs.
 */
namespace ProtoBuf.Meta
{
    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}
