/*
 * Keeps events in a list sorted by time: Enqueue inserts each one in its place, while Dequeue and
 * NextEventTime read the front.
 */
using System.Collections.Generic;

/// TimeEventElements in order of time (those of the same time in the order they came).
public class TimeEventQueue
{
    private List<TimeEventElement> m_Events = new List<TimeEventElement>();

    public void Enqueue(TimeEventElement timeEvent)
    {
        int index = m_Events.Count;
        // Steps back only past strictly later events, so ties go after existing ones. For example,
        // times 1, 2, 2, 5 plus a new 2 stop at index 3.
        while (index > 0 && m_Events[index - 1].EventTime > timeEvent.EventTime)
        {
            index--;
        }
        m_Events.Insert(index, timeEvent);
    }

    public TimeEventElement Dequeue()
    {
        if (m_Events.Count == 0)
        {
            return null;
        }
        TimeEventElement timeEvent = m_Events[0];
        m_Events.RemoveAt(0);
        return timeEvent;
    }

    public float NextEventTime()
    {
        // -1 stands for an empty queue, so it is unambiguous only while event times are never
        // negative.
        return m_Events.Count > 0 ? m_Events[0].EventTime : -1f;
    }

    public void Clear()
    {
        m_Events.Clear();
    }
}
