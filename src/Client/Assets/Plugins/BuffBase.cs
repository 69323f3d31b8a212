/*
 * Base buff that holds its static data; applying finishes at once and undoing does nothing unless
 * a subclass overrides them.
 */
using System.Collections;
using StaticData;

public class BuffBase
{
    protected BuffStaticData m_BuffData = null;

    public BuffBase(BuffStaticData buffData)
    {
        m_BuffData = buffData;
    }

    public virtual IEnumerator ApplyAsync(GamePlayer player)
    {
        yield break;
    }

    public virtual void UndoApply(GamePlayer player)
    {
    }
}
