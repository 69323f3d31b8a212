/*
 * Holds a window's id and show state, and turns Show and Hide into calls of the hooks that
 * subclasses override. Show activates the GameObject first, so Unity's Awake (first time only) and
 * OnEnable reach OnDoAwake and OnDoEnable before PrepareToShow runs. Hide deactivates it, so
 * OnDoDisable runs before AlreadyHide.
 */
using UnityEngine;

/// Base of the windows that UIManager shows by EWndID: UIManager calls PrepareToShow before a window shows,
/// ReadyToShow once it is shown and AlreadyHide after it is hidden; the Unity messages hand on to OnDo...
public class UIWindow : UINetBehaviour
{
    public enum EUIState
    {
        None,
        Loading,
        Waiting,
        Ready,
    }

    private EWndID m_WndID = EWndID.None;
    private EUIState m_UIState = EUIState.None;
    private Canvas m_UICanvas;

    public EWndID WndID
    {
        get { return m_WndID; }
        set { m_WndID = value; }
    }

    public EUIState UIState
    {
        get { return m_UIState; }
    }

    /// <summary>
    /// Looked up on first use and cached; if the GameObject has no Canvas, one is added, so
    /// subclasses get a Canvas even when the prefab has none.
    /// </summary>
    protected Canvas UICanvas
    {
        get
        {
            if (m_UICanvas == null)
            {
                m_UICanvas = GetComponent<Canvas>();
                if (m_UICanvas == null)
                {
                    m_UICanvas = gameObject.AddComponent<Canvas>();
                }
            }
            return m_UICanvas;
        }
    }

    /// <summary>
    /// Lets subclasses mark Loading or Waiting; Show and Hide overwrite the state with Ready and
    /// None.
    /// </summary>
    protected void ChangeUIState(EUIState state)
    {
        m_UIState = state;
    }

    internal void Show(object uiData)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        PrepareToShow(uiData);
        // Set between the two hooks, so a state set in PrepareToShow is replaced and ReadyToShow
        // already sees Ready.
        m_UIState = EUIState.Ready;
        ReadyToShow(uiData);
    }

    internal void Hide()
    {
        m_UIState = EUIState.None;
        gameObject.SetActive(false);
        AlreadyHide();
    }

    private void Awake()
    {
        OnDoAwake();
    }

    private void OnEnable()
    {
        OnDoEnable();
    }

    private void OnDisable()
    {
        OnDoDisable();
    }

    private void OnDestroy()
    {
        OnDoDestroy();
    }

    protected virtual void OnDoAwake()
    {
    }

    protected virtual void OnDoEnable()
    {
    }

    protected virtual void OnDoDisable()
    {
    }

    protected virtual void OnDoDestroy()
    {
    }

    protected virtual void PrepareToShow(object uiData)
    {
    }

    protected virtual void ReadyToShow(object uiData)
    {
    }

    protected virtual void AlreadyHide()
    {
    }
}
