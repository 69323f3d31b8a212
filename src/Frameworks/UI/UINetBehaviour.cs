/*
 * Keeps a combined delegate per message id of every processor this component registered with
 * NetMsgDispatcher, so they can be unregistered later for one id or all at once. Each attach
 * registers only the new processor with the dispatcher, while the local map collects all of them.
 */
using System.Collections.Generic;
using UnityEngine;

/// A MonoBehaviour that handles net messages by id through NetMsgDispatcher while it lives.
public class UINetBehaviour : MonoBehaviour
{
    private readonly Dictionary<int, NetMsgProcesser> m_UIMsgProcesser = new Dictionary<int, NetMsgProcesser>();

    protected void AttachUIMsgProcessor(int nMsgType, NetMsgProcesser msgProcesser)
    {
        NetMsgProcesser processer;
        if (m_UIMsgProcesser.TryGetValue(nMsgType, out processer))
        {
            // Delegate addition appends, so attaching the same processor twice keeps two entries,
            // and both are unregistered later.
            m_UIMsgProcesser[nMsgType] = processer + msgProcesser;
        }
        else
        {
            m_UIMsgProcesser.Add(nMsgType, msgProcesser);
        }
        NetMsgDispatcher.RegistMsgProcesser(nMsgType, msgProcesser);
    }

    protected void DetachUIMsgProcessor(int nMsgType)
    {
        NetMsgProcesser processer;
        if (m_UIMsgProcesser.TryGetValue(nMsgType, out processer))
        {
            // Unregisters each processor separately, matching the one-at-a-time registration in
            // AttachUIMsgProcessor.
            foreach (System.Delegate item in processer.GetInvocationList())
            {
                NetMsgDispatcher.UnregistMsgProcesser(nMsgType, (NetMsgProcesser)item);
            }
            m_UIMsgProcesser.Remove(nMsgType);
        }
    }

    protected void ClearUIMsgProcesser()
    {
        foreach (KeyValuePair<int, NetMsgProcesser> pair in m_UIMsgProcesser)
        {
            foreach (System.Delegate processer in pair.Value.GetInvocationList())
            {
                NetMsgDispatcher.UnregistMsgProcesser(pair.Key, (NetMsgProcesser)processer);
            }
        }
        m_UIMsgProcesser.Clear();
    }
}
