/*
 * Fills a donation resource slot: the base class binds the item id, then the name label shows the
 * item's static name, or stays empty when no static data exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyGuildDonateResItem : CommonItemBase
{
    [SerializeField]
    private Text m_NameText;

    public void InitItem(int itemId)
    {
        base.InitItem(itemId, false, true);
        m_NameText.text = ItemStaticData == null ? string.Empty : ItemStaticData.Name;
    }
}
