/*
 * Scales a GameObject's localScale from its current value to a target, easing each axis
 * separately; Spring easing briefly passes the target.
 */
using UnityEngine;

public class TweenScale : TweenBase
{
    private Vector3 m_From;
    private Vector3 m_To;

    public static TweenScale Tween(GameObject go, Vector3 scale, EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb = null)
    {
        TweenScale tween = Get<TweenScale>(go);
        // The start is read from localScale, the same property Apply writes, so the world scale
        // never enters.
        tween.m_From = go.transform.localScale;
        tween.m_To = scale;
        tween.Begin(easeType, loopType, duration, cb);
        return tween;
    }

    public static void Deactive(GameObject go)
    {
        Stop<TweenScale>(go);
    }

    protected override void Apply(TweenEaseFunc ease, float percent)
    {
        transform.localScale = new Vector3(ease(m_From.x, m_To.x, percent), ease(m_From.y, m_To.y, percent), ease(m_From.z, m_To.z, percent));
    }
}
