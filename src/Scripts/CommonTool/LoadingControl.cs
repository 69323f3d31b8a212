/*
 * Shows one shared loading panel for any number of overlapping requests. Awake stores the instance
 * in a static field and keeps the panel across scene loads, and the static calls do nothing until
 * it has run. Each show raises a count and each hide lowers it, so the panel hides only when the
 * count reaches zero; HideViolently resets the count and hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ShowArea;

    private static LoadingControl s_LoadingControl = null;
    /// <summary>
    /// Number of show requests still open; it never drops below zero because HideOne decrements
    /// only while it is positive.
    /// </summary>
    private int m_nInUsing = 0;

    #region Life

    void Awake()
    {
        s_LoadingControl = this;
        DontDestroyOnLoad(m_ShowArea);
        m_ShowArea.SetActive(false);
    }

    void OnDestroy()
    {
        s_LoadingControl = null;
    }

    #endregion

    #region Interface

    public static void ShowLoading(bool bShow = true)
    {
        if (s_LoadingControl != null)
        {
            if (bShow)
            {
                s_LoadingControl.ShowOne();
            }
            else
            {
                s_LoadingControl.HideOne();
            }
        }
    }

    public static void HideViolently()
    {
        if (s_LoadingControl != null)
        {
            s_LoadingControl.HideAll();
        }
    }

    #endregion

    #region Implements

    private void ShowOne()
    {
        if (m_nInUsing > 0)
        {
            m_nInUsing++;
        }
        else
        {
            m_ShowArea.SetActive(true);
            m_nInUsing = 1;
        }
    }
    private void HideOne()
    {
        if (m_nInUsing > 0)
        {
            m_nInUsing--;
        }
        if (m_nInUsing <= 0)
        {
            m_ShowArea.SetActive(false);
        }
    }
    private void HideAll()
    {
        m_nInUsing = 0;
        m_ShowArea.SetActive(false);
    }

    #endregion
}
