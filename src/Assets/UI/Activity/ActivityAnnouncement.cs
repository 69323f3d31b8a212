/*
 * Builds the activity announcement list as a coroutine, one tab per activity status. It reuses
 * existing tabs and instantiates more as needed, then hides leftover tabs and resets the scroll.
 * Each tab's InitItem iterator is stepped by hand, with a frame yielded per step, so filling
 * spreads across frames. Tab clicks come back through OnSelectActivity or
 * OnAnnouncementClickAction, which the owner window assigns.
 */
using ProtoBuf.Meta;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocols;

public class ActivityAnnouncement : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ActivityListLayout;
    [SerializeField]
    private GameObject m_AnnouncementItemPreb;
    [SerializeField]
    private GameObject m_InformationViewPreb;

    /// <summary>
    /// Tab pool in display order; it only grows, and surplus tabs are hidden.
    /// </summary>
    private readonly List<ActivityAnnouncementItem> m_ItemList = new List<ActivityAnnouncementItem>();

    private IEnumerator CreateOrReuseActivityTab(List<PlayerActivityStatus> activityInfoList)
    {
        int currCount = m_ItemList.Count;
        for (int i = 0; i < activityInfoList.Count; i++)
        {
            ActivityAnnouncementItem item = null;
            if (i < currCount)
            {
                item = m_ItemList[i];
            }
            else
            {
                var itemObj = (GameObject)GameObject.Instantiate(m_AnnouncementItemPreb);
                itemObj.transform.SetParent(m_ActivityListLayout.transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                item = itemObj.GetComponent<ActivityAnnouncementItem>();
                m_ItemList.Add(item);
            }
            if (item != null)
            {
                var itor = item.InitItem(activityInfoList[i],this);
                item.SetViewVisible(true);
                // Steps the tab's iterator manually rather than starting a nested coroutine,
                // yielding one frame per step.
                while (itor.MoveNext())
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Hides tabs from activityCount up to the old tab count. For example, with 5 tabs and 3
    /// activities, tabs 3 and 4 are hidden.
    /// </summary>
    private void HideUselessActivityTab(int tabCount, int activityCount)
    {
        if (activityCount < tabCount)
        {
            for (int i = activityCount; i < tabCount; i++)
            {
                var item = m_ItemList[i];
                item.SetViewVisible(false);
            }
        }
    }

    private void HideAllActivityTab()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].SetViewVisible(false);
        }
    }

    private void BackToTop()
    {
        var rectTrans = m_ActivityListLayout.GetComponent<RectTransform>();
        // Keeps x and resets y and z to 0, which returns the list to its top.
        rectTrans.anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x, 0, 0);
    }

    public System.Action<int> OnAnnouncementClickAction { get; set; }

    public IEnumerator ShowView(List<PlayerActivityStatus> activityInfoList)
    {
        if (activityInfoList != null && activityInfoList.Count > 0)
        {
            // The count is captured before new tabs are created, so only tabs that existed earlier
            // can be hidden.
            var currCount = m_ItemList.Count;
            var itor = CreateOrReuseActivityTab(activityInfoList);
            while (itor.MoveNext())
            {
                yield return null;
            }
            HideUselessActivityTab(currCount, activityInfoList.Count);
            BackToTop();
        }
        else
        {
            // A null or empty list hides every tab, but the panel itself is still made visible
            // below.
            HideAllActivityTab();
            yield return null;
        }
        SetViewVisible(true);
    }

    public void OnCloseBtnClick()
    {
        // Only acts while the panel is active. It resets the world camera when the current scene
        // has a WorldScene, then hides the whole activity center window.
        if (this.gameObject.activeSelf)
        {
            WorldScene worldScene = MSceneBehaviour.Current.GetComponent<WorldScene>();
            if (worldScene != null)
            {
                worldScene.ResetCamera(EWndID.UI_World, true);
            }
            UIManager.HideUI(EWndID.UI_ActivityCenter);
        }
    }

    public void OnSelectActivity(int activityId)
    {
        if (OnAnnouncementClickAction != null)
        {
            OnAnnouncementClickAction(activityId);
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
