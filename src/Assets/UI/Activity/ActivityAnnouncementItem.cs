using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Protocols;

public class ActivityAnnouncementItem : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;//背景图片

    [SerializeField]
    private Sprite[] m_Sprites;//背景图片资源

    [SerializeField]
    private GameObject m_Tishi;

    private PlayerActivityStatus m_ActivityInfo;

    private ActivityAnnouncement m_Announcement;

    /// <summary>
    /// Picks the background whose sprite name equals the activity's BigIcon and hides the image if
    /// none matches. m_Tishi is shown when the activity has rewards available to claim. The single
    /// yield lets the caller step this over one frame.
    /// </summary>
    public IEnumerator InitItem(PlayerActivityStatus activityInfo, ActivityAnnouncement announcement)
    {
        m_ActivityInfo = activityInfo;
        m_Announcement = announcement;

        Sprite sprite = GetSpriteByName(activityInfo.BigIcon);
        if (sprite != null)
        {
            m_Image.sprite = sprite;
            m_Image.gameObject.SetActive(true);
        }
        else
        {
            m_Image.gameObject.SetActive(false);
        }

        m_Tishi.gameObject.SetActive(ActivityLogic.Instance.GetActivityData().HasAvailableRewardsOfActivity(m_ActivityInfo.activityId));

        yield return null;
    }

    public void OnClick()
    {
        // Calls the owner's action without a null check, so InitItem must have run and the action
        // must be assigned.
        m_Announcement.OnAnnouncementClickAction(m_ActivityInfo.activityId);
    }


    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Linear search returning the first sprite with the exact name, or null if there is none or
    /// the array is unset.
    /// </summary>
    private Sprite GetSpriteByName(string spriteName)
    {
        if (m_Sprites != null)
        {
            for (int i = 0; i < m_Sprites.Length; i++)
            {
                if (spriteName == m_Sprites[i].name)
                {
                    return m_Sprites[i];
                }
            }
        }
        return null;
    }
}
