/*
 * Shows a VIP advertising tile from a config string of the form "type" or "type,number". The type
 * picks a main sprite and a text sprite by its enum value. For five types, the number is also
 * written as a percentage or bonus count at a fixed position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VipAdBaseElem : MonoBehaviour
{
    [SerializeField]
    private Image m_MainImg;
    [SerializeField]
    private Image m_TextImg;
    [SerializeField]
    private Text m_Text;
    [SerializeField]
    private List<Sprite> m_MainSprites;
    [SerializeField]
    private List<Sprite> m_TextSprites;

    /// <summary>
    /// The text is hidden first, so only a two-part string with a parseable number shows it. A
    /// one-part string changes only the sprites, and three or more parts change nothing else. The
    /// type name must parse as EVipAdType, or Enum.Parse throws.
    /// </summary>
    public void RefreshUI(string str)
    {
        string[] temlist = str.Split(',');
        ((m_Text.gameObject)).SetActive(false);
        if (temlist.Length == 1)
        {
            RefreshUI((EVipAdType)Enum.Parse(typeof(EVipAdType), temlist[0]));
        }
        else if (temlist.Length == 2)
        {
            decimal num;
            // Parsed with the invariant culture, so a dot is the decimal separator whatever the
            // device locale.
            if (decimal.TryParse(temlist[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out num))
            {                
                RefreshUI((EVipAdType)Enum.Parse(typeof(EVipAdType), temlist[0]), num);
            }
        }

    }
    private void RefreshUI(EVipAdType type, decimal num)
    {
        RefreshUI(type);
        RectTransform rect = m_Text.gameObject.GetComponent<RectTransform>();
        switch (type)
        {
            case EVipAdType.VipDiscount:
                (m_Text.gameObject).SetActive(true);
                // Fractions become truncated percentages: 0.85 gives 85%, and 0.855 also gives
                // 85%.
                m_Text.text = ((int)(num * 100)) + "%";
                rect.anchoredPosition = new Vector2(30, -10);
                break;
            case EVipAdType.VipExpPlus:
                (m_Text.gameObject).SetActive(true);
                m_Text.text = ((int)(num * 100)) + "%";
                rect.anchoredPosition = new Vector2(15, 55);
                break;
            case EVipAdType.VipTurntablePoint:
                (m_Text.gameObject).SetActive(true);
                // Counts are truncated to whole numbers: 3.7 shows as "+3".
                m_Text.text = "+" + (int)num;
                rect.anchoredPosition = new Vector2(30, 0);
                break;
            case EVipAdType.VipWishPoolExtraTimes:
                (m_Text.gameObject).SetActive(true);
                m_Text.text = "+" + (int)(num) + SystemTips.GetTipsContent("ALL_Th");
                rect.anchoredPosition = new Vector2(30, -10);
                break;
            case EVipAdType.VipDanceGroupGraffitiExtraTimes:
                (m_Text.gameObject).SetActive(true);
                m_Text.text = "+" + (int)(num) + " " + SystemTips.GetTipsContent("ALL_Th");
                rect.anchoredPosition = new Vector2(15, -10);
                break;
        }
    }
    /// <summary>
    /// The enum value is the index into both sprite lists. An out-of-range value logs an error and
    /// falls back to the last index both lists share. With 5 main and 3 text sprites, index 4
    /// becomes 2. With either list empty, nothing changes.
    /// </summary>
    private void RefreshUI(EVipAdType type)
    {
        int index = (int)type;
        if (index < 0 || index >= m_MainSprites.Count || index >= m_TextSprites.Count)
        {
            Debug.LogError("EVipAdType.index is out of range.");
            index = Mathf.Min(m_MainSprites.Count, m_TextSprites.Count) - 1;
            if (index < 0)
            {
                return;
            }
        }
        m_MainImg.sprite = m_MainSprites[index];
        m_MainImg.SetNativeSize();
        m_TextImg.sprite = m_TextSprites[index];
        m_TextImg.SetNativeSize();
    }
}
