/*
 * Shows one stage description row: a title, the content and an icon chosen by its type. On Go, it
 * passes that type to the callback handed in by Refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UpgradeStageElem : MonoBehaviour
{
    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Text m_Content;
    [SerializeField]
    private Sprite[] m_Sprites;
    private EUpgradeDescType m_Type;
    private Action<EUpgradeDescType> m_Action;
    
    public void Refresh(UpgradeLevelDescInfo info, Action<EUpgradeDescType> action)
    {
        m_Action = action;
        m_Type = info.DescType;
        m_Title.text = info.Title;
        m_Content.text = info.Content;
        // Type value 1 maps to sprite 0. A type past the end of the sprite array keeps the
        // previous icon.
        if ((int)info.DescType - 1 < m_Sprites.Length)
        {
            m_Icon.sprite = m_Sprites[(int)info.DescType - 1];
        }
    }
    /// <summary>
    /// A Vip row stays hidden while the server VIP switch is off.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible && m_Type == EUpgradeDescType.Vip)
        {
            gameObject.SetActive(ServerSetting.SwitchSetting.VIPSetting);
        }
    }
    public void OnClickGo()
    {
        if (m_Action != null)
        {
            m_Action(m_Type);
        }
    }
}
