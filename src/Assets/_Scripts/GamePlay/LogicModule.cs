/*
 * A base class for gameplay modules that records each network message handler and event listener
 * it attaches. Handlers are kept in dictionaries keyed by message id or event name. Each
 * registration goes to the dispatcher or messenger, and the same delegate is removed later.
 * Subclasses attach their handlers in RegistLogicMsg and RegisterLogicEvent and reset their state
 * in ClearLogicData. ClearLogicEvent detaches everything that was recorded. Each key holds at most
 * one handler, so a second attach for the same key is only logged.
 */
using System.Collections.Generic;
using UnityEngine;

using Protocols;

public class LogicModule
{
    /// <summary>
    /// Stores one handler per message id so the exact delegate can be passed back when
    /// unregistering.
    /// </summary>
    private Dictionary<int, NetMsgProcesser> m_LogicMsgProcesser = new Dictionary<int, NetMsgProcesser>();
    /// <summary>
    /// Stores one listener per event name for the same reason, since removal needs the original
    /// delegate.
    /// </summary>
    private Dictionary<string, Callback<Protocol>> m_LogicEventProcesser = new Dictionary<string, Callback<Protocol>>();

    /// <summary>
    /// The manager reads this on a line switch, and a subclass returns false to keep its data.
    /// </summary>
    public virtual bool AutoClear
    {
        get { return true; }
    }

    /// A failed answer shows its error as a bubble tip; true on success.
    protected bool CheckError(Protocols.Error.ErrorID error)
    {
        if (error != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(error.ToString()));
            return false;
        }
        return true;
    }

    protected void AttachLogicEventProcesser(string nEventType, Callback<Protocol> eventProcesser)
    {
        // For a duplicate name, the first listener stays subscribed and the new one is never added
        // to the messenger.
        if(!m_LogicEventProcesser.ContainsKey(nEventType))
        {
            m_LogicEventProcesser.Add(nEventType, eventProcesser);
            Messenger<Protocol>.AddListener(nEventType, eventProcesser);
        }
        else
        {
            Debug.LogError("Logic event processer already exists: " + nEventType);
        }
    }

    protected void DetachLogicEventProcesser(string nEventType)
    {
        if (m_LogicEventProcesser.ContainsKey(nEventType))
        {
            // The stored delegate, not the argument of some new call, is what RemoveListener must
            // match.
            Callback<Protocol> eventProcesser = m_LogicEventProcesser[nEventType];
            m_LogicEventProcesser.Remove(nEventType);
            Messenger<Protocol>.RemoveListener(nEventType, eventProcesser);
        }
        else
        {
            Debug.LogError("Logic event processer not exists: " + nEventType);
        }
    }

    private void ClearLogicEventProcesser()
    {
        // The dictionary is cleared only after the loop because it cannot change while being
        // enumerated.
        foreach(var processer in m_LogicEventProcesser)
        {
            Messenger<Protocol>.RemoveListener(processer.Key, processer.Value);
        }

        m_LogicEventProcesser.Clear();
    }

    protected void AttachLogicMsgProcesser(int nMsgType, NetMsgProcesser msgProcesser)
    {
        if (!m_LogicMsgProcesser.ContainsKey(nMsgType))
        {
            m_LogicMsgProcesser.Add(nMsgType, msgProcesser);
            NetMsgDispatcher.RegistMsgProcesser(nMsgType, msgProcesser);
        }
        else
        {
            Debug.LogError("Logic msg processer already exists: " + nMsgType);
        }
    }

    protected void DetachLogicMsgProcesser(int nMsgType)
    {
        if (m_LogicMsgProcesser.ContainsKey(nMsgType))
        {
            NetMsgProcesser processer = m_LogicMsgProcesser[nMsgType];
            m_LogicMsgProcesser.Remove(nMsgType);
            NetMsgDispatcher.UnregistMsgProcesser(nMsgType, processer);
        }
        else
        {
            Debug.LogError("Logic msg processer not exists: " + nMsgType);
        }
    }

    private void ClearLogicMsgProcesser()
    {
        foreach (var processer in m_LogicMsgProcesser)
        {
            NetMsgDispatcher.UnregistMsgProcesser(processer.Key, processer.Value);
        }

        m_LogicMsgProcesser.Clear();
    }

    /// <summary>
    /// Does nothing by default, and the manager calls it before RegisterLogicEvent during
    /// registration.
    /// </summary>
    public virtual void RegistLogicMsg()
    {

    }

    public virtual void ClearLogicData()
    {

    }

    public virtual void RegisterLogicEvent()
    {

    }

    public virtual void ClearLogicEvent()
    {
        // An override that skips calling this base method leaves every recorded handler
        // registered.
        ClearLogicMsgProcesser();
        ClearLogicEventProcesser();
    }
}
