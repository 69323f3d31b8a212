/*
 * Builds a player's logic object and body. CreatePlayerLogic makes a GameObject, adds the
 * attribute, fitting, animation, body and pivot components and links them back to the player.
 * CreateMainPlayerLogic also marks the player as the main role, keeps it across scene loads and
 * stores it as the static main player. CreatePlayerPhysic then turns the fitted clothes into
 * figure info, runs the body's change and rebuild steps, sets the layer and optionally the title,
 * and only then sets BodyCreated. The UI role camera, title, emoji and click collider are optional
 * children made and removed on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using StaticData;

/// <summary>
/// 玩家对象：挂在玩家GameObject上，持有属性、试穿、身体、动作、称号等组件
/// </summary>
public class GamePlayer : MonoBehaviour, IPointerClickHandler
{
    private const string TrailEffectID = "TrailEffect";
    private const string TrailEffectRes = "effect_trail";

    /// <summary>
    /// Local pose of the UI role camera under the player, turned 180 degrees about y so that it
    /// faces back toward the player's origin along local z.
    /// </summary>
    private static readonly Vector3 s_UIRoleCameraPos = new Vector3(0f, 1.95f, 8.02f);
    private static readonly Vector3 s_UIRoleCameraRot = new Vector3(0f, 180f, 0f);
    /// <summary>
    /// Title and emoji offsets above the player's origin; the emoji sits 0.4 higher than the title.
    /// </summary>
    private static readonly Vector3 s_TitlePos = new Vector3(0f, 2.1f, 0f);
    private static readonly Vector3 s_EmojiPos = new Vector3(0f, 2.5f, 0f);

    /// <summary>
    /// Set only by CreateMainPlayerLogic and cleared only by DestoryGamePlayer when it destroys
    /// that same player.
    /// </summary>
    private static GamePlayer s_MainPlayer = null;

    private GameObject m_Emoji = null;
    /// <summary>
    /// Click handler set by CreateCollider; OnPointerClick calls it with this player's attribute
    /// data.
    /// </summary>
    private Action<PlayerAttrData> m_ColliderCallback = null;
    private CapsuleCollider m_ClickCollider = null;

    public static GamePlayer MainPlayer
    {
        get { return s_MainPlayer; }
    }

    public bool IsMainRole { get; private set; }

    public bool BodyCreated { get; private set; }

    public PlayerAttr PlayerAttr { get; private set; }

    public PlayerFitting RoleFitting { get; private set; }

    public PlayerBody RoleBody { get; private set; }

    public PlayerPivot RolePivot { get; private set; }

    public PlayerAni RoleAni { get; private set; }

    public PlayerTitle RoleTitle { get; private set; }

    public PlayerMovementMotor MovementMotor { get; set; }

    public GameObject WaitRoomEffect { get; set; }

    public Camera UIRoleCamera { get; private set; }

    public static GamePlayer CreatePlayerLogic(PlayerAttrData attrData)
    {
        // By the time RoleFitting.AttachTo runs, PlayerAttr already holds the data and owner;
        // RoleAni.AttachTo runs last, after the body and pivot exist.
        GameObject go = new GameObject("Player_" + attrData.RoleId);
        GamePlayer player = go.AddComponent<GamePlayer>();
        player.PlayerAttr = go.AddComponent<PlayerAttr>();
        player.PlayerAttr.AttrData = attrData;
        player.PlayerAttr.OwnerPlayer = player;
        player.RoleFitting = go.AddComponent<PlayerFitting>();
        player.RoleFitting.AttachTo(player);
        player.RoleAni = go.AddComponent<PlayerAni>();
        player.RoleBody = go.AddComponent<PlayerBody>();
        player.RolePivot = go.AddComponent<PlayerPivot>();
        player.RoleAni.AttachTo(player);
        return player;
    }

    public static GamePlayer CreateMainPlayerLogic(PlayerAttrData attrData)
    {
        GamePlayer player = CreatePlayerLogic(attrData);
        player.IsMainRole = true;
        // Survives scene loads, so it goes away only through an explicit destroy such as
        // DestoryGamePlayer, which also clears s_MainPlayer.
        DontDestroyOnLoad(player.gameObject);
        s_MainPlayer = player;
        return player;
    }

    public static void DestoryGamePlayer(GamePlayer player)
    {
        if (player != null)
        {
            // Clearing the static first keeps MainPlayer from pointing at an object that is being
            // destroyed.
            if (player == s_MainPlayer)
            {
                s_MainPlayer = null;
            }
            // Explicit teardown nulls UIRoleCamera and RoleTitle at once, while Destroy on the
            // GameObject only takes effect at the end of the frame.
            player.DestroyUIRoleCamera();
            player.DestroyPlayerTitle();
            Destroy(player.gameObject);
        }
    }

    /// <summary>
    /// Coroutine that builds the visible body; it must be started or iterated, and BodyCreated
    /// stays false until its last step has run.
    /// </summary>
    public IEnumerator CreatePlayerPhysic(EGameLayer layer, bool createTitle = true)
    {
        Dictionary<EItemType, FigureInfo> figureInfos = new Dictionary<EItemType, FigureInfo>();
        ItemStaticData[] cloths = RoleFitting.FittingCloths;
        // Starts just past EItemType.None, and each slot i maps to (EItemType)i, so the array is
        // indexed by item type; an empty slot still adds a null entry for its type.
        for (int i = (int)EItemType.None + 1; i < cloths.Length; i++)
        {
            ItemStaticData cloth = cloths[i];
            figureInfos[(EItemType)i] = cloth == null ? null : new FigureInfo { m_nFigureID = cloth.Id, m_strFigureRes = cloth.ModuleName };
        }

        // Drains each nested enumerator by hand and yields null once per step, so whatever it
        // yields only costs a frame; ChangeNormalInfo finishes fully before RebuildBody starts.
        IEnumerator itor = RoleBody.ChangeNormalInfo(figureInfos);
        while (itor.MoveNext())
        {
            yield return null;
        }
        itor = RoleBody.RebuildBody();
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Layer and title come after the rebuild; a title first made here is created after the
        // layer is set.
        SetGamePlayerLayer(layer);
        if (createTitle)
        {
            CreateTitle();
        }
        BodyCreated = true;
    }

    public void SetGamePlayerLayer(EGameLayer layer)
    {
        GlobalFunc.SetLayer(gameObject, layer, true);
    }

    /// <summary>
    /// Makes a camera child that renders only the given layer into the screen area spanned by two
    /// world points as seen by the UI camera; any previous role camera is destroyed first, so there
    /// is at most one.
    /// </summary>
    public Camera CreateUIRoleCamera(Vector3 topLeft, Vector3 bottomRight, Camera uiCamera = null, EGameLayer layer = EGameLayer.Player_UI)
    {
        DestroyUIRoleCamera();

        GameObject cameraObj = new GameObject("UIRoleCamera");
        cameraObj.transform.SetParent(transform, false);
        cameraObj.transform.localPosition = s_UIRoleCameraPos;
        cameraObj.transform.localRotation = Quaternion.Euler(s_UIRoleCameraRot);

        Camera roleCamera = cameraObj.AddComponent<Camera>();
        // Mask with only the layer's bit set; for Player_UI (13) this is 1 << 13 = 8192.
        roleCamera.cullingMask = 1 << (int)layer;
        if (uiCamera == null)
        {
            // Falls back to the UI manager's camera; if none is found, the role camera keeps its
            // default depth and full-screen rect.
            uiCamera = UIManager.GetUICamera();
        }
        if (uiCamera != null)
        {
            // One above the UI camera's depth, so it draws after it.
            roleCamera.depth = uiCamera.depth + 1f;
            Vector3 viewTopLeft = uiCamera.WorldToViewportPoint(topLeft);
            Vector3 viewBottomRight = uiCamera.WorldToViewportPoint(bottomRight);
            // x comes from the left corner and y from the lower corner; for example, topLeft at
            // viewport (0.2, 0.8) and bottomRight at (0.6, 0.3) give Rect(0.2, 0.3, 0.4, 0.5).
            roleCamera.rect = new Rect(viewTopLeft.x, viewBottomRight.y, viewBottomRight.x - viewTopLeft.x, viewTopLeft.y - viewBottomRight.y);
        }

        UIRoleCamera = roleCamera;
        return roleCamera;
    }

    /// <summary>
    /// Puts back the creation-time facing after the camera has been turned.
    /// </summary>
    public void ResetUIRoleCameraRotation()
    {
        if (UIRoleCamera != null)
        {
            UIRoleCamera.transform.localRotation = Quaternion.Euler(s_UIRoleCameraRot);
        }
    }

    public void DestroyUIRoleCamera()
    {
        if (UIRoleCamera != null)
        {
            Destroy(UIRoleCamera.gameObject);
        }
        UIRoleCamera = null;
    }

    /// <summary>
    /// Same as DestroyUIRoleCamera; the role camera is the only one to remove.
    /// </summary>
    public void DestroyUIFaceCamera()
    {
        DestroyUIRoleCamera();
    }

    /// <summary>
    /// Instantiates the title once and refreshes its content on every call.
    /// </summary>
    public void CreateTitle()
    {
        if (RoleTitle == null)
        {
            RoleTitle = Instantiate(CommonUI.Instance.PlayerTitle) as PlayerTitle;
            RoleTitle.OwnPlayer = this;
            RoleTitle.transform.SetParent(transform, false);
            RoleTitle.transform.localPosition = s_TitlePos;
        }
        RoleTitle.SetPlayerTitle();
    }

    public void DestroyPlayerTitle()
    {
        if (RoleTitle != null)
        {
            Destroy(RoleTitle.gameObject);
        }
        RoleTitle = null;
    }

    /// <summary>
    /// Creates the emoji only once; it stays as a child until the player object is destroyed.
    /// </summary>
    public void CreateEmoji()
    {
        if (m_Emoji == null)
        {
            m_Emoji = Instantiate(CommonUI.Instance.PlayerEmoji) as GameObject;
            m_Emoji.transform.SetParent(transform, false);
            m_Emoji.transform.localPosition = s_EmojiPos;
            m_Emoji.GetComponent<PlayerEmoji>().GamePlayer = this;
        }
    }

    /// <summary>
    /// Adds the capsule collider once, so pointer clicks can hit this object; each call replaces
    /// the callback.
    /// </summary>
    public void CreateCollider(Action<PlayerAttrData> onClick)
    {
        if (m_ClickCollider == null)
        {
            m_ClickCollider = gameObject.AddComponent<CapsuleCollider>();
        }
        m_ColliderCallback = onClick;
    }

    public void DestroyCollider()
    {
        if (m_ClickCollider != null)
        {
            Destroy(m_ClickCollider);
        }
        m_ClickCollider = null;
        m_ColliderCallback = null;
    }

    /// <summary>
    /// Does nothing once DestroyCollider has cleared the callback.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_ColliderCallback != null)
        {
            m_ColliderCallback(PlayerAttr.AttrData);
        }
    }

    public void ReplayAllAccessoryAnis()
    {
        if (RoleBody != null)
        {
            RoleBody.ReplayAllAccessoryAnis();
        }
    }

    /// <summary>
    /// Enabling runs the body's buff coroutine on this MonoBehaviour, so it stops if this object is
    /// disabled or destroyed; disabling takes effect at once.
    /// </summary>
    public void EnableBuffs(bool enable = true)
    {
        if (RoleBody == null)
        {
            return;
        }
        if (enable)
        {
            StartCoroutine(RoleBody.EnableBuffs());
        }
        else
        {
            RoleBody.DisableBuffs();
        }
    }

    /// <summary>
    /// Installs the trail under the fixed id that ShowEffectTrail and RmvTrailEffect also use; it
    /// yields one frame per install step and needs RoleBody to exist.
    /// </summary>
    public IEnumerator AddTrailEffect()
    {
        IEnumerator itor = RoleBody.InstallEffect(TrailEffectID, TrailEffectRes);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    public void ShowEffectTrail(bool show)
    {
        RoleBody.VisableEffectTail(TrailEffectID, show);
    }

    public void RmvTrailEffect()
    {
        RoleBody.UninstallEffect(TrailEffectID);
    }
}
