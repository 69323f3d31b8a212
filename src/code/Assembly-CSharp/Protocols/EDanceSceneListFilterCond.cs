/*
 * Filter conditions for the dance scene list: None, State and Mode, numbered zero to two.
 */
namespace Protocols
{
    public enum EDanceSceneListFilterCond
    {
        None,
        State,
        Mode
    }
}
