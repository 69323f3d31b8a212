/*
 * Fills one row of the wish star record list from a record and sizes the row to fit its message.
 * RefreshUI picks the completed or in-progress message from the tips table, places the VIP badge
 * after the player name and grows the background to the message height. It then reports the
 * resulting height through the LayoutElement and PreferedHeight. The stored record lets a head
 * click open the operate panel for that player, and disabling the row releases the face image.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class WishRecordOther : MonoBehaviour
{
    [SerializeField]
    private FaceItem m_FaceItem;

    [SerializeField]
    private Text m_NameText;

    [SerializeField]
    private Image m_VIP;

    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private LayoutElement m_LayoutElement;

    [SerializeField]
    private RectTransform m_Bg;

    private WishStarRecord m_WishStarRecord;

    private float m_IntervalY = 10f;

    public void RefreshUI(WishStarRecord record)
    {
        m_WishStarRecord = record;
        ItemStaticData staticData = GlobalFunc.GetStaticDataById<ItemStaticData>(record.itemId);
        if (record.isGetWish)
        {
            // The completed message takes the item name twice, with the star count between them.
            m_Text.text = SystemTips.GetTipsContent("Wish_RecordComplete", staticData.Name.Trim(), record.wishStar.ToString(), staticData.Name.Trim());
        }
        else
        {
            m_Text.text = SystemTips.GetTipsContent("Wish_Record", staticData.Name.Trim(), record.wishStar.ToString());
        }

        m_NameText.text = record.playerInfo.name;
        Vector2 vipPos = m_VIP.GetComponent<RectTransform>().anchoredPosition;
        Vector2 innerPos = m_NameText.GetComponent<RectTransform>().anchoredPosition;
        // Badge x = name x + name preferred width + 10; a name at x 20 and 80 wide puts the badge
        // at 110.
        vipPos.x = innerPos.x + m_NameText.preferredWidth + 10f;
        m_VIP.GetComponent<RectTransform>().anchoredPosition = vipPos;

        // Width is the text width plus 25; height is the text preferred height plus twice
        // m_IntervalY minus 4, so 40-high text gives 20 + 40 - 4 = 56.
        m_Bg.sizeDelta = new Vector2(m_Text.rectTransform.sizeDelta.x + 25f, m_IntervalY * 2f + m_Text.preferredHeight - 4f);

        // The row is at least as tall as the face item, even when the message is short.
        m_LayoutElement.preferredHeight = Mathf.Max(m_Bg.sizeDelta.y - m_Bg.anchoredPosition.y, m_FaceItem.GetComponent<RectTransform>().sizeDelta.y);
        m_VIP.sprite = CommonUI.Instance.GetVipSmallSprite(record.playerInfo.isVIP, record.playerInfo.vipLevel);

        m_VIP.gameObject.SetActive(record.playerInfo.isVIP);

        m_FaceItem.InitImageItem(record.playerInfo.id, record.playerInfo.sex);
    }

    public float PreferedHeight
    {
        get
        {
            return m_LayoutElement.preferredHeight;
        }
    }

    public void OnClickHead()
    {
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Wish, null, m_WishStarRecord.playerInfo.id);
    }

    private void OnDisable()
    {
        m_FaceItem.RelaseImage();
    }
}
