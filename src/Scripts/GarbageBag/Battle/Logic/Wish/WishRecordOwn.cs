/*
 * Lays out one wish-star record row for the local player, right-aligned within a given width. The
 * message depends on whether the wish was completed. The name and VIP badge form a left block, the
 * text bubble is sized to the text, and the avatar sits at the right edge. The resulting height
 * goes into the LayoutElement, where a parent layout can read it and PreferedHeight returns it.
 * The avatar image is released when the row is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class WishRecordOwn : MonoBehaviour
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
    [SerializeField]
    private RectTransform m_Left;

    /// <summary>
    /// Vertical padding above and below the text inside the bubble.
    /// </summary>
    private float m_IntervalY = 6.0f;

    public float PreferedHeight
    {
        get
        {
            return m_LayoutElement.preferredHeight;
        }
    }

    public void RefreshUI(WishStarRecord record,float totalWidth)
    {
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(record.itemId);
        if (record.isGetWish)
        {
            m_Text.text = SystemTips.GetTipsContent("Wish_RecordComplete", new string[] { itemData.Name.Trim(), record.wishStar.ToString(), itemData.Name.Trim() });
        }
        else
        {
            m_Text.text = SystemTips.GetTipsContent("Wish_Record", new string[] { itemData.Name.Trim(), record.wishStar.ToString() });
        }

        m_NameText.text = record.playerInfo.name;
        RectTransform vipRectTransform = m_VIP.GetComponent<RectTransform>();
        // Badge placed 10 units past the name's rendered width, so it follows the name length.
        vipRectTransform.anchoredPosition = new Vector2(m_NameText.GetComponent<RectTransform>().anchoredPosition.x + m_NameText.preferredWidth + 10.0f, vipRectTransform.anchoredPosition.y);
        // Left block width reaches from its origin to the badge's right edge.
        m_Left.sizeDelta = new Vector2(vipRectTransform.anchoredPosition.x + vipRectTransform.sizeDelta.x, m_Left.sizeDelta.y);

        // Bubble is text width plus 30 and height 6 * 2 + text height + 4; a 40-high text gives
        // 56.
        m_Bg.sizeDelta = new Vector2(m_Text.rectTransform.sizeDelta.x + 30.0f, m_IntervalY * 2 + m_Text.preferredHeight + 4.0f);

        // The wider of bubble and name block sets the content width; x is its left edge once the
        // avatar width is reserved at the right.
        float tempX = Mathf.Max(m_Bg.sizeDelta.x, m_Left.sizeDelta.x);
        float x = totalWidth - m_FaceItem.GetComponent<RectTransform>().sizeDelta.x - tempX;

        // x + tempX equals totalWidth minus avatar width, the shared right edge; for 300 total, 80
        // avatar and 150 content, x is 70 and the edge is 220. The name block ends 10 units short
        // of it.
        m_Left.anchoredPosition = new Vector2(x + tempX - m_Left.sizeDelta.x - 10.0f, m_Left.anchoredPosition.y);
        m_Bg.anchoredPosition = new Vector2(x + tempX - m_Bg.sizeDelta.x, m_Bg.anchoredPosition.y);
        m_FaceItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(x + tempX, m_FaceItem.GetComponent<RectTransform>().anchoredPosition.y);
        // Row height is the larger of the bubble's extent (less its y offset) and the avatar
        // height.
        m_LayoutElement.preferredHeight = Mathf.Max(m_Bg.sizeDelta.y - m_Bg.anchoredPosition.y, m_FaceItem.GetComponent<RectTransform>().sizeDelta.y);

        m_VIP.sprite = CommonUI.Instance.GetVipSmallSprite(record.playerInfo.isVIP,record.playerInfo.vipLevel);
        // Sprite is set first; the badge is then hidden for non-VIP players.
        m_VIP.gameObject.SetActive(record.playerInfo.isVIP);

        m_FaceItem.InitImageItem(record.playerInfo.id, record.playerInfo.sex);
    }

    void OnDisable()
    {
        m_FaceItem.RelaseImage();
    }
}
