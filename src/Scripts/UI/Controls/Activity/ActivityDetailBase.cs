/*
 * Base for activity detail panels: exposes the inspector-set activity type, shows or hides by
 * activating the object, and leaves filling and scrolling to subclasses.
 */
using UnityEngine;

public class ActivityDetailBase : MonoBehaviour 
{
    [SerializeField]
    private StaticData.ACTIVITY_TYPE m_ActivityType;

    public StaticData.ACTIVITY_TYPE ActivityType { get { return m_ActivityType; } }

    public virtual void ShowView(int activtiyId)
    {}

    public virtual void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public virtual void BackToTop()
    {}
}
