/*
 * Renders one or two player models into a RawImage for a rank board or a team result screen.
 * ShowModels and ShowTeamModels first tear down the previous display through RemoveModels. They
 * then start a coroutine that creates each player and steps its physical creation to the end frame
 * by frame. Only after that are the models activated, given animations and filmed by a camera.
 * Repeating Invoke timers drive the idle and couple animations, and ready flags guard them; the
 * cloth view is instantiated on its first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class RankModelView : MonoBehaviour
{
    [SerializeField]
    RectTransform m_TopLeft;
    [SerializeField]
    RectTransform m_BottomRight;
    [SerializeField]
    FittingZoom m_FittingZoom;
    [SerializeField]
    RawImage m_RawImage;
    /// <summary>
    /// Repeat period, in seconds, for the couple animation timers; their first call always comes
    /// after a fixed 3 seconds.
    /// </summary>
    [SerializeField]
    int m_CoupleAnimInterval;

    [SerializeField]
    GameObject m_ClothViewPreb;
    [SerializeField]
    Button m_BtnCloth;

    PlayerAttrData m_PlayerAttrData;
    PlayerAttrData m_CoupleAttrData;
    RenderTexture m_RenderTexture;
    GamePlayer m_FirstPlayer;
    GamePlayer m_SecondPlayer;
    Coroutine m_Coroutine;
    /// <summary>
    /// Set only once a player's physical creation has finished; the couple timer callbacks need
    /// both flags, so they do nothing while models are still loading.
    /// </summary>
    bool m_FirstPlayerReady = false;
    bool m_SecondPlayerReady = false;
    /// <summary>
    /// True only when ShowModels got a second player; team displays never set it. Solo stand
    /// actions play only while it is false, and couple animations only while it is true.
    /// </summary>
    bool m_IsShowingCouple = false;

    /// <summary>
    /// Camera offset used for rank board views; the team view uses the same height and depth,
    /// shifted 0.17 to the left.
    /// </summary>
    Vector3 m_DefaultCameraLocalPos = new Vector3(0, 1.95f, 8.02f);
    ClothView m_ClothView;
    /// <summary>
    /// Built on first access from the prefab under this object's parent, at unit scale with zero
    /// anchored position and zero size delta relative to its anchors.
    /// </summary>
    ClothView ClothView
    {
        get
        {
            if (m_ClothView == null)
            {
                var go = GameObject.Instantiate(m_ClothViewPreb);
                go.transform.SetParent(transform.parent);
                go.transform.localScale = Vector3.one;
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                m_ClothView = go.GetComponent<ClothView>();
            }
            return m_ClothView;
        }
    }
    #region monobehaviour
    /// <summary>
    /// The cloth button stays hidden until ShowModels receives at least one player.
    /// </summary>
    void Awake()
    {
        if (m_BtnCloth != null)
        {
            m_BtnCloth.gameObject.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// 打开王榜调用
    /// </summary>
    public void ShowModels(PlayerAttrData first, PlayerAttrData secondFemale)
    {
        // Clearing first stops the previous coroutine and timers, so a quick reselection cannot
        // leave old models or callbacks running.
        RemoveModels();
        // With both players null nothing is created, and the button stays hidden; the stored data
        // was already cleared, so OnShowClothView would show its tip.
        if (first == null && secondFemale == null)
        {
            if (m_BtnCloth != null)
            {
                m_BtnCloth.gameObject.SetActive(false);
            }
        }
        else
        {
            if (m_BtnCloth != null)
            {
                m_BtnCloth.gameObject.SetActive(true);
            }
            m_PlayerAttrData = first;
            m_CoupleAttrData = secondFemale;
            // The handle is kept so ClearGamePlayerModels can stop a creation that is still in
            // progress.
            m_Coroutine = StartCoroutine(CreateRole(first, secondFemale));
        }
    }

    public void ShowTeamModels(List<PlayerAttrData> attrDatas, bool isWin)
    {
        RemoveModels();
        // An empty or null list returns after clearing, which leaves the image hidden.
        if (attrDatas == null || attrDatas.Count <= 0)
            return;
        m_Coroutine = StartCoroutine(CreateTeamRole(attrDatas, isWin));
    }

    /// <summary>
    /// Only entries 0 and 1 are built, and later entries are ignored. Both models stay inactive
    /// until all are built, then get win or loser clips, with the second player using its own clip
    /// variants. The camera always follows the first player.
    /// </summary>
    IEnumerator CreateTeamRole(List<PlayerAttrData> attrDatas, bool isWin)
    {
        GamePlayer player = GamePlayer.CreatePlayerLogic(attrDatas[0]);
        m_FirstPlayer = player;
        player.transform.position = UiPlayerModelPos.TeamSummarizePos;
        player.gameObject.SetActive(false);
        IEnumerator itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        // Stepping the enumerator by hand and yielding null after each step spreads creation over
        // frames, and StopCoroutine on this coroutine also halts it.
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_FirstPlayerReady = true;
        if (attrDatas.Count > 1)
        {
            player = GamePlayer.CreatePlayerLogic(attrDatas[1]);
            m_SecondPlayer = player;
            // The second player stands 0.5 units to the left of the first.
            player.transform.position = UiPlayerModelPos.TeamSummarizePos - new Vector3(0.5f, 0, 0);
            player.gameObject.SetActive(false);
            itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_SecondPlayerReady = true;
        }
        //player1
        m_FirstPlayer.gameObject.SetActive(true);
        m_FirstPlayer.ReplayAllAccessoryAnis();
        bool firstIsMan = m_FirstPlayer.PlayerAttr.AttrData.Sex == Protocols.ESex.Male;
        if (isWin)
        {
            m_FirstPlayer.RoleAni.AddAniClip(AnimationLoader.GetWinAni(firstIsMan), "T_win");
            m_FirstPlayer.RoleAni.ChangePlayerAnimation("T_win");
        }
        else
        {
            m_FirstPlayer.RoleAni.AddAniClip(AnimationLoader.GetLoserAni(firstIsMan), "T_loser");
            m_FirstPlayer.RoleAni.ChangePlayerAnimation("T_loser");
        }

        //player2
        if (m_SecondPlayer!=null)
        {
            m_SecondPlayer.gameObject.SetActive(true);
            m_SecondPlayer.ReplayAllAccessoryAnis();
            bool secondIsMan = m_SecondPlayer.PlayerAttr.AttrData.Sex == Protocols.ESex.Male;
            if (isWin)
            {
                m_SecondPlayer.RoleAni.AddAniClip(AnimationLoader.GetWin2Ani(secondIsMan), "T_win");
                m_SecondPlayer.RoleAni.ChangePlayerAnimation("T_win");
            }
            else
            {
                m_SecondPlayer.RoleAni.AddAniClip(AnimationLoader.GetLoser2Ani(secondIsMan), "T_loser");
                m_SecondPlayer.RoleAni.ChangePlayerAnimation("T_loser");
            }
        }
        CreateUiRoleCamera(m_FirstPlayer, new Vector3(-0.17f, 1.95f, 8.02f));
    }

    /// <summary>
    /// Both players are placed at the same rank board position and kept inactive until every
    /// requested model is ready.
    /// </summary>
    IEnumerator CreateRole(PlayerAttrData first, PlayerAttrData secondFemale)
    {
        m_IsShowingCouple = secondFemale != null;
        GamePlayer player = GamePlayer.CreatePlayerLogic(first);
        m_FirstPlayer = player;
        player.transform.position = UiPlayerModelPos.RankBoardPos;
        player.gameObject.SetActive(false);
        IEnumerator itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_FirstPlayerReady = true;
        if (secondFemale != null)
        {
            player = GamePlayer.CreatePlayerLogic(secondFemale);
            m_SecondPlayer = player;
            player.transform.position = UiPlayerModelPos.RankBoardPos;
            player.gameObject.SetActive(false);
            itor = player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_SecondPlayerReady = true;
        }

        // Solo display: the player stands, the camera is built, then a stand action repeats every
        // s_StandActionPeriod after 3 seconds. The IsInvoking check keeps a second timer from
        // stacking.
        if (!m_IsShowingCouple)
        {
            m_FirstPlayer.gameObject.SetActive(true);
            m_FirstPlayer.ReplayAllAccessoryAnis();
            m_FirstPlayer.RoleAni.PlayerJustStand();
            CreateUiRoleCamera(m_FirstPlayer, m_DefaultCameraLocalPos);
            m_FirstPlayer.RoleAni.AddStandAction();
            if (!IsInvoking("PlayStandAction"))
            {
                InvokeRepeating("PlayStandAction", 3, PlayerAni.s_StandActionPeriod);
            }
        }
        else
        {
            m_FirstPlayer.gameObject.SetActive(true);
            m_FirstPlayer.ReplayAllAccessoryAnis();

            m_SecondPlayer.gameObject.SetActive(true);
            m_SecondPlayer.ReplayAllAccessoryAnis();

            // Range with int arguments excludes the maximum, so the value is 0 or 1 and each of
            // the two couple poses has an equal chance.
            int randomValue = UnityEngine.Random.Range(0, 2);
            if (randomValue == 0)
            {
                m_FirstPlayer.RoleAni.AddInStand1Ani(true);
                m_FirstPlayer.RoleAni.AddStand1Ani(true);

                m_SecondPlayer.RoleAni.AddInStand1Ani(false);
                m_SecondPlayer.RoleAni.AddStand1Ani(false);

                m_FirstPlayer.RoleAni.PlayStand1();
                m_SecondPlayer.RoleAni.PlayStand1();

                if (!IsInvoking("PlayAnimation1"))
                {
                    // The first player is passed true and the second false, matching how the stand
                    // clips were added above.
                    InvokeRepeating("PlayAnimation1", 3, m_CoupleAnimInterval);
                }
            }
            else
            {
                m_FirstPlayer.RoleAni.AddInStand2Ani(true);
                m_FirstPlayer.RoleAni.AddStand2Ani(true);

                m_SecondPlayer.RoleAni.AddInStand2Ani(false);
                m_SecondPlayer.RoleAni.AddStand2Ani(false);

                m_FirstPlayer.RoleAni.PlayStand2();
                m_SecondPlayer.RoleAni.PlayStand2();

                if (!IsInvoking("PlayAnimation2"))
                {
                    InvokeRepeating("PlayAnimation2", 3, m_CoupleAnimInterval);
                }
            }

            // The camera follows the male model. For example, if first is female, the camera
            // attaches to the second player.
            CreateUiRoleCamera(first.Sex == ESex.Male ? m_FirstPlayer : m_SecondPlayer, m_DefaultCameraLocalPos);
        }

    }

    /// <summary>
    /// Timer callback; the guard makes it a no-op when models are cleared, not yet ready, or not a
    /// couple.
    /// </summary>
    void PlayAnimation1()
    {
        if (m_IsShowingCouple && m_FirstPlayerReady && m_SecondPlayerReady && m_FirstPlayer != null && m_SecondPlayer != null)
        {
            m_FirstPlayer.RoleAni.PlayInStand1();
            m_SecondPlayer.RoleAni.PlayInStand1();
        }
    }

    void PlayAnimation2()
    {
        if (m_IsShowingCouple && m_FirstPlayerReady && m_SecondPlayerReady && m_FirstPlayer != null && m_SecondPlayer != null)
        {
            m_FirstPlayer.RoleAni.PlayInStand2();
            m_SecondPlayer.RoleAni.PlayInStand2();
        }
    }

    /// <summary>
    /// Timers and the coroutine are stopped before the players are destroyed, so no callback or
    /// creation step runs afterwards.
    /// </summary>
    void ClearGamePlayerModels()
    {
        if (IsInvoking("PlayAnimation1"))
        {
            CancelInvoke("PlayAnimation1");
        }
        if (IsInvoking("PlayAnimation2"))
        {
            CancelInvoke("PlayAnimation2");
        }
        if (IsInvoking("PlayStandAction"))
        {
            CancelInvoke("PlayStandAction");
        }
        if (m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
        if (m_FirstPlayer != null)
        {
            GamePlayer.DestoryGamePlayer(m_FirstPlayer);
        }
        if (m_SecondPlayer != null)
        {
            GamePlayer.DestoryGamePlayer(m_SecondPlayer);
        }
        m_FirstPlayerReady = false;
        m_SecondPlayerReady = false;
        // Hiding the image here means a later display shows it again only through
        // CreateUiRoleCamera.
        m_RawImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a camera over the region between the two corner transforms and clears it to
    /// transparent black, so only the model shows over the UI. It renders once at once so the
    /// texture has content before the image is shown.
    /// </summary>
    void CreateUiRoleCamera(GamePlayer player, Vector3 localCameraPos)
    {
        Camera camera = player.CreateUIRoleCamera(m_TopLeft.position, m_BottomRight.position, null, EGameLayer.Player_UI);
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = new Color(0, 0, 0, 0);
        camera.rect = new Rect(0, 0, 1, 1);
        camera.transform.localPosition = localCameraPos;

        // The texture takes the RawImage rect size truncated to integers; for example, 512.6 by
        // 300.2 gives 512 by 300, with 4x antialiasing.
        var size = m_RawImage.transform.GetComponent<RectTransform>().rect.size;

        // Allocated only on the first call; later displays reuse the same texture, so its size is
        // fixed by the first display.
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32,RenderTextureReadWrite.Default,4);
        }
        camera.targetTexture = m_RenderTexture;
        camera.Render();
        m_RawImage.texture = m_RenderTexture;
        // FittingZoom gets the same player the camera is attached to.
        m_FittingZoom.TargetPlayer = player;
        if (m_RawImage.texture != null)
        {
            m_RawImage.gameObject.SetActive(true);
        }
    }

    public void SetRawImageState(bool isActive)
    {
        m_RawImage.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Timer callback for solo displays; it does nothing while a couple is shown.
    /// </summary>
    void PlayStandAction()
    {
        if (!m_IsShowingCouple)
        {
            m_FirstPlayer.RoleAni.PlayStandAction();
        }
    }

    /// <summary>
    /// Clearing the stored data also makes OnShowClothView show its tip. Release frees the
    /// texture's GPU memory, but the object is kept for reuse.
    /// </summary>
    public void RemoveModels()
    {
        ClearGamePlayerModels();
        m_PlayerAttrData = null;
        m_CoupleAttrData = null;
        m_RawImage.texture = null;
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
    }

    /// <summary>
    /// Shows a tip when no player is selected; otherwise it passes both data to the cloth view, and
    /// either one may be null.
    /// </summary>
    public void OnShowClothView()
    {
        if (m_CoupleAttrData == null && m_PlayerAttrData == null)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("请选中一个在榜的玩家。", string.Empty, null), null, false);
        }
        else
        {
            ClothView.ShowView(m_PlayerAttrData, m_CoupleAttrData);
        }
    }
}
