/*
 * Shows one reward as an icon plus a duration or count label and an optional VIP marker. InitItem
 * resolves the item id against ItemStaticData, falling back to SpecialItemResStaticData, fills the
 * label, and keeps or swaps the atlas loader depending on whether the icon's atlas path changed.
 * Update then polls the loader each frame and applies the sprite once the atlas is ready.
 * m_IconSet links the two: InitItem clears it and Update sets it after its single attempt.
 * OnItemClick opens the shared item detail view for the stored id.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;

public class DailyActivityRewardItem : MonoBehaviour
{
    public int ItemId
    {
        private set;
        get;
    }

    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// False means Update still has to try applying the icon; it becomes true after one attempt
    /// even when no sprite was found, so a missing sprite is not retried until InitItem runs again.
    /// </summary>
    private bool m_IconSet = false;
    private string m_IconName = string.Empty;

    [SerializeField]
    private Image m_IconImg = null;

    [SerializeField]
    private Text m_DurationText = null;

    [SerializeField]
    private Image m_BkgImg = null;

    [SerializeField]
    private Sprite m_NormalBkgSprite = null;

    [SerializeField]
    private Sprite m_VipBkgSprite = null;

    [SerializeField]
    private Sprite m_SpecialBkgSprite = null;

    [SerializeField]
    private Image m_VipIcon = null;

    Transform m_Parent;

    public void InitItem(ItemAddInfo itemInfo, bool isVip)
    {
        string path = string.Empty;
        m_IconName = string.Empty;

        ItemId = itemInfo.ItemId;

        ItemStaticData item_data = GlobalFunc.GetStaticDataById<ItemStaticData>(itemInfo.ItemId);
        if (item_data != null)
        {
            path = item_data.IconPath;
            m_IconName = item_data.Icon;
            // Equipment shows its remaining duration, while other items show a count such as "X3"
            // for ItemCount 3.
            if (item_data.IsEquip())
            {
                 SetTimeToShow(itemInfo.ItemDuration, m_DurationText);
            }
            else
            {
                
                m_DurationText.text = "X" + itemInfo.ItemCount;
            }
        }
        else
        {
            // Ids missing from the item table are looked up in the special resource table, which
            // always shows a count; if neither table has the id, path stays empty and the label
            // keeps its previous text.
            SpecialItemResStaticData special_item_data = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(itemInfo.ItemId);
            if (special_item_data != null)
            {
                 path = special_item_data.IconPath;
                 m_IconName = special_item_data.Icon;
                
                 m_DurationText.text = "X" + itemInfo.ItemCount;
            }
        }

        // The loader is reused when the new icon lives in the same atlas; otherwise the old atlas
        // is released and the icon hidden so the previous sprite does not show while the new atlas
        // loads.
        if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != path)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_IconImg.gameObject.SetActive(false);
            m_AtlasLoader = null;
        }

        if (m_AtlasLoader == null)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas(path);
        }

        // Cleared even when the loader was reused, so Update applies the new icon name from the
        // already loaded atlas.
        m_IconSet = false;
        m_VipIcon.gameObject.SetActive(isVip);        
    }

    public void OnItemClick()
    {
        ItemDetailViewModel itemViewModel = default(ItemDetailViewModel);
        itemViewModel.ItemId = ItemId;
        itemViewModel.CanBuy = false;
        // The detail view opens with buying disabled and the model shown.
        itemViewModel.ShowModel = true;

        CommonUI.Instance.ItemDetailView.ShowUI(m_Parent, itemViewModel, true);
    }

    void Update()
    {
        if (!m_IconSet)
        {
            // The loader may still be loading, so the check repeats every frame until AssetReady
            // is true.
            if (m_AtlasLoader != null && m_AtlasLoader.AssetReady)
            {
                Sprite sprite = m_AtlasLoader.GetSprite(m_IconName);
                if (sprite != null)
                {
                    m_IconImg.sprite = sprite;
                    m_IconImg.gameObject.SetActive(true);
                }
                else
                {
                    m_IconImg.gameObject.SetActive(false);
                }

                m_IconSet = true;
            }
        }
    }

    /// <summary>
    /// Treats time as seconds and shows only the largest whole unit, truncating the rest: 59 gives
    /// 59 seconds, 3599 gives 59 minutes, 5400 gives 1 hour, and 172800 gives 2 days. A negative
    /// value means permanent and zero clears the label.
    /// </summary>
    private void SetTimeToShow(int time, Text uiText)
    {
        if (time < 0)
        {
            uiText.text = SystemTips.GetTipsContent("All_Forever");
        }
        else if (time == 0)
        {
            uiText.text = string.Empty;
        }
        else
        {
            int secs = time % 60;
            int minites = time / 60;
            if (minites == 0)
            {
                uiText.text = secs + SystemTips.GetTipsContent("All_Second");
            }
            else if (minites < 60)
            {
                uiText.text = minites + SystemTips.GetTipsContent("All_Minute");
            }
            else
            {
                int hour = minites / 60;
                if (hour < 24)
                {
                    uiText.text = hour + SystemTips.GetTipsContent("All_Hour");
                }
                else
                {
                    int days = hour / 24;
                    uiText.text = days + SystemTips.GetTipsContent("All_Day");
                }
            }
        }
    }
}
