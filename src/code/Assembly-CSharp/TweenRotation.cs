/*
 * Rotates a GameObject in local or world space. It eases each Euler angle from its current value
 * to the target and rebuilds a quaternion each frame.
 */
using UnityEngine;

public class TweenRotation : TweenBase
{
    private Vector3 m_From;
    private Vector3 m_To;
    private bool m_Local;

    public static TweenRotation Tween(GameObject go, Vector3 eulerAngles, bool bLocal, EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb = null)
    {
        TweenRotation tween = Get<TweenRotation>(go);
        tween.m_Local = bLocal;
        // Angles are eased as plain numbers without wrapping, and Unity reports them in 0 to 360.
        // So going from 350 to 10 turns 340 degrees back, not 20 forward.
        tween.m_From = bLocal ? go.transform.localEulerAngles : go.transform.eulerAngles;
        tween.m_To = eulerAngles;
        tween.Begin(easeType, loopType, duration, cb);
        return tween;
    }

    public static void Deactive(GameObject go)
    {
        Stop<TweenRotation>(go);
    }

    protected override void Apply(TweenEaseFunc ease, float percent)
    {
        Quaternion rotation = Quaternion.Euler(ease(m_From.x, m_To.x, percent), ease(m_From.y, m_To.y, percent), ease(m_From.z, m_To.z, percent));
        if (m_Local)
        {
            transform.localRotation = rotation;
        }
        else
        {
            transform.rotation = rotation;
        }
    }
}
