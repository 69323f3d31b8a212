/*
 * Builds a reward's item lists for male and female players, either by parsing two config strings
 * or from any ICommonGameItem list, and hands out a copy for one sex. Parse and CreateItem decide
 * which entries become resource items and which become normal items.
 */
using System;
using System.Collections.Generic;

namespace Protocols
{
    /// <summary>
    /// 奖励：男女各一份物品列表。配置串格式 "物品Id,数量,时长|..."，资源为 "资源类型,数量|..."
    /// </summary>
    public class RewardItem
    {
        private List<GameItemBase> m_MaleItems = new List<GameItemBase>();
        private List<GameItemBase> m_FemaleItems = new List<GameItemBase>();

        public static RewardItem CreateAndFill(string maleItems, string femaleItems)
        {
            RewardItem reward = new RewardItem();
            Parse(maleItems, reward.m_MaleItems);
            Parse(femaleItems, reward.m_FemaleItems);
            return reward;
        }

        public static RewardItem CreateAndFill(List<ICommonGameItem> items)
        {
            RewardItem reward = new RewardItem();
            for (int i = 0; i < items.Count; i++)
            {
                // The same instance goes into both lists, so changing an item taken for one sex
                // changes it for the other too.
                GameItemBase item = CreateItem(items[i].ItemId, items[i].ItemCount, items[i].ItemDuration);
                reward.m_MaleItems.Add(item);
                reward.m_FemaleItems.Add(item);
            }
            return reward;
        }

        public List<GameItemBase> GetRewardItems(ESex sex)
        {
            // This is a shallow copy: callers may edit the list, but they share its items. Any
            // value other than Female gets the male list.
            return new List<GameItemBase>(sex == ESex.Female ? m_FemaleItems : m_MaleItems);
        }

        private static void Parse(string config, List<GameItemBase> items)
        {
            if (string.IsNullOrEmpty(config))
            {
                return;
            }
            string[] entries = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < entries.Length; i++)
            {
                // Example: "1001,2,3600|5,100" yields two entries. The first has three fields and
                // goes through CreateItem. The second has two and becomes resource type 5 with
                // amount 100, with no check on the type. A one-field entry is skipped, and a blank
                // or non-number field makes int.Parse throw.
                string[] fields = entries[i].Split(',');
                if (fields.Length == 2)
                {
                    GameResourceItem resource = new GameResourceItem();
                    resource.type = (GameResourceTypes)int.Parse(fields[0]);
                    resource.amount = int.Parse(fields[1]);
                    items.Add(resource);
                }
                else if (fields.Length >= 3)
                {
                    items.Add(CreateItem(int.Parse(fields[0]), int.Parse(fields[1]), int.Parse(fields[2])));
                }
            }
        }

        private static GameItemBase CreateItem(int itemId, int count, int duration)
        {
            // The range check stops the short cast from wrapping a large id onto a resource value.
            // Enum.IsDefined throws unless short is the underlying type of GameResourceTypes. A
            // resource keeps no duration.
            if (itemId >= short.MinValue && itemId <= short.MaxValue && Enum.IsDefined(typeof(GameResourceTypes), (short)itemId))
            {
                GameResourceItem resource = new GameResourceItem();
                resource.type = (GameResourceTypes)itemId;
                resource.amount = count;
                return resource;
            }
            GameNormalItem item = new GameNormalItem();
            item.itemId = itemId;
            item.quantity = count;
            item.duration = duration;
            return item;
        }
    }
}
