/*
 * Lazily created singleton that estimates server time. It stores the time passed to
 * ResetServerTime and a stopwatch restarted at that moment, and reports their sum. Before any
 * reset, it counts from the local DateTime.Now.
 */
using System;
using System.Diagnostics;

public class ServerTime
{
    private static ServerTime s_Instance = null;
    public static ServerTime Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ServerTime();
            }
            return s_Instance;
        }
    }

    private DateTime m_ServerTime = DateTime.Now;
    private Stopwatch m_Elapsed = Stopwatch.StartNew();

    public DateTime CurServerTime
    {
        get
        {
            return m_ServerTime.Add(m_Elapsed.Elapsed);
        }
    }

    public void ResetServerTime(DateTime serverTime)
    {
        m_ServerTime = serverTime;
        m_Elapsed.Restart();
    }
}
