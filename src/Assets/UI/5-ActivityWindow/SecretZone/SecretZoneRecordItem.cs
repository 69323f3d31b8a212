/*
 * Renders one draw-record line: a tip template filled with the player name and a reward
 * description built from item static data.
 */
using StaticData;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SecretZoneRecordItem : MonoBehaviour {
    [SerializeField] private Text m_Text;

    public void InitItem(string playerName, int itemId, int itemCount, int duration) {
        m_Text.text = SystemTips.GetTipsContent("SecretZone_Reward", playerName, GetRewardItemDescription(itemId, itemCount, duration));

        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag) {
        gameObject.SetActive(flag);
    }

    // Description: 1、2秒(min)10分、2小时
    private string FormatTime(int time) {
        // Negative time means no expiry, zero adds nothing, and otherwise only the largest whole
        // unit is kept, each step truncating. Example: 7500 gives min 125 and hour 2, so the
        // result is 2 with the hour text in brackets; 90 gives 1 minute and drops the 30 seconds.
        string format = "({0})";
        if (time < 0) {
            return string.Format(format, SystemTips.GetTipsContent("All_Forever"));
        } else if (time == 0) {
            return string.Empty;
        } else {
            int sec = time % 60;            // 秒
            int min = time / 60;            // 分钟以下为秒
            if (min == 0) {
                return string.Format(format, sec + SystemTips.GetTipsContent("All_Second"));
            }

            if (min < 60) {
                return string.Format(format, min + SystemTips.GetTipsContent("All_Minute"));
            }

            int hour = min / 60;            //  小时以下为分钟
            if (hour < 24) {
                return string.Format(format, hour + SystemTips.GetTipsContent("All_Hour"));
            }

            int day = hour / 24;            //  天以下为小时
            return string.Format(format, day + SystemTips.GetTipsContent("All_Day"));
        }
    }

    /// <summary>
    /// Ordinary item data is tried first: equipment gets a bracketed duration, other items an X and
    /// the count. If that lookup fails, special item data supplies its Res text with a count; if
    /// both fail the description is empty.
    /// </summary>
    private string GetRewardItemDescription(int itemId, int itemCount, int duration) {
        StringBuilder description = new StringBuilder();
        ItemStaticData staticData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
        if (staticData != null) {
            description.Append(staticData.Name);
            if (staticData.IsEquip()) {     // 装备显示时间
                description.Append(FormatTime(duration));
            } else {                        // 物品显示数量
                description.Append("X"); description.Append(itemCount);
            }
        } else {
            SpecialItemResStaticData specialItem = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(itemId);
            if (specialItem != null) {
                description.Append(specialItem.Res);
                description.Append("X"); description.Append(itemCount);
            }
        }

        return description.ToString();
    }
}
