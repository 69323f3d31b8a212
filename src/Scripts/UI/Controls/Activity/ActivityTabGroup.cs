/*
 * Lays out the vertical list of activity tabs for one group. ShowView reuses existing tabs by
 * index, creates more from the prefab when the list grows, and hides the surplus when it shrinks,
 * then selects one activity. OnSelectActivity passes the selection to ActivityContent and marks
 * the matching visible tab. ActivityContent steps these enumerators rather than starting them on
 * this object, so they keep running while this object is inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivityTabGroup : MonoBehaviour 
{
    [SerializeField] 
    private GameObject      m_ActivityTabPreb;
    [SerializeField]
    private int             m_ActivityTabHeight = 60;
    [SerializeField]
    private int             m_ActivityTabInterval = 10;

    [SerializeField]
    private ActivityContent m_ActivityContent;
    
    /// <summary>
    /// Pool of tabs in list order. It only grows; tabs beyond the current activity count are
    /// hidden, not destroyed.
    /// </summary>
    private readonly                List<ActivityTab> m_ActivityList = new List<ActivityTab>();
    private int             m_SelectedActivityId;

    public IEnumerator ShowView(int selectedActivity, List<Protocols.PlayerActivityStatus> activityInfoList)
    {
        // The group stays hidden while its tabs are rebuilt. This works because the caller steps
        // the enumerator, not a coroutine on this object.
        SetViewVisible(false);

        if (activityInfoList != null &&
            activityInfoList.Count != 0)
        {
            int activityCount = activityInfoList.Count;
            // Tab count before any new tabs are created, used to hide leftover tabs when the new
            // list is shorter.
            int currentCount = m_ActivityList.Count;
            
            IEnumerator itor = CreateOrReuseActivityTab(activityInfoList);
            while (itor.MoveNext())
                yield return null;

            HideUselessActivityTab(currentCount, activityCount);
            // Runs after surplus tabs are hidden, because OnSelectActivity only matches visible
            // tabs.
            SetTabToCenter(OnSelectActivity(selectedActivity));
        }
        else
        {
            HideAllActivityTab();
            yield return null;
        }
        
        // Showing the group also resets its y position to 0.
        SetViewVisible(true);
    }

    public IEnumerator ShowView(List<Protocols.PlayerActivityStatus> activityInfoList)
    {
        if (activityInfoList != null &&
            activityInfoList.Count != 0)
        {
            // Selects the first activity in the list.
            IEnumerator itor = ShowView(activityInfoList[0].activityId, activityInfoList);
            while (itor.MoveNext())
                yield return null;
        }
        else
        {
            HideAllActivityTab();
            yield return null;
        }
    }

    /// <summary>
    /// ActivityContent is notified even if no visible tab holds the id; the returned index is then
    /// 0.
    /// </summary>
    public int OnSelectActivity(int activityId)
    {
        int index = 0;
        StaticData.ACTIVITY_TYPE activityType = ActivityLogic.Instance.GetActivityData().GetActivityTypeById(activityId);
        m_ActivityContent.OnSelectActivity(activityId, activityType);

        if (m_ActivityList != null &&
            m_ActivityList.Count != 0)
        {
            for (int i = 0; i < m_ActivityList.Count; ++i)
            {
                ActivityTab tab = m_ActivityList[i];
                if (tab.IsViewVisible() &&
                    tab.GetActivityInfo().activityId == activityId)
                {
                    tab.IsSelected = true;
                    m_SelectedActivityId = activityId;
                    index = i;
                }
                else
                {
                    tab.IsSelected = false;
                }
            }
        }
        return index;
    }

    public void RefreshAvailableRewardStatus()
    {
        for (int i = 0; i < m_ActivityList.Count; ++i)
        {
            ActivityTab tab = m_ActivityList[i];
            // Hidden tabs may hold data from an earlier list, so only visible ones are refreshed.
            if (tab.IsViewVisible())
            {
                tab.RefreshAvailableRewardStatus();
            }
        }
    }

    private IEnumerator CreateOrReuseActivityTab(List<Protocols.PlayerActivityStatus> activityInfoList)
    {
        RectTransform rectTran = GetComponent<RectTransform>();
        // The height fits every tab plus a gap above each and one below the last. With the
        // defaults 60 and 10 and five activities: 70 * 5 + 10 = 360.
        rectTran.sizeDelta = new Vector2(rectTran.sizeDelta.x, (m_ActivityTabHeight + m_ActivityTabInterval) * activityInfoList.Count + m_ActivityTabInterval);
        int currentCount = m_ActivityList.Count;
        for (int i = 0; i < activityInfoList.Count; ++i)
        {
            ActivityTab item;
            if (i < currentCount)
            {
                item = m_ActivityList[i];
            }
            else
            {
                GameObject itemObj = GameObject.Instantiate(m_ActivityTabPreb) as GameObject;
                itemObj.transform.SetParent(transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                item = itemObj.GetComponent<ActivityTab>();
                m_ActivityList.Add(item);
            }

            if (item != null)
            {
                IEnumerator itor = item.InitTab(activityInfoList[i], this);
                // The tab is activated before InitTab's body runs, because an iterator method does
                // nothing until its first MoveNext.
                item.SetViewVisible(true);
                while (itor.MoveNext())
                    yield return null;
            }
        }
    }

    private void HideUselessActivityTab(int tabCount, int activityCount)
    {
        // Example: 6 tabs from the last list and 4 activities now hides indices 4 and 5; a longer
        // list hides nothing.
        if (activityCount < tabCount)
        {
            for (int i = activityCount; i < tabCount; i++)
            {
                ActivityTab tab = m_ActivityList[i];
                tab.SetViewVisible(false);
            }
        }
    }

    private void HideAllActivityTab()
    {
        for (int i = 0; i < m_ActivityList.Count; ++i)
        {
            m_ActivityList[i].SetViewVisible(false);
        }
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
        if (flag)
        {
            Vector3 position = gameObject.GetComponent<RectTransform>().anchoredPosition3D;
            position.y = 0;
            gameObject.GetComponent<RectTransform>().anchoredPosition3D = position;
        }
    }
   
    private void SetTabToCenter(int index)
    {
        // center is the midpoint of a span of six tabs and seven gaps, and itemIdx is the middle
        // of the tab at index, measured from the top. With the defaults, center = 180 + 35 = 215.
        // Index 5 gives 330 + 60 = 390, so y = 175; index 0 gives 30 + 10 = 40, so y = -175.
        float center = m_ActivityTabHeight * 3 + m_ActivityTabInterval * 3.5f;
        float itemIdx = m_ActivityTabHeight * (index + 0.5f) + m_ActivityTabInterval * (index + 1);
        float value = itemIdx - center;
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchoredPosition3D = new Vector3(rt.anchoredPosition3D.x, value, 0);
    }
}
