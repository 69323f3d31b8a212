/*
 * Shows a nearest-chat entry with its whitespace trimmed, but keeps the untrimmed text and
 * broadcasts it under U2U_Chat_ClickNearestChat when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class NearestChatControl : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    private string m_NearestChatText;
    public string Text
    {
        get { return m_NearestChatText; }
        set 
        {
            m_NearestChatText = value;
            m_Text.text = m_NearestChatText.Trim();
        }
    }

    public void OnClickNearestChat()
    {
        Messenger<string>.Broadcast("U2U_Chat_ClickNearestChat", m_NearestChatText);
    }
}
