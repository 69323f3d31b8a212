/*
 * Shows a team button's background and label images for a team id, and falls back to index 0 when
 * the id is outside the sprite array.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamBtn : MonoBehaviour
{
    [SerializeField]
    private Image m_BtnImg;
    [SerializeField]
    private Image m_BtnTextImg;
    [SerializeField]
    private Sprite[] m_BtnSprites;
    [SerializeField]
    private Sprite[] m_BtnTextSprites;

    public void RefreshUI(Protocols.TeamId teamId)
    {
        int index = (int)teamId;
        // Only m_BtnSprites is bounds-checked, so m_BtnTextSprites needs at least as many entries.
        if (index < 0 || index >= m_BtnSprites.Length)
        {
            index = 0;
        }
        m_BtnImg.sprite = m_BtnSprites[index];
        m_BtnTextImg.sprite = m_BtnTextSprites[index];
    }
}
