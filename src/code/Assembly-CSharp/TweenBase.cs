/*
 * Runs one value tween per component. A subclass's static Tween gets or adds the component, stores
 * the endpoints and calls Begin. Update then passes the eased percent to the subclass's Apply each
 * frame, until Finish or Deactive stops and destroys the component.
 */
using System;
using UnityEngine;

// What TweenScale, TweenPosition, TweenAlpha, TweenRotation and TweenSize share: time, ease, loop and the finish callback.
public abstract class TweenBase : MonoBehaviour
{
    private float m_Duration;
    private float m_Elapsed;
    private bool m_Backward;
    private bool m_Stopped;
    private LoopType m_LoopType;
    private TweenEaseFunc m_EaseFunc;
    private TweenFinishCB m_FinishCB;

    protected abstract void Apply(TweenEaseFunc ease, float percent);

    protected static T Get<T>(GameObject go) where T : TweenBase
    {
        // Reuses a running tween of this type and restarts it from the current value, rather than
        // stacking a second tween on the same property.
        foreach (T tween in go.GetComponents<T>())
        {
            if (!tween.m_Stopped)
            {
                return tween;
            }
        }
        return go.AddComponent<T>();
    }

    protected static void Stop<T>(GameObject go) where T : TweenBase
    {
        if (go == null)
        {
            return;
        }
        foreach (T tween in go.GetComponents<T>())
        {
            tween.Stop();
        }
    }

    protected void Begin(EaseType easeType, LoopType loopType, float duration, TweenFinishCB cb)
    {
        m_EaseFunc = easeType == EaseType.Spring ? new TweenEaseFunc(Spring) : new TweenEaseFunc(Linear);
        m_LoopType = loopType;
        m_Duration = duration;
        m_FinishCB = cb;
        m_Elapsed = 0f;
        m_Backward = false;
        enabled = true;
        // A zero or negative duration jumps to the end value. Without looping, the callback then
        // runs before Tween returns; with looping, Update never advances the tween.
        if (m_Duration <= 0f)
        {
            Apply(m_EaseFunc, 1f);
            if (m_LoopType == LoopType.None)
            {
                Finish();
            }
        }
    }

    private void Update()
    {
        if (m_Stopped || m_Duration <= 0f)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float percent = Math.Min(m_Elapsed / m_Duration, 1f);
        Apply(m_EaseFunc, m_Backward ? 1f - percent : percent);
        if (percent < 1f)
        {
            return;
        }
        // Time past the end of a pass is dropped: reaching 1.03 s on a 1 s tween starts the next
        // pass at 0, not 0.03.
        m_Elapsed = 0f;
        if (m_LoopType == LoopType.None)
        {
            Finish();
        }
        else if (m_LoopType == LoopType.Loop || m_Backward)
        {
            m_Backward = false;
            if (m_FinishCB != null)
            {
                m_FinishCB();
            }
        }
        else
        {
            m_Backward = true;
        }
    }

    private void Finish()
    {
        // The callback is saved before Stop clears it. Calling it last lets it start a new tween
        // on this object, which Get will not confuse with this one.
        TweenFinishCB cb = m_FinishCB;
        Stop();
        if (cb != null)
        {
            cb();
        }
    }

    private void Stop()
    {
        // Unity destroys the component only at the end of the frame, so this flag keeps Get and
        // Update off it until then.
        m_Stopped = true;
        m_FinishCB = null;
        enabled = false;
        Destroy(this);
    }

    private static float Linear(float from, float to, float percent)
    {
        return from + (to - from) * percent;
    }

    private static float Spring(float from, float to, float percent)
    {
        double p = percent;
        // Gives 0 at percent 0 and exactly 1 at percent 1, but overshoots in between: percent 0.5
        // gives about 1.05.
        p = (Math.Sin(p * Math.PI * (0.2 + 2.5 * p * p * p)) * Math.Pow(1.0 - p, 2.2) + p) * (1.0 + 1.2 * (1.0 - p));
        return from + (to - from) * (float)p;
    }
}
