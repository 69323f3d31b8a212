/*
 * Opens the guild battle reward panel from a server response. Guild reward tiers go to
 * m_GuildRewardElmes with the resource level, and personal tiers go to m_PersonRewardElems with
 * the contribute level, matched by index. Closing calls Clear on the tier elements before hiding
 * the panel. A system intro panel is created the first time the tip button is used.
 */
using UnityEngine;

using System.Collections.Generic;
using Protocols;
public class GBRewardView:MonoBehaviour
{
    [SerializeField]
    GBRewardLevelElem[] m_GuildRewardElmes;
    [SerializeField]
    GBPersonRewardLevelElem[] m_PersonRewardElems;

    [SerializeField]
    GameObject m_SystemIntroPreb;
    private SystemIntro m_SystemIntro;

    /// <summary>
    /// Created once under this panel; its rect is initialised, then given offsets of (0,0) and
    /// (1,1).
    /// </summary>
    private SystemIntro SystemIntro
    {
        get 
        {
            if (m_SystemIntro == null)
            {
                var o = (GameObject)Instantiate(m_SystemIntroPreb);
                o.transform.SetParent(this.transform);
                var rect = o.GetComponent<RectTransform>();
                GlobalFunc.InitialRectTransform(rect);
                rect.offsetMin = new Vector2(0, 0);
                rect.offsetMax = new Vector2(1, 1);
                m_SystemIntro = o.GetComponent<SystemIntro>();
            }
            return m_SystemIntro; 
        }
    }

    public void ShowView(DanceGroupWarOpenRewardUIRsp rsp)
    {
        // Null lists count as empty, so the matching tiers are simply not updated.
        List<ItemAddInfoList> playerItems = rsp.items ?? new List<ItemAddInfoList>();
        List<ItemAddInfoList> guildItems = rsp.dancegGroupReward ?? new  List<ItemAddInfoList>();
        for (int i = 0; i < guildItems.Count; i++)
        {
            // Entries beyond the number of tier elements are ignored, and elements without an
            // entry keep their previous contents.
            if (i<m_GuildRewardElmes.Length)
            {
                m_GuildRewardElmes[i].Init(guildItems[i],rsp.resourceLevel);
            }
        }

        for (int i = 0; i < playerItems.Count; i++)
        {
            if (i < m_PersonRewardElems.Length)
            {
                m_PersonRewardElems[i].Init(playerItems[i], rsp.contributeLevel);
            }
        }

        gameObject.SetActive(true);
        // Moved last among siblings so it draws over the other panels under the same parent.
        gameObject.transform.SetAsLastSibling();
    }

    public void OnClickTipBtn()
    {
        SystemIntro.ShowView(SystemTips.GetIntroContent("GuildBattle_RewardView")); 
    }

    public void OnClickCloseBtn()
    {
        HideView();
    }

    void HideView()
    {
        for (int i = 0; i < m_PersonRewardElems.Length; i++)
        {
            m_PersonRewardElems[i].Clear();
            m_GuildRewardElmes[i].Clear();
        }
        gameObject.SetActive(false);
    }
}
