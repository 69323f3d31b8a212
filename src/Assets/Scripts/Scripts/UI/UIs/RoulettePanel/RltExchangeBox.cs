/*
 * Confirmation box for exchanging lucky points for one reward. ShowView remembers the reward's
 * index, shows the item, and asks about the point cost, naming the item or falling back to its id
 * when no static data exists. OK sends an exchange request for that index to the roulette
 * activity, starts the network wait and closes the box; Cancel only closes it.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class RltExchangeBox : MonoBehaviour
{
    [SerializeField]
    private CommonItemBrief m_Item;
    [SerializeField]
    private Text m_ContentText;

    private int m_Index;

    public void ShowView(int index, int itemId, int itemCount, int itemDuration, int points)
    {
        m_Index = index;
        m_Item.InitItem(new CommonItemInfo { ItemId = itemId, Count = itemCount, LeftTime = itemDuration }, false);
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
        m_ContentText.text = "Exchange " + points + " points for " + (itemData != null ? itemData.Name : itemId.ToString()) + "?";
        gameObject.SetActive(true);
    }

    public void OnClickOk()
    {
        PlayerActivityRouletteExchangeReq req = new PlayerActivityRouletteExchangeReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.Roulette);
        req.index = m_Index;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_Roulette_Exchange_Rsp);
        gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
