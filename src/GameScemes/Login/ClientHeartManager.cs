/*
 * Created lazily as a single instance; the heartbeat coroutine runs on GameMain.maingame, so
 * GameMain must have woken first.
 */
using System.Collections;
using Protocols;
using UnityEngine;

/// Sends the heartbeat (GateClientHeartNtf) to the gate every heartRate seconds while it is on.
public class ClientHeartManager
{
    private static ClientHeartManager s_Instance = null;
    private Coroutine m_HeartCoroutine;

    public static ClientHeartManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ClientHeartManager();
            }
            return s_Instance;
        }
    }

    public void Init(bool isOpen, float heartRate)
    {
        // Any running heartbeat is stopped first, so at most one runs; Init(false, 0), or any rate
        // of zero or less, just stops it.
        if (m_HeartCoroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_HeartCoroutine);
            m_HeartCoroutine = null;
        }
        if (isOpen && heartRate > 0)
        {
            m_HeartCoroutine = GameMain.maingame.StartCoroutine(SendHeart(heartRate));
        }
    }

    private IEnumerator SendHeart(float heartRate)
    {
        while (true)
        {
            // The first beat goes after one full interval, and beats are skipped, not queued,
            // while disconnected.
            yield return new WaitForSeconds(heartRate);
            if (ClientNet.IsConnected)
            {
                ClientNet.SendMessage(new GateClientHeartNtf());
            }
        }
    }
}
