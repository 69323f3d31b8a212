/*
 * Runs the world map. Clicking a building moves the scene camera 20 percent of the way toward that
 * building while a white overlay fades out. When the move finishes, the chosen window opens. Start
 * caches the camera and stand-point set 0, where slot 0 is the home position and slots 1 to 6 are
 * buildings, so every camera method relies on Start having run. m_IsClicked locks further building
 * clicks until ResetCamera or ResetCameraInstant clears it. m_ShowWndId and m_data carry the
 * pending window across the tween to OnFinish.
 */
using System;
using UnityEngine;
using Protocols;
using UnityEngine.UI;

/// <summary>
/// 世界场景
/// </summary>
public class WorldScene : MonoBehaviour
{
    [SerializeField]
    private Image m_BlockingImage;
    [SerializeField]
    private GameObject[] m_HalfBuildings;

    private bool m_IsClicked = false;
    private EWndID m_ShowWndId;
    private System.Object m_data;
    private Camera m_SceneCam;
    private Transform[] m_BuildingTrans;

    public bool IsClicked
    {
        get { return m_IsClicked; }
        set { m_IsClicked = value; }
    }
    // Use this for initialization
    void Start()
    {
        m_SceneCam = MSceneBehaviour.Current.CurSceneCamera;
        m_BuildingTrans = MSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition;
    }

    void FocusCamera(int buildingIndex)
    {
        UIManager.HideUI(EWndID.UI_World);
        Vector3 LocalTrans = m_BuildingTrans[0].position;
        Vector3 doorTrans = m_BuildingTrans[buildingIndex].position;

        //镜头聚焦到0.2位置
        Vector3 finalTrans = LocalTrans + (doorTrans - LocalTrans) * 0.2f;
        TweenPosition.Tween(m_SceneCam.gameObject, finalTrans, false, EaseType.Linear, LoopType.None, 1.0f, OnFinish);
        m_BlockingImage.gameObject.SetActive(true);
        // The overlay is set fully opaque and then faded to alpha 0 over the same second the
        // camera moves, so the view brightens in step with the move.
        m_BlockingImage.color = new Color(1f, 1f, 1f, 1.0f);
        TweenAlpha.Tween(m_BlockingImage.gameObject, 0.0f, EaseType.Linear, LoopType.None, 1.0f, null);
    }

    void OnFinish()
    {
        m_BlockingImage.gameObject.SetActive(false);
        // Opens the pending window with its stored data, passing UI_World as an extra argument to
        // the window manager.
        UIManager.ShowUISync(m_ShowWndId, m_data, EWndID.UI_World);
    }
    public void ReFreshBuildingStaus()
    {
        bool bShow = ServerSetting.SwitchSetting.WorldMapSetting; 
        for (int i = 0; i < m_HalfBuildings.Length; i++)
        {
            m_HalfBuildings[i].SetActive(bShow);
        }
    }
    /// <summary>
    /// If a building was entered, clears the pending data and lock and tweens the camera home with
    /// the fade. The requested window opens afterwards only when showWorldUi is true. If no
    /// building was clicked, the window opens immediately.
    /// </summary>
    public void ResetCamera(EWndID id = EWndID.UI_World,bool showWorldUi = true)
    {
        m_ShowWndId = id;
        if (m_IsClicked)
        {
            UIManager.HideUI(EWndID.UI_World);
            m_BlockingImage.gameObject.SetActive(false);
            m_data = null;
            m_IsClicked = false;
            if (showWorldUi)
            {
                TweenPosition.Tween(m_SceneCam.gameObject, m_BuildingTrans[0].position, true, EaseType.Linear, LoopType.None, 1.0f, OnResetCameraFinish);
            }
            else
            {
                TweenPosition.Tween(m_SceneCam.gameObject, m_BuildingTrans[0].position, true, EaseType.Linear, LoopType.None, 1.0f, null);
            }
            m_BlockingImage.gameObject.SetActive(true);
            m_BlockingImage.color = new Color(1f, 1f, 1f, 1.0f);
            TweenAlpha.Tween(m_BlockingImage.gameObject, 0.0f, EaseType.Linear, LoopType.None, 1.0f, null);
        }
        else
        {
            UIManager.ShowUISync(m_ShowWndId,null);
        }
    }

    /// <summary>
    /// Returns home without any tween or fade and clears the lock, but opens no window.
    /// </summary>
    public void ResetCameraInstant()
    {
        UIManager.HideUI(EWndID.UI_World);
        m_BlockingImage.gameObject.SetActive(false);
        m_data = null;
        m_IsClicked = false;
        m_SceneCam.transform.position = m_BuildingTrans[0].position;
    }

    void OnResetCameraFinish()
    {
        UIManager.ShowUISync(m_ShowWndId,null);
    }

    /// <summary>
    /// These building handlers take no parameters, matching WorldItem's parameterless SendMessage
    /// call. Each one sets the lock and the pending window, then focuses the camera on its building
    /// index.
    /// </summary>
    void OnEnterGameHall()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            m_data = null;
            m_ShowWndId = EWndID.UI_DanceLobby;
            FocusCamera(1);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
            SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.DanceLobby, false);
            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;
        }
    }

    void OnEnterDanceGroupLobby()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            // A data value of 1 is passed to the guild lobby window so that it requests dance
            // group data automatically.
            m_data = 1;//自动请求舞团数据
            m_ShowWndId = EWndID.UI_GuildLobby;
            FocusCamera(2);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
        }
    }

    void OnEnterWeddingHall()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            m_data = null;
            m_ShowWndId = EWndID.UI_WeddingHall;
            FocusCamera(3);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
            SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.WeddingLobby, false);
            GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGHALL;
        }
    }

    void OnShowRank()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            m_data = null;
            m_ShowWndId = EWndID.UI_Rank;
            FocusCamera(5);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
        }
    }

    void OnEnterMall()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            m_data = null;
            m_ShowWndId = EWndID.UI_MomoMall;
            FocusCamera(4);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
        }
    }

    void OnShowActivityCenter()
    {
        if (!m_IsClicked)
        {
            m_IsClicked = true;
            m_data = null;
            m_ShowWndId = EWndID.UI_ActivityCenter;
            FocusCamera(6);
            GamePlayer.MainPlayer.DestroyUIFaceCamera();
        }
    }

    /// <summary>
    /// These three buildings do not move the camera or set the lock. They only broadcast an event,
    /// and only when the world map switch is on, which also controls whether the half-built
    /// buildings are shown.
    /// </summary>
    void OnShowPhotoStudio()
    {
        if (ServerSetting.SwitchSetting.WorldMapSetting)
        {
            EventManager.BroadcastU2UEvent("U2U_World_OnShowPhotoStudio", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    void OnShowExhibitionHall()
    {
        if (ServerSetting.SwitchSetting.WorldMapSetting)
        {
            EventManager.BroadcastU2UEvent("U2U_World_OnShowExhibitionHall", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    void OnShowPlayField()
    {
        if (ServerSetting.SwitchSetting.WorldMapSetting)
        {
            EventManager.BroadcastU2UEvent("U2U_World_OnShowPlayField", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
