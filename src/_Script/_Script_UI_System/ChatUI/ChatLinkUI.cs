using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChatLinkUI : MonoBehaviour
{
    [SerializeField]
    private Text m_LinkText;
    [SerializeField]
    private EventTrigger m_EventTrigger;

    private ChatLinkData m_LinkData;

    public void RefreshData(ChatLinkData data)
    {
        m_LinkData = data;
        m_LinkText.text = data.ShowText.Split('|')[0];
    }

    public float PreferredWidth()
    {
        return m_LinkText.preferredWidth;
    }

    public void SetLinkColor(Color color)
    {
        m_LinkText.color = color;
    }

    public void RemoveEventTrigger()
    {
        if (m_EventTrigger != null)
        {
            Destroy(m_EventTrigger);
            m_EventTrigger = null;
        }
    }

    public void OnClickLink(BaseEventData data)
    {
        if (m_LinkData != null && m_LinkData.LinkType == EChatLinkType.UgreGuildLeader)
        {
            CommonUI.Instance.MenuBar.OnDanceGroupBtnClick();
        }
    }
}
