/*
 * Pools chat line objects per element type. Each type has two lists: one for objects in use and
 * one for idle objects parked under UnActiveRoot. Creating an element takes the first idle object
 * of that type or instantiates the prefab; returning or clearing moves objects back to the idle
 * list. Reused objects are handed back as they are, and the caller places and shows them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天 元素对象池
/// </summary>
public class ChatElemPool
{
    /// <summary>
    /// Parent for idle objects; if this is null, SetParent moves them to the scene root.
    /// </summary>
    public RectTransform UnActiveRoot { get; set; }

    private Dictionary<EChatElemType, List<GameObject>> m_ChatElems = new Dictionary<EChatElemType, List<GameObject>>();
    private Dictionary<EChatElemType, List<GameObject>> m_UnActiveChatElems = new Dictionary<EChatElemType, List<GameObject>>();

    public List<GameObject> GetActiveElemsByType(EChatElemType type)
    {
        List<GameObject> gos;
        if (!m_ChatElems.TryGetValue(type, out gos))
        {
            // Returns null, not an empty list, for a type that was never created; otherwise the
            // returned list is the live one.
            return null;
        }

        return gos;
    }

    public void ClearAllItems()
    {
        foreach (var item in m_ChatElems)
        {
            List<GameObject> unActtiveGos = CreateDictValueByKey(item.Key, m_UnActiveChatElems);
            for (int i = 0; i < item.Value.Count; i++)
            {
                item.Value[i].transform.SetParent(UnActiveRoot);
                //先保存待激活list里面
                unActtiveGos.Add(item.Value[i]);

            }
            // The list is emptied rather than removed, so the dictionary being enumerated does not
            // change during the loop.
            m_ChatElems[item.Key].Clear();
        }
    }

    public void RecoverChatItem(ChatInfo info, GameObject go)
    {
        RecoverChatItem(go);
    }

    public void RecoverChatItem(GameObject go)
    {
        ChatElemBase chatElem = go.GetComponent<ChatElemBase>();

        if (chatElem != null)
        {
            List<GameObject> gos;
            // An object whose type has no active list is left where it is and is not pooled.
            if (m_ChatElems.TryGetValue(chatElem.ChatElemType, out gos))
            {
                gos.Remove(go);
                go.transform.SetParent(UnActiveRoot);
                List<GameObject> unActtiveGos = CreateDictValueByKey(chatElem.ChatElemType, m_UnActiveChatElems);
                unActtiveGos.Add(go);
            }
        }
    }

    public ChatElemBase CreateChatElemByType(EChatElemType type, GameObject prefab)
    {
        //查看可用池子里面有没有对应的类型,如果有，弹出来，否则就新建一条
        GameObject go;
        List<GameObject> gos = GetDictValueByKey(type, m_UnActiveChatElems);
        if (gos != null && gos.Count > 0)
        {
            // Reuse takes from the front of the idle list.
            go = gos[0];
            gos.RemoveAt(0);
        }
        else
        {
            go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        }

        //添加到actives中
        List<GameObject> activeGos = CreateDictValueByKey(type, m_ChatElems);
        activeGos.Add(go);

        // Returns null if the prefab has no ChatElemBase, but the object is still counted as
        // active.
        return go.GetComponent<ChatElemBase>();
    }

    private List<GameObject> GetDictValueByKey(EChatElemType type, Dictionary<EChatElemType, List<GameObject>> dict)
    {
        List<GameObject> gos;
        if (!dict.TryGetValue(type, out gos))
        {
            return null;
        }
        return gos;
    }

    private List<GameObject> CreateDictValueByKey(EChatElemType type, Dictionary<EChatElemType, List<GameObject>> dict)
    {
        List<GameObject> gos;
        if (!dict.TryGetValue(type, out gos))
        {
            gos = new List<GameObject>();
            dict.Add(type, gos);
        }
        return gos;
    }
}
