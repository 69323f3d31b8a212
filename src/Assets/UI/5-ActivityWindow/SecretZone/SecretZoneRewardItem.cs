/*
 * Shows one preview reward through the base item brief and picks its background by quality.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecretZoneRewardItem : CommonItemBrief{
    [SerializeField]
    private Sprite[] m_BkgSprites;                      // 0:紫色 1:金色
    [SerializeField]
    private Image m_Bkg;

    public void InitItem(CommonItemInfo itemInfo, int quality) {
        base.InitItem(itemInfo, true, false);

        // Only quality 4 uses the second sprite; every other value uses the first.
        if (quality != 4) {
            m_Bkg.sprite = m_BkgSprites[0];
        }
        else {
            m_Bkg.sprite = m_BkgSprites[1];
        }
    }
}
