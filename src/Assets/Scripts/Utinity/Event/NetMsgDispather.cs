/*
 * Routes each incoming protocol message two ways. First it is broadcast through Messenger under a
 * name built from its body type; then it goes to the delegate registered for its id in a static
 * table shared by all callers. Registration chains handlers into one multicast delegate per id,
 * and unregistration removes one handler and drops the id when none remain.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;

//网络消息dispatcher
internal class NetMsgDispatcher
{

    #region msgProcesser
    private static Dictionary<int, NetMsgProcesser> s_NetMsgProcesser = new Dictionary<int, NetMsgProcesser>();

    public static void DispatchNetMsg(Protocol netMsg)
    {
        int nState = (ushort)netMsg.GetID();

        if (netMsg != null && netMsg.GetBody() != null)
        {
            System.Type msgtype = netMsg.GetBody().GetType();
            // A body of type Foo is broadcast as "N2L_Foo", and having no listener is allowed.
            string strEventName = "N2L_" + msgtype.Name;
            Messenger<Protocol>.Broadcast(strEventName, netMsg, MessengerMode.DONT_REQUIRE_LISTENER);
        }

        // An id with no entry is ignored after the broadcast, and an entry holding null only logs
        // an error.
        if (s_NetMsgProcesser.ContainsKey(nState))
        {                        
            NetMsgProcesser processer = s_NetMsgProcesser[nState];
            if (processer != null)
            {
                processer(netMsg);
            }
            else
            {
                Debug.LogError("Processer is null, msg: " + nState);
            }                  
        }
    }

    //注册消息处理器
    public static void RegistMsgProcesser(int nMsgType, NetMsgProcesser msgProcesser)
    {
        if (s_NetMsgProcesser.ContainsKey(nMsgType))
        {
            NetMsgProcesser processer = s_NetMsgProcesser[nMsgType];
            // Delegate combining appends, so registering the same handler twice makes it run twice
            // per message.
            processer += msgProcesser;
            s_NetMsgProcesser[nMsgType] = processer;
        }
        else
        {
            s_NetMsgProcesser.Add(nMsgType, msgProcesser);
        }
    }

    //注销消息处理器
    public static void UnregistMsgProcesser(int nMsgType, NetMsgProcesser msgProcesser)
    {
        if (s_NetMsgProcesser.ContainsKey(nMsgType))
        {
            NetMsgProcesser processer = s_NetMsgProcesser[nMsgType];
            // This removes the last matching occurrence. When the chain becomes empty, the id is
            // deleted so that dispatch skips it.
            processer -= msgProcesser;
            if (processer != null)
            {
                s_NetMsgProcesser[nMsgType] = processer;
            }
            else
            {
                s_NetMsgProcesser.Remove(nMsgType);
            }
        }
    }
    #endregion
}
