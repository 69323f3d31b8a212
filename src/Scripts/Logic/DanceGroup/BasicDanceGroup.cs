/*
 * Holds one dance group's base info through a plain property, plus a public applied flag.
 */
using Protocols;


public class BasicDanceGroup
{
    private DanceGroupBaseInfo m_DanceGroupInfo;

    public bool m_IsApplied = false;

    public BasicDanceGroup()
    {
    }

    public DanceGroupBaseInfo DanceGroupInfo
    {
        get
        {
            return this.m_DanceGroupInfo;
        }
        set
        {
            this.m_DanceGroupInfo = value;
        }
    }
}
