/*
 * Scrolls a text leftward at a fixed speed when it is wider than this object's rect, wraps it back
 * in from the right edge, and restores its start position when deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveText : MonoBehaviour
{
    private const float c_Speed = 30f;

    private Text m_Text;
    private float m_StartX;
    private bool m_IsRolling = false;

    public void InitRollInfo(string content, Text text)
    {
        m_Text = text;
        m_Text.text = content;
        m_StartX = m_Text.rectTransform.anchoredPosition.x;
        RectTransform viewRect = GetComponent<RectTransform>();
        // Only text wider than the view scrolls; shorter text stays where it is.
        m_IsRolling = m_Text.preferredWidth > viewRect.rect.width;
    }

    public void Deactive()
    {
        if (m_Text != null)
        {
            Vector2 pos = m_Text.rectTransform.anchoredPosition;
            m_Text.rectTransform.anchoredPosition = new Vector2(m_StartX, pos.y);
        }
        m_IsRolling = false;
        // Removes this component after resetting the text, so it has to be added again before it
        // can roll another text.
        Destroy(this);
    }

    private void Update()
    {
        if (!m_IsRolling)
        {
            return;
        }
        Vector2 pos = m_Text.rectTransform.anchoredPosition;
        pos.x -= c_Speed * Time.deltaTime;
        // Once the whole text has passed its start x, it restarts one view width to the right; for
        // example, start 0 and width 200 restarts it at x 200.
        if (pos.x < m_StartX - m_Text.preferredWidth)
        {
            pos.x = m_StartX + GetComponent<RectTransform>().rect.width;
        }
        m_Text.rectTransform.anchoredPosition = pos;
    }
}
