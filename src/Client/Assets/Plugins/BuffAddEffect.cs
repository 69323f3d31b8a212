/*
 * Buff that installs a visual effect on the player's role body when applied and uninstalls it on
 * undo, keyed by the buff id.
 */
using System.Collections;
using StaticData;

public class BuffAddEffect : BuffBase
{
    public BuffAddEffect(BuffStaticData buffData)
        : base(buffData)
    {
    }

    /// <summary>
    /// Key shared by install and uninstall, so UndoApply removes what ApplyAsync added; for
    /// example, buff id 12 gives "Buff_12".
    /// </summary>
    private string EffectID
    {
        get { return "Buff_" + m_BuffData.Id; }
    }

    public override IEnumerator ApplyAsync(GamePlayer player)
    {
        // Does nothing when there is no player, no role body, or an empty Param1; Param1 is passed
        // as the effect's second argument.
        if (player != null && player.RoleBody != null && !string.IsNullOrEmpty(m_BuffData.Param1))
        {
            IEnumerator itor = player.RoleBody.InstallEffect(EffectID, m_BuffData.Param1);
            // Steps the install coroutine by hand, yielding one frame per step, so the caller's
            // coroutine waits until installation finishes.
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }

    public override void UndoApply(GamePlayer player)
    {
        if (player != null && player.RoleBody != null)
        {
            player.RoleBody.UninstallEffect(EffectID);
        }
    }
}
