/*
 * A list entry for one dance mode: InitUI binds it to a filter and shows the mode's localized
 * name, and a click reports that mode back to the filter.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class ModeItem : MonoBehaviour
{
    [SerializeField] Text m_TxtName;
    private EDanceMode m_EDanceMode;
    private DanceRoomFilter m_DanceRoomFilter;

    public void OnClick()
    {
        m_DanceRoomFilter.OnSelectDanceMode(m_EDanceMode);
    }

    /// <summary>
    /// Must run before OnClick, which otherwise calls through an unset filter reference.
    /// </summary>
    public void InitUI(EDanceMode danceMode, DanceRoomFilter roomFilter)
    {
        this.m_DanceRoomFilter = roomFilter;
        m_EDanceMode = danceMode;
        // The tips key is built from the enum member name, e.g. EDanceMode.Karaoke looks up
        // "DanceMode_Karaoke".
        m_TxtName.text = SystemTips.GetTipsContent("DanceMode_" + danceMode.ToString());
        gameObject.SetActive(true);
    }
}
