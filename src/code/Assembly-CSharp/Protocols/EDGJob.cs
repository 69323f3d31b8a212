/*
 * Dance group job ranks: None is zero and Leader is one, down to Member at five.
 */
namespace Protocols
{
    public enum EDGJob
    {
        None,
        Leader,
        ViceLeader,
        Manager,
        Elite,
        Member
    }
}
