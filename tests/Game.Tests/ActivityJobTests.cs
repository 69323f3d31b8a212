using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Protocols;
using Protocols.Error;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

[Collection("Game")]
public class ActivityJobTests
{
    private static readonly KeyValuePair<Type, ACTIVITY_TYPE>[] s_Details =
    {
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(ActivityDetail7DaysTarget), ACTIVITY_TYPE.SevenDayTarget),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(TRechargeContent), ACTIVITY_TYPE.TotalRecharge),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(ActivityDayRecharge), ACTIVITY_TYPE.DayRecharge),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(TConsumptionContent), ACTIVITY_TYPE.TotalConsumption),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(TOnlineContent), ACTIVITY_TYPE.TotalOnlineReward),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(ExchangeActivity), ACTIVITY_TYPE.ItemExchange),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(ActivityDiscountBuyControl), ACTIVITY_TYPE.DiscountBuy),
        new KeyValuePair<Type, ACTIVITY_TYPE>(typeof(DoubleRewardContent), ACTIVITY_TYPE.DoubleReward),
    };

    /// Enters the world, keeps the role's activity state, and opens the activity center from the menu bar with
    /// its detail panels as the prefab holds them (one a type).
    private static GameServer.ActivityRoleData EnterWithCenter(out GameServer.RoleData role, Action<GameServer.ActivityRoleData> before = null)
    {
        string name = EnterWorld();
        role = Server.Data.FindRoleByName(name);
        GameServer.ActivityRoleData data = GameServer.ActivityRoleData.Of(role);
        if (before != null)
        {
            before(data);
            ActivityLogic.Instance.SendPlayerActivityGetListReq();
            Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().TotalRechargeData.CurTotalRecharge == data.TotalRecharge));
        }
        Assert.True(RunUntil(() => ActivityLogic.Instance.GetActivityData().GetAllActivityStatus().Count > 0));
        CommonUI.Instance.MenuBar.OnActivityBtnClick();
        Assert.True(RunUntil(() => Window<ActivityCenterControl>() != null));
        ActivityContent content = Field<ActivityContent>(Window<ActivityCenterControl>(), "m_ActivityContent");
        if (Field<ActivityDetailBase[]>(content, "m_ActivityDetailList")[0].GetType() == typeof(ActivityDetailBase))
        {
            ActivityDetailBase[] details = new ActivityDetailBase[s_Details.Length];
            for (int i = 0; i < details.Length; i++)
            {
                GameObject go = UnityHost.NewPlaceholder(s_Details[i].Value.ToString());
                go.transform.SetParent(content.transform, false);
                go.SetActive(false);
                details[i] = (ActivityDetailBase)go.GetComponent(s_Details[i].Key);
                typeof(ActivityDetailBase).GetField("m_ActivityType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(details[i], s_Details[i].Value);
            }
            typeof(ActivityContent).GetField("m_ActivityDetailList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(content, details);
        }
        RunFrames(5);
        return data;
    }

    private static List<ActivityTab> Tabs()
    {
        return UnityHost.ActiveComponents<ActivityTab>();
    }

    private static ActivityTab Tab(string name)
    {
        return Tabs().Find(t => Field<Text>(t, "m_NameText").text == name);
    }

    [Fact]
    public void CenterListsTheServersActivitiesInTabsWithRedDots()
    {
        GameServer.RoleData role;
        EnterWithCenter(out role, d => d.TotalRecharge = 150);
        List<string> names = Tabs().Select(t => Field<Text>(t, "m_NameText").text).ToList();
        Assert.Contains("Seven-Day Target", names);
        Assert.Contains("Total Recharge", names);
        Assert.DoesNotContain("Total Online", names);
        Assert.True(Field<GameObject>(Tab("Total Recharge"), "m_RedPoint").activeSelf);
        Assert.False(Field<GameObject>(Tab("Total Consumption"), "m_RedPoint").activeSelf);
    }
}
