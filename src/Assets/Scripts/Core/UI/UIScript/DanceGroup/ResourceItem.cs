/*
 * Shows one contributable goods entry. It stores the entry's contribution, exploit and required
 * counts, switches to the goods view and shows how many of the linked item the player holds. The
 * getters return what the last ShowUseItem call stored.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ResourceItem : MonoBehaviour
{
    [SerializeField]
    GameObject m_ResGroup;
    [SerializeField]
    GameObject m_GoodGroup;
    [SerializeField]
    Text m_DataNumberText;
    [SerializeField]
    Text m_ItemCountText;
    [SerializeField]
    Image m_ResIcon;
    [SerializeField]
    Text m_ContributionText;

    private int m_ContributionCount = 0;
    private int m_ExploitAmount = 0;
    private int m_ItemId=0;
    private int m_RequirCount;

    public int RequirCount
    {
        get
        {
            return m_RequirCount;
        }
    }

    public int ContributionCount
    {
        get
        {
            return m_ContributionCount;
        }
        set
        {
            m_ContributionCount = value;
        }
    }

    public int ExploitAmount
    {
        get
        {
            return m_ExploitAmount;
        }
    }

    public int ItemId
    {
        get
        {
            return m_ItemId;
        }
    }

    public int DataNumber
    {
        get;
        set;
    }


    public void ShowUseItem(int id, bool isRes, int data, short GivenExploitAmount, int GivenContributionAmount, Sprite sprite = null)
    {
        // ItemId is kept from the first call only; later calls leave it unchanged but still look
        // up goods by the new id.
        if (m_ItemId == 0)
        {
            m_ItemId = id;
        }
        // DataNumber is reset to zero on every call.
        DataNumber = 0;
        m_ContributionCount = GivenContributionAmount;
        m_ExploitAmount = GivenExploitAmount;
        m_ContributionText.text = SystemTips.GetTipsContent("Guild_ContributeCount") + m_ContributionCount;

        m_ResGroup.SetActive(false);
        m_GoodGroup.SetActive(true);
        m_RequirCount = data;


        QuickGoods quickGoods = GlobalFunc.GetStaticDataById<QuickGoods>(id);
        // With no QuickGoods entry the method logs and returns early, and the item count label
        // keeps its earlier text.
        if (quickGoods == null)
        {
            Debug.Log("quickGoods is not exist:" + id);
            return;
        }

        // The count is for the QuickGoods entry's ItemId, which can differ from the id passed in.
        int itemCount = ItemBagLogic.Instance.GetItemCount(quickGoods.ItemId);
        m_ItemCountText.text = itemCount.ToString();
    }
}
