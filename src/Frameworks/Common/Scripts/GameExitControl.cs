/*
 * Drives a single persistent prompt that shows either one button or a yes/no pair. It is opened
 * through static methods that act on the instance registered in Awake and do nothing when no
 * instance exists. Each open first drops the callbacks left by any earlier prompt, so a new prompt
 * replaces the old one. Every click handler runs its callback, clears all three callbacks and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameExitControl : MonoBehaviour
{
    public delegate void GameExitCB();

    [SerializeField] private GameObject m_YesBtns;
    [SerializeField] private GameObject m_YesNoBtns;
    [SerializeField] private Text m_TipsLabel;
    [SerializeField] private GameObject m_HideObject;

    public GameExitCB m_YesCB = null;
    public GameExitCB m_NoCB = null;
    public GameExitCB m_CancelCB = null;

    static GameExitControl m_Instance;

    static GameExitControl()
    { }

    /// <summary>
    /// 显示是否确认选择框
    /// </summary>
    /// <param name="strTip">显示提示内容</param>
    public static void ShowYesNoBox(string strTip, GameExitCB yesCallback, GameExitCB noCallback)
    {
        if (m_Instance != null)
        {
            m_Instance.HandleTipsCB();

            m_Instance.m_HideObject.SetActive(true);
            m_Instance.m_YesNoBtns.SetActive(true);
            m_Instance.m_YesBtns.SetActive(false);

            m_Instance.m_TipsLabel.text = strTip;
            m_Instance.m_YesCB = yesCallback;
            m_Instance.m_NoCB = noCallback;
        }
    }

    public static void ShowYesBox(string strTip, GameExitCB yesCallback)
    {
        if (m_Instance != null)
        {
            m_Instance.HandleTipsCB();

            m_Instance.m_HideObject.SetActive(true);
            m_Instance.m_YesBtns.SetActive(true);
            m_Instance.m_YesNoBtns.SetActive(false);

            m_Instance.m_TipsLabel.text = strTip;
            m_Instance.m_YesCB = yesCallback;
            // In the one-button box the cancel path runs the same callback as the confirm button.
            m_Instance.m_CancelCB = yesCallback;
        }
    }

    void Awake()
    {
        m_Instance = this;

        // The panel object is kept across scene loads and starts hidden until a Show method
        // activates it.
        DontDestroyOnLoad(m_HideObject);
        m_HideObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Clearing the static reference makes later Show calls do nothing instead of touching a
        // destroyed object.
        m_Instance = null;
    }

    void OnCancelClickEvent()
    {
        if (m_CancelCB != null)
        {
            m_CancelCB();
        }

        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    public void OnYesClickEvent()
    {
        if (m_YesCB != null)
        {
            m_YesCB();
        }

        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    /// <summary>
    /// Identical to OnYesClickEvent: both run m_YesCB, then clear the callbacks and hide the panel.
    /// </summary>
    public void OnSureClickEvent()
    {
        if (m_YesCB != null)
        {
            m_YesCB();
        }

        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    public void OnNoClickEvent()
    {
        if (m_NoCB != null)
        {
            m_NoCB();
        }

        HandleTipsCB();
        m_HideObject.SetActive(false);
    }

    void HandleTipsCB()
    {
        m_YesCB = null;
        m_NoCB = null;
        m_CancelCB = null;
    }
}
