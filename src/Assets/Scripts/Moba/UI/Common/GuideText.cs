/*
 * Sizes a background rect around guide text. After the text is set, the width snaps to one of two
 * fixed values and the height follows the text's preferred height.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideText : MonoBehaviour 
{
    [SerializeField]
    Text                m_Text;

    [SerializeField]
    RectTransform       m_Bg;

    float               m_MinWidth = 180f;
    float               m_MaxWidth = 220f;

    public GuideText()
    {

    }

    public void SetText(string str)
    {
        Vector2         size = m_Bg.sizeDelta;
        m_Text.text = str;

        // The text is assigned first so that preferredWidth measures the new string. Width becomes
        // 200 below 180 and 240 otherwise, so 150 gives 200 and 300 gives 240. Height is the
        // preferred height plus 40.
        if (m_Text.preferredWidth < m_MinWidth)
        {
            size.x = m_MinWidth + 20f;
            size.y = m_Text.preferredHeight + 40f;
            m_Bg.sizeDelta = size;
        }
        else
        {
            size.x = m_MaxWidth + 20f;
            size.y = m_Text.preferredHeight + 40f;
            m_Bg.sizeDelta = size;
        }
        
    }

    public Vector2 Size
    {
        get
        {
            return m_Bg.sizeDelta;
        }
    }
}
