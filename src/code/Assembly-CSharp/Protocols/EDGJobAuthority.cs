/*
 * Dance group permission kinds, numbered from None at zero to QuitDanceGroup at nine; the values
 * run in sequence and are not powers of two.
 */
namespace Protocols
{
    public enum EDGJobAuthority
    {
        None,
        CanInvite,
        MangerApply,
        ModifyBadge,
        ModifySummary,
        ModifyAnnouncement,
        KickMember,
        MangerJobName,
        DismissDanceGroup,
        QuitDanceGroup
    }
}
