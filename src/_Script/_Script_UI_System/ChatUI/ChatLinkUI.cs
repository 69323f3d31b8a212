/*
 * Shows a link's text up to its first '|'. Unless clicks are turned off, a click on an
 * UgreGuildLeader link opens the dance group menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChatLinkUI : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Text m_LinkText;

    private ChatLinkData m_LinkData;
    private bool m_Clickable = true;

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
        // Blocks only the click action; the text and colour stay.
        m_Clickable = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Clickable && m_LinkData != null && m_LinkData.LinkType == EChatLinkType.UgreGuildLeader)
        {
            CommonUI.Instance.MenuBar.OnDanceGroupBtnClick();
        }
    }
}
