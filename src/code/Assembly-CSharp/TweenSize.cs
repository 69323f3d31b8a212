/*
 * Resizes a RectTransform's sizeDelta from its current value to a target, easing width and height
 * separately.
 */
using UnityEngine;

public class TweenSize : TweenBase
{
    private Vector2 m_From;
    private Vector2 m_To;

    public static TweenSize Tween(GameObject go, Vector2 size, EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb = null)
    {
        TweenSize tween = Get<TweenSize>(go);
        // The GameObject needs a RectTransform; without one, reading sizeDelta here throws.
        tween.m_From = go.GetComponent<RectTransform>().sizeDelta;
        tween.m_To = size;
        tween.Begin(easeType, loopType, duration, cb);
        return tween;
    }

    protected override void Apply(TweenEaseFunc ease, float percent)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(ease(m_From.x, m_To.x, percent), ease(m_From.y, m_To.y, percent));
    }
}
