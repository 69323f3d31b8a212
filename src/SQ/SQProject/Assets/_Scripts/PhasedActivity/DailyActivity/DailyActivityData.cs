/*
 * Copies the daily activity state notification into properties. Init stores the activity id, the
 * hour of the begin time and the notification's lists by reference, and Clear empties two of those
 * lists.
 */
using System.Collections.Generic;

public class DailyActivityData
{
    public DailyActivityData()
    {
    }

    public int ActivityId { get; set; }

    public int ResetTimeHour { get; set; }

    public List<Protocols.DailyActivityChest> Chests { get; set; }

    public List<StaticData.DailyActivityConf> TargetConfs { get; set; }

    public int CurActivityPoints { get; set; }

    public List<int> CompletedTargetTimes { get; set; }

    public List<int> CompletedTargetMaxTimes { get; set; }

    public void Init(Protocols.PlayerActivityDailyActivityStateNtf ntf)
    {
        ActivityId = ntf.activityId;
        // Only the hour component is kept; the minutes and the date are dropped.
        ResetTimeHour = ntf.beginTime.Hour;
        Chests = ntf.chests;
        TargetConfs = ntf.targetConfs;
        CurActivityPoints = ntf.curActivityPoints;
        CompletedTargetTimes = ntf.completedTargetTimes;
        CompletedTargetMaxTimes = ntf.completedTargetMaxTimes;
    }

    public void Clear()
    {
        // These are the notification's own list objects, so clearing them empties them for every
        // other holder too; the completion count lists are left as they are.
        if (Chests != null)
        {
            Chests.Clear();
        }
        if (TargetConfs != null)
        {
            TargetConfs.Clear();
        }
    }
}
