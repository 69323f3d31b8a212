/*
 * Shows the start screen of the wedding scene. It holds a share-screenshot element created once
 * and a quit button that stays hidden until the U2U_Wedding_ShowQuitBtn event arrives. Quitting
 * starts the return to the world, marks the player as in the wedding hall and sends a lobby join
 * request.
 */
using Protocols;
using UnityEngine;

//婚礼场景 开始界面
public class WeddingStartControl : UIWindow
{
    [SerializeField]private GameObject m_BtnQuit;
    [SerializeField] private GameObject m_ScreenShotPrefab;
    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;

    protected override void PrepareToShow(object uiData)
    {
        // Created on the first show only and stretched to fill this window; the share switch shows
        // or hides it on every show.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();
            RectTransform trans = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            trans.SetParent(transform);
            trans.localScale = Vector3.one;
            trans.anchoredPosition3D = Vector3.zero;
            trans.offsetMin = Vector2.zero;
            trans.offsetMax = Vector2.zero;
        }
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);

        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.WedidngStartScene);
        // Hidden on every show, so the quit button appears only after the event during this
        // display.
        m_BtnQuit.SetActive(false);
    }

    protected override void OnDoEnable()
    {
        EventManager.AddU2UEventListener("U2U_Wedding_ShowQuitBtn", OnShowQuitBtn);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveU2UEventListener("U2U_Wedding_ShowQuitBtn", OnShowQuitBtn);
    }

    /// <summary>
    /// 展示退出按钮
    /// </summary>
    void OnShowQuitBtn()
    {
        m_BtnQuit.SetActive(true);
    }

    //----------Button 点击事件----------
    public void OnQuitWeddingRoom()
    {
        var rawImage = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
        // Runs on GameMain.maingame, so the coroutine is not tied to this window's GameObject. The
        // location change and lobby request below run at once, before the coroutine's later steps.
        GameMain.maingame.StartCoroutine(WeddingRoomLogic.Instance.BackToWorld(EWndID.UI_WeddingHall));
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGHALL;
        SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.WeddingLobby, false);
    }
}
