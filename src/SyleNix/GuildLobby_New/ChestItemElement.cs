/*
 * Displays one chest reward (icon, name, count and remaining time) and opens the item detail view
 * on click. IntiItemElem looks up the id in ItemStaticData, or else in SpecialItemResStaticData,
 * and then keeps or replaces the atlas loader. Update polls until the atlas is ready and applies
 * the icon once per init. ReleaseAtlas frees the loader when a caller is done with the element.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

/// <summary>
/// 跳转物品实体
/// </summary>
public class ChestItemElement : MonoBehaviour
{
    // 图片
    [SerializeField]
    private Image m_ItemIcon;
    // 名字
    [SerializeField]
    private Text m_ItemName;
    // 数量
    [SerializeField]
    private Text m_ItemCount;
    // CD时间
    [SerializeField]
    private Text m_CDTime;
    [SerializeField]
    private Sprite m_DefaultIcon;

    /// <summary>
    /// Loader for the current icon atlas. m_IconSet marks whether its sprite has been applied since
    /// the last init.
    /// </summary>
    private AtlasLoader m_AtlasLoader;
    private bool m_IconSet = false;
    private string m_IconName;

    private int m_ItemId;

    public void IntiItemElem(ItemAddInfo info)
    {
        if (info != null)
        {
            m_ItemId = info.itemId;
            string atlasName = string.Empty;
            string itemName = string.Empty;
            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(info.itemId);
            if (itemData != null)
            {
                atlasName = itemData.IconPath;
                itemName = itemData.Name;
                m_IconName = itemData.Icon;
            }
            else
            {
                // Ids not found in ItemStaticData are read as special resources, and this branch
                // expects that lookup to return data.
                SpecialItemResStaticData specialData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(info.itemId);
                atlasName = specialData.IconPath;
                itemName = specialData.Res;
                m_IconName = specialData.Icon;
            }
            // The loader is kept when the atlas name matches and released before a different one
            // is loaded, so switching items holds at most one atlas.
            if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != atlasName)
            {
                m_AtlasLoader.ReleaseAtlas();
                m_AtlasLoader = null;
            }
            if (m_AtlasLoader == null)
            {
                m_AtlasLoader = AtlasLoader.LoadAtlas(atlasName);
            }
            // Reset so that Update applies the new icon once the atlas reports ready.
            m_IconSet = false;

            m_ItemName.text = itemName;

            // A count of zero or less hides the count text.
            if (info.itemCount > 0)
            {
                m_ItemCount.gameObject.SetActive(true);
                m_ItemCount.text = info.itemCount.ToString();
            }
            else
            {
                m_ItemCount.gameObject.SetActive(false);
            }

            // 时间格式化
            if (info.itemDuration > 0)
            {
                // Positive durations are formatted as time; zero shows the expired text and
                // negative values the forever text below.
                SetTimeToShow(info.itemDuration, m_CDTime);
            }
            else if(info.itemDuration == 0)
            {
                m_CDTime.text = SystemTips.GetTipsContent("All_Expire");
            }
            else
            {
                m_CDTime.text = SystemTips.GetTipsContent("All_Forever");
            }
        }
    }

    public void ReleaseAtlas()
    {
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
    }

    void Update()
    {
        // Polled every frame until the atlas is ready, then the sprite is applied once.
        if (!m_IconSet && m_AtlasLoader != null && m_AtlasLoader.AssetReady)
        {
            SetIconSprite(m_AtlasLoader.GetSprite(m_IconName));
            m_IconSet = true;
        }
    }

    private void SetIconSprite(Sprite sprite)
    {
        // A missing sprite falls back to m_DefaultIcon. SetNativeSize runs only when the sprite
        // actually changes, compared by name.
        if (sprite == null)
        {
            if (m_ItemIcon.sprite != m_DefaultIcon)
            {
                m_ItemIcon.sprite = m_DefaultIcon;
                m_ItemIcon.SetNativeSize();
            }
        }
        else if (m_ItemIcon.sprite == null || m_ItemIcon.sprite.name != sprite.name)
        {
            m_ItemIcon.sprite = sprite;
            m_ItemIcon.SetNativeSize();
        }
    }

    /// <summary>
    /// 物品点击
    /// </summary>
    public void OnClick()
    {
        // Opens the detail view for this item with buying disabled and the model shown.
        ItemDetailViewModel param = new ItemDetailViewModel
        {
            ItemId = m_ItemId,
            CanBuy = false,
            ShowModel = true
        };

        CommonUI.Instance.ItemDetailView.ShowUI(null, param, true);
    }

    /// <summary>
    /// 数字格式化
    /// </summary>
    private void SetTimeToShow(int time, Text UIText)
    {
        // Shows at most the two largest units. For example, 45 gives 45 seconds, 3600 gives 60
        // minutes, 3725 gives 1 hour 2 minutes, 86400 gives 24 hours 0 minutes, and 90061 gives 1
        // day 1 hour.
        if (time <= 60)
        {
            UIText.text = time + SystemTips.GetTipsContent("All_Second");
        }
        else if (time <= 3600 && time > 60)
        {
            int minute = GetMinute(time);
            UIText.text = minute + SystemTips.GetTipsContent("All_Minute");
        }
        else if (time <= 86400 && time > 3600)
        {
            int hour = GetHour(time);
            int minute = GetMinute(time % 3600);
            UIText.text = hour + SystemTips.GetTipsContent("All_Hour") + minute + SystemTips.GetTipsContent("All_Minute");
        }
        else if (time > 86400)
        {
            int day = GetDay(time);
            int hour = GetHour(time % 86400);
            UIText.text = day + SystemTips.GetTipsContent("All_Day") + hour + SystemTips.GetTipsContent("All_Hour");
        }
    }

    private int GetMinute(int time)
    {
        int minute = 0;
        // Equals integer division by 60 for non-negative input; GetHour and GetDay do the same
        // with 3600 and 86400.
        minute = (time - time % 60) / 60;
        return minute;
    }

    private int GetHour(int time)
    {
        int hour = 0;
        hour = (time - time % 3600) / 3600;
        return hour;
    }

    private int GetDay(int time)
    {
        int day = 0;
        day = (time - time % 86400) / 86400;
        return day;
    }
}
