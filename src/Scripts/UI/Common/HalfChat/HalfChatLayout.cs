/*
 * Shows a scrolling list of chat lines built from pooled elements, capped at ItemMaxCount lines.
 * m_Items and m_ItemIsSystem are parallel lists. The flag at each index says which of the two
 * pools the item came from, so recycling returns it to the same pool. HandleChatNtf appends one
 * line, while RefreshChatNtf recycles everything and rebuilds from the newest infos. Both then
 * scroll to the bottom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HalfChatLayout : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_Container;
    [SerializeField]
    private RectTransform m_UnActiveRoot;
    [SerializeField]
    private ScrollRect m_ScrollRect;
    [SerializeField]
    private MiniChatElem m_ChatElemPrefab;
    [SerializeField]
    private SystemChatElem m_SystemChatElemPrefab;
    [SerializeField]
    private VoiceItem m_VoiceItemPrefab;
    [SerializeField]
    private float m_LineMaxWidth = 500f;

    private ChatElemPool m_ChatElemPool;
    private ChatElemPool m_SystemChatElemPool;
    private List<GameObject> m_Items = new List<GameObject>();
    private List<bool> m_ItemIsSystem = new List<bool>();

    public int ItemMaxCount { get; set; }
    public bool IsPrivateChat { get; set; }

    /// <summary>
    /// Both pools are created together on first use and share m_UnActiveRoot, so a check on one
    /// pool covers both.
    /// </summary>
    private ChatElemPool GetChatElemPool(bool isSystem)
    {
        if (m_ChatElemPool == null)
        {
            m_ChatElemPool = new ChatElemPool();
            m_ChatElemPool.UnActiveRoot = m_UnActiveRoot;
            m_SystemChatElemPool = new ChatElemPool();
            m_SystemChatElemPool.UnActiveRoot = m_UnActiveRoot;
        }
        return isSystem ? m_SystemChatElemPool : m_ChatElemPool;
    }

    private void RecoverChatItem(int index)
    {
        GetChatElemPool(m_ItemIsSystem[index]).RecoverChatItem(m_Items[index]);
    }

    public void HandleChatNtf(ChatInfo info)
    {
        AddChatItem(info);
        // A vertical normalized position of 0 is the bottom of a ScrollRect, so the newest line is
        // in view.
        m_ScrollRect.verticalNormalizedPosition = 0;
    }

    public void RefreshChatNtf(List<ChatInfo> infos)
    {
        ClearItems();
        if (infos != null)
        {
            // Starts late enough that at most ItemMaxCount lines are added. With 50 infos and a
            // cap of 20, indices 30 to 49 are added.
            for (int i = Mathf.Max(0, infos.Count - ItemMaxCount); i < infos.Count; i++)
            {
                AddChatItem(infos[i]);
            }
        }
        m_ScrollRect.verticalNormalizedPosition = 0;
    }

    // built in one frame: a line that arrives later is added once, after the tab's lines (infos is ChatLogic's own list)
    public IEnumerator RefreshChatNtf_Async(List<ChatInfo> infos)
    {
        RefreshChatNtf(infos);
        yield break;
    }

    private void ClearItems()
    {
        // Items are recycled before the lists are cleared, because RecoverChatItem reads both
        // lists by index.
        for (int i = 0; i < m_Items.Count; i++)
        {
            RecoverChatItem(i);
        }
        m_Items.Clear();
        m_ItemIsSystem.Clear();
    }

    private void AddChatItem(ChatInfo info)
    {
        // System and ordinary lines use different prefabs and different pools, and the flag
        // recorded below must match the pool chosen here.
        ChatElemBase prefab = info.IsSystem ? m_SystemChatElemPrefab : m_ChatElemPrefab;
        ChatElemBase elem = GetChatElemPool(info.IsSystem).CreateChatElemByType(prefab.ChatElemType, prefab.gameObject);
        GameObject go = elem.gameObject;
        go.transform.SetParent(m_Container);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        // Moves the new line to the last sibling so it sits at the end of the container, below the
        // older lines.
        go.transform.SetAsLastSibling();
        elem.RefreshUI(info, m_LineMaxWidth, m_LineMaxWidth);

        // A pooled element may still carry a VoiceItem from an earlier use, so that item is reused
        // or hidden rather than a second one being added.
        VoiceItem voiceItem = go.GetComponentInChildren<VoiceItem>();
        if (info.IsVoice)
        {
            if (voiceItem == null)
            {
                voiceItem = Instantiate(m_VoiceItemPrefab.gameObject).GetComponent<VoiceItem>();
                voiceItem.transform.SetParent(go.transform);
                voiceItem.transform.localScale = Vector3.one;
            }
            voiceItem.gameObject.SetActive(true);
            voiceItem.RefreshUI(info, m_LineMaxWidth);
            // Marked unread only in private chat, and only while ChatLogic does not report this
            // voice URL as read.
            voiceItem.Unread = IsPrivateChat && !ChatLogic.Instance.JudgeVoiceReaded(info.PlayerChatReq.voiceUrl);
        }
        else if (voiceItem != null)
        {
            voiceItem.gameObject.SetActive(false);
        }

        m_Items.Add(go);
        m_ItemIsSystem.Add(info.IsSystem);
        // Trims from the front so the oldest lines go first. With ItemMaxCount at 0, even the line
        // just added is removed.
        while (m_Items.Count > ItemMaxCount)
        {
            RecoverChatItem(0);
            m_Items.RemoveAt(0);
            m_ItemIsSystem.RemoveAt(0);
        }
    }
}
