/*
 * Fades every Graphic under a GameObject, inactive ones included, to one alpha. The start is the
 * first Graphic's alpha. Each frame, every Graphic found then, including ones added since the
 * start, gets the same eased alpha and keeps its own RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenAlpha : TweenBase
{
    private float m_From;
    private float m_To;

    public static TweenAlpha Tween(GameObject go, float alpha, EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb = null)
    {
        TweenAlpha tween = Get<TweenAlpha>(go);
        Graphic[] graphics = go.GetComponentsInChildren<Graphic>(true);
        // With no Graphic the start is 1; the tween still runs and calls back, but Apply has
        // nothing to change.
        tween.m_From = graphics.Length > 0 ? graphics[0].color.a : 1f;
        tween.m_To = alpha;
        tween.Begin(easeType, loopType, duration, cb);
        return tween;
    }

    public static void Deactive(GameObject go)
    {
        Stop<TweenAlpha>(go);
    }

    protected override void Apply(TweenEaseFunc ease, float percent)
    {
        float alpha = ease(m_From, m_To, percent);
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }
    }
}
