/*
 * A dialog for using a VIP card. Awake reads three card item ids from server settings. ShowUI
 * picks the first card the player owns, and ReFresh shows its name and bag count and hands the
 * other two ids to the selector group. OK sends an item-use request when a card stack exists;
 * otherwise it offers to buy the card through the quick shopping cart.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using StaticData;

public class VipOpenControl : MonoBehaviour
{
    [SerializeField]
    private Text m_CurCardInfor;
    [SerializeField]
    private VipSelectItemGroup m_Group;
    private int m_CurCardCount;
    private string m_CurCardName;
    private BasicItem m_CurItem;
    private int m_CurIndex;
    /// <summary>
    /// Card ids in order: quarter, month, week. SetCurIndex prefers earlier entries.
    /// </summary>
    private int[] m_VipCardList = new int[3];

    public void ReFresh()
    {
        m_CurCardCount = 0;
        m_CurItem = null;
        int id = m_VipCardList[m_CurIndex];
        StaticData.ItemStaticData sd = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(id);
        if (sd == null)
        {
            Debug.LogError("do not have this item :" + id);
        }

        m_CurCardName = sd != null ? sd.Name : string.Empty;

        // Takes the first props stack with the card id; with none, the count stays 0 and m_CurItem
        // stays null.
        List<BasicItem> itemlist = ItemBagLogic.Instance.FilterItem(EBagFilterType.Props, EItemBagRightToggleType.All);
        if (itemlist != null)
        {
            for (int i = 0; i < itemlist.Count; i++)
            {
                if (itemlist[i].m_nId == id)
                {
                    m_CurCardCount = itemlist[i].m_nCount;
                    m_CurItem = itemlist[i];
                    break;
                }
            }
        }

        // Example: a card named "Month" with 2 owned shows "Month(2)".
        m_CurCardInfor.text = m_CurCardName + "(" + m_CurCardCount.ToString() + ")";
        List<int> otherCardIds = new List<int>();
        // Collects the two non-current ids in list order; Init writes them into selector slots 0
        // and 1.
        for (int i = 0; i < m_VipCardList.Length; i++)
        {
            if (i != m_CurIndex)
            {
                otherCardIds.Add(m_VipCardList[i]);
            }
        }

        m_Group.Init(otherCardIds);
    }

    public void ShowUI()
    {
        // Awake is called again by hand, so the card ids are re-read from server settings on every
        // show.
        Awake();
        gameObject.SetActive(true);
        // The selector starts hidden; m_Group resets its own state flag in Hide.
        m_Group.Hide();
        SetCurIndex();
        ReFresh();
    }

    public void OnClickOk()
    {
        if ((m_CurCardCount > 0) && (m_CurItem != null))
        {
            ItemUseReq req = new ItemUseReq();
            req.itemId = m_CurItem.ItemInfo.Id;
            // The request uses the stack's item id and a col value of 1.
            req.col = 1;
            ClientNet.SendMessage(req);
            gameObject.SetActive(false);
        }
        else
        {
            string tip = "Lack of " + m_CurCardName + ",do you want to buy it?";
            // Answering yes runs OnBuy; answering no just closes the tips box.
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(tip, string.Empty), OnBuy, null, false);
        }
    }

    private void OnBuy()
    {
        gameObject.SetActive(false);
        // The current card id is looked up in the mall. A found good goes into the cart and the
        // quick cart opens; a missing one is only logged.
        MomoGoods mg = MomoMallData.Instance.GetMomoGoodByItemId(m_VipCardList[m_CurIndex]);
        if (mg != null)
        {
            ShoppingCartData.Instance.AddCartGood(mg.Id);
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + m_VipCardList[m_CurIndex]);
        }
    }

    public void OnClickChancel()
    {
        gameObject.SetActive(false);
    }

    public void OnClickSelect()
    {
        m_Group.ReFresh();
    }

    public void OnSelectItem(VipSelectItem item)
    {
        // Closes the selector, then makes the picked card current and refreshes.
        m_Group.ReFresh();
        for (int i = 0; i < m_VipCardList.Length; i++)
        {
            if (m_VipCardList[i] == item.id)
            {
                m_CurIndex = i;
                ReFresh();
                break;
            }
        }
    }

    private void Awake()
    {
        m_VipCardList[0] = ServerSetting.VipItemSetting.quarterItemId;
        m_VipCardList[1] = ServerSetting.VipItemSetting.monthItemId;
        m_VipCardList[2] = ServerSetting.VipItemSetting.weekItemId;
    }

    private void SetCurIndex()
    {
        for (int i = 0; i < m_VipCardList.Length; i++)
        {
            if (ItemBagLogic.Instance.GetItemCount(m_VipCardList[i]) > 0)
            {
                m_CurIndex = i;
                return;
            }
        }

        // When no card is owned, the last entry (week) is shown.
        m_CurIndex = m_VipCardList.Length - 1;
    }
}
