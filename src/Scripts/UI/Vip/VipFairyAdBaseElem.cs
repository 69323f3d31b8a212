/*
 * One advertisement entry in the fairy details list. It shows a pair of sprites chosen by an ad
 * type parsed from a config string, and on click passes its description to OnClickAction. The
 * type's integer value indexes both sprite lists in the same way.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class VipFairyAdBaseElem : MonoBehaviour
{
    [SerializeField]
    private Image m_MainImg = null;
    [SerializeField]
    private Image m_TextImg = null;
    [SerializeField]
    private Text m_Text = null;
    [SerializeField]
    private List<Sprite> m_MainSprites = null;
    [SerializeField]
    private List<Sprite> m_TextSprites = null;
    
    private string m_Desc;

    public Action<string> OnClickAction
    {
        set;
        get;
    }

    public void RefreshUI(string str, string desc)
    {
        m_Desc = desc;
        // Examples: "Name" uses the single-argument path. "Name,1.5" parses 1.5 with invariant
        // culture. Three or more parts, or a number that fails to parse, leaves the sprites
        // unchanged. Enum.Parse throws on a name that is not an EVipFairyAdType.
        string[] arr = str.Split(',');
        m_Text.gameObject.SetActive(false);
        if (arr.Length == 1)
        {
            RefreshUI((EVipFairyAdType)Enum.Parse(typeof(EVipFairyAdType), arr[0]));
        }
        else if (arr.Length == 2)
        {
            float num;
            if (float.TryParse(arr[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num))
            {
                RefreshUI((EVipFairyAdType)Enum.Parse(typeof(EVipFairyAdType), arr[0]), num);
            }
        }
    }

    public void OnClick()
    {
        if (OnClickAction != null)
        {
            OnClickAction(m_Desc);
        }
    }

    private void RefreshUI(EVipFairyAdType type, float num)
    {
        // The parsed number is not used beyond selecting the same sprites as the type alone.
        RefreshUI(type);
    }

    private void RefreshUI(EVipFairyAdType type)
    {
        int index = (int)type;
        // Example: with 4 main sprites and 3 text sprites, an index of 5 falls back to index 2. If
        // either list is empty, the index becomes -1 and nothing is changed.
        if (index < 0 || index >= m_MainSprites.Count || index >= m_TextSprites.Count)
        {
            Debug.LogError("EVipFairyAdType.index is out of range.");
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
