using System.Collections.Generic;

/// An event due at a time, with its handler and the parameters pushed for it.
public class TimeEventElement
{
    private float m_EventTime;
    private TimeEventHandler m_EventHandler;
    private List<object> m_EventParam = new List<object>();

    public TimeEventElement(float eventTime, TimeEventHandler eventHandler)
    {
        m_EventTime = eventTime;
        m_EventHandler = eventHandler;
    }

    public float EventTime
    {
        get { return m_EventTime; }
    }

    public TimeEventHandler EventHandler
    {
        get { return m_EventHandler; }
    }

    public List<object> EventParam
    {
        get { return m_EventParam; }
    }

    public void PushParam(object param)
    {
        m_EventParam.Add(param);
    }
}
