/*
 * Shows the game lines from WorldLogic and lets the player switch to one. PrepareShowLineList
 * first moves every shown item into a pool, then takes pooled items from the front and
 * instantiates new ones only when the pool is empty, so items are never destroyed. Choosing a line
 * sends a switch request only when it differs from the player's current line, and the panel closes
 * either way.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LinesCtrl : MonoBehaviour
{


    [SerializeField]
    private Transform m_LineItemParent;
    [SerializeField]
    private GameObject m_PreLineItem;

    private List<LineItem> m_LineList = new List<LineItem>();
    private List<LineItem> m_LinePool = new List<LineItem>();

    public void PrepareShowLineList()
    {
        List<GameLineInfo> gameLineList = WorldLogic.worldLogic.GameLineList;

        while (m_LineList.Count > 0)
        {
            LineItem lineItem = m_LineList[0];

            m_LineList.RemoveAt(0);

            lineItem.HideSelf();
            m_LinePool.Add(lineItem);
        }

        // Pooled items left over stay hidden; for example, with 5 items shown and 3 lines, 3 are
        // reused and 2 stay pooled.
        for (int i = 0; i < gameLineList.Count; i++)
        {

            GameLineInfo oneLineInfo = gameLineList[i];

            LineItem lineItem = null;

            if (m_LinePool.Count > 0)
            {
                lineItem = m_LinePool[0];
                m_LinePool.RemoveAt(0);

            }
            else
            {
                lineItem = (Instantiate(m_PreLineItem) as GameObject).GetComponent<LineItem>();
                // Only new items get InitTemplate, while reused ones keep the parent and owner
                // they were given then.
                lineItem.InitTemplate(m_LineItemParent,this);
            }

            lineItem.RefreshData(oneLineInfo);

            m_LineList.Add(lineItem);

            lineItem.JudgeSelect();
        }

        gameObject.SetActive(true);
    }

    public void OnCloseLines()
    {
        gameObject.SetActive(false);
    }

    public void SlelectLine(int lineId)
    {
        if (lineId != GamePlayer.MainPlayer.PlayerAttr.AttrData.CurLineId)
        {
            PlayerSwitchLineReq req = new PlayerSwitchLineReq();

            req.lineId = lineId;

            ClientNet.SendMessage(req);

            NetWaitControl.StartWaiting(ProtoID.CMD_SCENE_PLAYER_SWITCH_LINE_RSP);

            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
