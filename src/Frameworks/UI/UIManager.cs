/*
 * Keeps one window per EWndID. GetOrCreateWnd builds a window from the prefab named by the id and
 * the class named in s_WndClassNames. ShowWnd then lists it in m_ShowUIIDs and brings it to the
 * front, and HideWnd takes it off the list and hides it. The static entry points all act on the
 * one instance set in Awake. ShowUISync and ShowUIAsync hide the listed windows only after the new
 * one is up. DestroyAllUI hides every shown window, newest first, then destroys and forgets them
 * all, so the next show builds them anew.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// Shows and hides the windows by EWndID. A window is its prefab, named after the EWndID in the UI asset bundle
/// (Res/UI/ui.unity), under the UI canvas, holding the window class of that id; it is made on its first show and
/// kept, hidden, until DestroyAllUI.
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this and OnDestroy clears it only if it still points here. ShowUISync and
    /// ShowUIAsync use it with no null check, so a UIManager must be awake first.
    /// </summary>
    private static UIManager s_UIManager = null;

    /// <summary>
    /// GetOrCreateWnd passes these names to Type.GetType. An id missing here, or a name that
    /// resolves to no MonoBehaviour type, logs an error and shows nothing.
    /// </summary>
    private static readonly Dictionary<EWndID, string> s_WndClassNames = new Dictionary<EWndID, string>
    {
        { EWndID.UI_Login, "LoginControl" },
        { EWndID.UI_CreateRole, "CreateRoleControl" },
        { EWndID.UI_AuditionMode, "AuditionMatchControl" },
        { EWndID.UI_BubbleMode, "OsuMatchControl" },
        { EWndID.UI_World, "WorldUIControl" },
        { EWndID.UI_DanceLobby, "DanceLobbyControl" },
        { EWndID.UI_WaitRoom, "WaitRoomControl" },
        { EWndID.UI_Summarize, "SummarizeWnd" },
        { EWndID.UI_KTVMode, "LyricMatchControl" },
        { EWndID.UI_ItemBag, "ItemBagControl" },
        { EWndID.UI_GuildLobby, "GuildLobbyView" },
        { EWndID.UI_MyGuild, "MyGuildControl" },
        { EWndID.UI_GuildBattle, "GuildBattleControl" },
        { EWndID.UI_Quest, "QuestUIControl" },
        { EWndID.UI_WeddingHall, "WeddingHallControl" },
        { EWndID.UI_WeddingRoom, "WeddingRoomControl" },
        { EWndID.UI_FireWorks, "FireWorksControl" },
        { EWndID.UI_WeddingStart, "WeddingStartControl" },
        { EWndID.UI_Friend, "FriendControl" },
        { EWndID.UI_Mail, "MailControl" },
        { EWndID.UI_SelectServer, "SelectServerControl" },
        { EWndID.UI_SignIn, "SignInControl" },
        { EWndID.UI_Rank, "RankUIControl" },
        { EWndID.UI_MomoMall, "MoMoMallControl" },
        { EWndID.UI_ShoppingCart, "ShoppingCartControl" },
        { EWndID.UI_GameSetting, "SetControl" },
        { EWndID.UI_Chest, "ChestControl" },
        { EWndID.UI_Exchange, "ExchangeControl" },
        { EWndID.UI_NoviceTeach, "NoviceTeachControl" },
        { EWndID.UI_ActivityCenter, "ActivityCenterControl" },
        { EWndID.UI_Recharge, "RechargeControl" },
        { EWndID.UI_Roulette, "RouletteControl" },
        { EWndID.UI_ShowBigPhoto, "ShowPhotoControl" },
        { EWndID.UI_ActivityFirstRecharge, "AcitvityFirstPayControl" },
        { EWndID.UI_StarDance, "StarDanceControl" },
        { EWndID.UI_DailyActivity, "DailyActivityControl" },
        { EWndID.UI_SecretZone, "SecretZoneControl" },
        { EWndID.UI_Puzzle, "PuzzleControl" },
        { EWndID.UI_CoupleDate, "CoupleDateControl" },
        { EWndID.UI_MMVIP, "MMVIPControl" },
    };

    /// <summary>
    /// Built windows are kept here while hidden. An entry whose object was destroyed compares equal
    /// to null, so GetOrCreateWnd builds it again.
    /// </summary>
    private readonly Dictionary<EWndID, MonoBehaviour> m_AllWnds = new Dictionary<EWndID, MonoBehaviour>();
    /// <summary>
    /// Shown ids in the order they were shown. An id appears at most once, because ShowWnd hides an
    /// id that is already shown before adding it again.
    /// </summary>
    private readonly List<EWndID> m_ShowUIIDs = new List<EWndID>();
    private Camera m_UICamera;
    private AssetBundle m_UIAssetBundle;

    public static UIManager uimanager
    {
        get { return s_UIManager; }
    }

    public Camera UICamera
    {
        get { return m_UICamera; }
    }

    public List<EWndID> ShowUIIDs
    {
        // Returns the live list, not a copy, so editing it changes what IsUIShowing and HideWnd
        // see.
        get { return m_ShowUIIDs; }
    }

    void Awake()
    {
        s_UIManager = this;
        // A Canvas is added only when the object has none, so one set up in the scene is kept.
        if (GetComponent<Canvas>() == null)
        {
            gameObject.AddComponent<Canvas>();
        }
        // The camera is a child of this object, and DestroyAllUI spares it when clearing the
        // children.
        GameObject cameraGO = new GameObject("UICamera");
        cameraGO.transform.SetParent(transform, false);
        m_UICamera = cameraGO.AddComponent<Camera>();

        // Looks under AppDir first and falls back to BakDir when that file does not exist. The
        // fallback path is not checked.
        string bundlePath = GlobalDefine.AppDir + GlobalDefine.s_UIWndMidDir + "/ui.unity";
        if (!File.Exists(bundlePath))
        {
            bundlePath = GlobalDefine.BakDir + GlobalDefine.s_UIWndMidDir + "/ui.unity";
        }
        WWW bundleWWW = new WWW("file://" + bundlePath);
        // Holds Awake until the load finishes, so the bundle can be used by the first
        // InstantiateUI call.
        while (!bundleWWW.isDone)
        {
        }
        m_UIAssetBundle = bundleWWW.assetBundle;
    }

    void OnDestroy()
    {
        if (m_UIAssetBundle != null)
        {
            // Unload(true) also unloads the assets already loaded from the bundle.
            m_UIAssetBundle.Unload(true);
        }
        if (s_UIManager == this)
        {
            s_UIManager = null;
        }
    }

    /// A view that a logic module fills: an open one, else one under the windows (hidden ones too).
    public static T FindView<T>() where T : Component
    {
        // FindObjectOfType finds only active objects, so a hidden view is searched for among the
        // manager's children, inactive ones included.
        T view = FindObjectOfType<T>();
        if (view == null && uimanager != null)
        {
            view = uimanager.GetComponentInChildren<T>(true);
        }
        return view;
    }

    public static Camera GetUICamera()
    {
        return s_UIManager != null ? s_UIManager.m_UICamera : null;
    }

    public static void ShowUISync(EWndID wndId, object uiData = null, params EWndID[] hideWndIds)
    {
        // The new window is shown before the others are hidden. HideWnds skips wndId, so listing
        // it among hideWndIds does not hide it.
        s_UIManager.ShowWnd(wndId, uiData);
        s_UIManager.HideWnds(wndId, hideWndIds);
    }

    public static IEnumerator ShowUIAsync(EWndID wndId, object uiData = null, params EWndID[] hideWndIds)
    {
        UIWindow wnd = s_UIManager.ShowWnd(wndId, uiData) as UIWindow;
        // A window that failed to build or is not a UIWindow gives null, and the hide runs at
        // once. Otherwise it waits one frame at a time until the state is Ready or None.
        while (wnd != null && wnd.UIState != UIWindow.EUIState.Ready && wnd.UIState != UIWindow.EUIState.None)
        {
            yield return null;
        }
        s_UIManager.HideWnds(wndId, hideWndIds);
    }

    public static void HideUI(EWndID wndId)
    {
        if (s_UIManager != null)
        {
            s_UIManager.HideWnd(wndId);
        }
    }

    public static void DestroyAllUI()
    {
        if (s_UIManager == null)
        {
            return;
        }
        // Walks a copy from the end because HideWnd removes from the list, so the newest window is
        // hidden first.
        EWndID[] showIds = s_UIManager.m_ShowUIIDs.ToArray();
        for (int i = showIds.Length - 1; i >= 0; i--)
        {
            s_UIManager.HideWnd(showIds[i]);
        }
        // the windows and what they put beside themselves under the UI root (the create-group window)
        for (int i = s_UIManager.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = s_UIManager.transform.GetChild(i);
            // The camera made in Awake is kept, so UICamera stays valid after the clear.
            if (child != s_UIManager.m_UICamera.transform)
            {
                Destroy(child.gameObject);
            }
        }
        // Once both maps are cleared, the next show of any id builds a fresh window.
        s_UIManager.m_AllWnds.Clear();
        s_UIManager.m_ShowUIIDs.Clear();
    }

    public GameObject InstantiateUI(string prefabName)
    {
        // With no bundle or no prefab of that name, an empty GameObject is made instead, and
        // GetOrCreateWnd adds the window class to it.
        GameObject prefab = m_UIAssetBundle != null ? m_UIAssetBundle.Load(prefabName) as GameObject : null;
        GameObject uiGO = prefab != null ? Instantiate(prefab) as GameObject : new GameObject();
        uiGO.name = prefabName;
        return uiGO;
    }

    public bool IsUIShowing(EWndID wndId)
    {
        return m_ShowUIIDs.Contains(wndId);
    }

    public UIWindow GetUIWnd(EWndID wndId)
    {
        MonoBehaviour wnd;
        // A destroyed window reads as none. A built window that is not a UIWindow also gives null.
        if (m_AllWnds.TryGetValue(wndId, out wnd) && wnd != null)
        {
            return wnd as UIWindow;
        }
        return null;
    }

    private MonoBehaviour ShowWnd(EWndID wndId, object uiData)
    {
        // Showing an id that is already shown hides it first, so Show runs again with the new
        // uiData and the id is not listed twice.
        if (IsUIShowing(wndId))
        {
            HideWnd(wndId);
        }
        MonoBehaviour wnd = GetOrCreateWnd(wndId);
        if (wnd == null)
        {
            return null;
        }
        m_ShowUIIDs.Add(wndId);
        // Moving the window to last among its siblings draws it over the other windows.
        wnd.transform.SetAsLastSibling();
        UIWindow uiWnd = wnd as UIWindow;
        if (uiWnd != null)
        {
            // A UIWindow shows itself through Show, while any other MonoBehaviour is only
            // activated.
            uiWnd.Show(uiData);
        }
        else
        {
            wnd.gameObject.SetActive(true);
        }
        return wnd;
    }

    private void HideWnds(EWndID shownWndId, EWndID[] hideWndIds)
    {
        // A null array, which a caller can pass explicitly, hides nothing.
        if (hideWndIds == null)
        {
            return;
        }
        foreach (EWndID hideId in hideWndIds)
        {
            if (hideId != shownWndId)
            {
                HideWnd(hideId);
            }
        }
    }

    private void HideWnd(EWndID wndId)
    {
        // Remove returns false for an id that is not shown, so hiding twice or hiding an unknown
        // id does nothing.
        if (!m_ShowUIIDs.Remove(wndId))
        {
            return;
        }
        MonoBehaviour wnd;
        // The id is already off the list at this point, even when its window is missing or
        // destroyed.
        if (!m_AllWnds.TryGetValue(wndId, out wnd) || wnd == null)
        {
            return;
        }
        UIWindow uiWnd = wnd as UIWindow;
        if (uiWnd != null)
        {
            uiWnd.Hide();
        }
        else
        {
            wnd.gameObject.SetActive(false);
        }
    }

    private MonoBehaviour GetOrCreateWnd(EWndID wndId)
    {
        MonoBehaviour wnd;
        if (m_AllWnds.TryGetValue(wndId, out wnd) && wnd != null)
        {
            return wnd;
        }
        string className;
        // For example, UI_Quest resolves to the class QuestUIControl and instantiates the prefab
        // named UI_Quest.
        Type wndType = s_WndClassNames.TryGetValue(wndId, out className) ? Type.GetType(className) : null;
        if (wndType == null || !typeof(MonoBehaviour).IsAssignableFrom(wndType))
        {
            Debug.LogError("UIManager: no window class for " + wndId);
            return null;
        }
        GameObject wndGO = InstantiateUI(wndId.ToString());
        wndGO.transform.SetParent(transform, false);
        // The class is taken from the prefab when it has it, and added otherwise, so a prefab
        // without the script still works.
        wnd = wndGO.GetComponent(wndType) as MonoBehaviour;
        if (wnd == null)
        {
            wnd = wndGO.AddComponent(wndType) as MonoBehaviour;
        }
        UIWindow uiWnd = wnd as UIWindow;
        if (uiWnd != null)
        {
            uiWnd.WndID = wndId;
        }
        // Indexing overwrites any destroyed entry left under the same id.
        m_AllWnds[wndId] = wnd;
        return wnd;
    }
}
