/*
 * Shows one static-data chat phrase with its whitespace trimmed, and broadcasts the untrimmed
 * phrase under U2U_Chat_ClickNormalChat when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class NormalChatControl : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    private StaticData.NormalChatStaticData m_NormalChatSD;

    public void RefreshData(StaticData.NormalChatStaticData data)
    {
        m_NormalChatSD = data;

        m_Text.text = m_NormalChatSD.Text.Trim();
    }

    public void OnClickNormalChat()
    {
        Messenger<string>.Broadcast("U2U_Chat_ClickNormalChat", m_NormalChatSD.Text);
    }
}
