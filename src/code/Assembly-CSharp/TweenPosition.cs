/*
 * Moves a GameObject from where it is to a target, in local or world space as chosen at the start.
 * Each axis is eased separately, and Apply writes the same transform property the start was read
 * from.
 */
using UnityEngine;

public class TweenPosition : TweenBase
{
    private Vector3 m_From;
    private Vector3 m_To;
    private bool m_Local;

    public static TweenPosition Tween(GameObject go, Vector3 position, bool bLocal, EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb = null)
    {
        TweenPosition tween = Get<TweenPosition>(go);
        tween.m_Local = bLocal;
        // bLocal decides both where the start is read and what Apply writes, so the target must be
        // given in that same space.
        tween.m_From = bLocal ? go.transform.localPosition : go.transform.position;
        tween.m_To = position;
        tween.Begin(easeType, loopType, duration, cb);
        return tween;
    }

    public static void Deactive(GameObject go)
    {
        Stop<TweenPosition>(go);
    }

    protected override void Apply(TweenEaseFunc ease, float percent)
    {
        Vector3 position = new Vector3(ease(m_From.x, m_To.x, percent), ease(m_From.y, m_To.y, percent), ease(m_From.z, m_To.z, percent));
        if (m_Local)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }
}
