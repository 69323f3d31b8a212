/*
 * Renders one line of the roulette draw history as localized text of the form player name plus
 * reward. The reward description is the item name, followed by a duration for equipment or by "X"
 * and the count otherwise. Ids missing from the item table fall back to the special item resource
 * table, and an id found in neither yields an empty description.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using System.Text;

public class RltRecordItem : MonoBehaviour
{
    [SerializeField]
    Text m_Text;

    public void InitItem(string playerName, int itemId, int itemCount, int duration)
    {
        m_Text.text = SystemTips.GetTipsContent("Roulette_Reward", playerName, GetRewardItemDescription(itemId, itemCount, duration));
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Turns seconds into a single truncated unit in parentheses. A negative value means forever
    /// and zero gives an empty string. For example, 45 gives seconds; 5400 is 90 minutes, so it
    /// gives 1 hour; 200000 is 3333 minutes, or 55 hours, so it gives 2 days.
    /// </summary>
    string FormatTime(int time)
    {
        string timeStr = "({0})";
        if(time < 0)
        {
            return string.Format(timeStr, SystemTips.GetTipsContent("All_Forever"));
        }
        else if(time == 0)
        {
            return string.Empty;
        }
        int seconds = time % 60;
        int minutes = time / 60;

        if(minutes == 0)
        {
            return string.Format(timeStr, seconds.ToString() + SystemTips.GetTipsContent("All_Second"));
        }
        else if(minutes < 60)
        {
            return string.Format(timeStr, minutes.ToString() + SystemTips.GetTipsContent("All_Minute"));
        }
        {
            int hours = minutes / 60;
            if(hours < 24)
            {
                return string.Format(timeStr, hours.ToString() + SystemTips.GetTipsContent("All_Hour"));
            }
            else
            {
                int days = hours / 24;
                return string.Format(timeStr, days.ToString() + SystemTips.GetTipsContent("All_Day"));
            }
        }
    }

    /// <summary>
    /// Equipment shows its duration instead of a count, because a count would not describe it.
    /// </summary>
    string GetRewardItemDescription(int itemId, int itemCount, int duration)
    {
        StringBuilder builder = new StringBuilder();
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
        if(itemData != null)
        {
            builder.Append(itemData.Name);
            if(itemData.IsEquip())
            {
                builder.Append(FormatTime(duration));
            }
            else
            {
                builder.Append("X");
                builder.Append(itemCount);
            }
        }
        else
        {
            SpecialItemResStaticData specialItemData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(itemId);
            if(specialItemData != null)
            {
                builder.Append(specialItemData.Res);
                builder.Append("X");
                builder.Append(itemCount);
            }
        }
        return builder.ToString();
    }
}
