/*
 * Acts as a scene-persistent hub for shared UI widgets. It also holds lookup tables that turn sex,
 * skin, VIP level and badge index into sprites or textures by array position. Other code reaches
 * it through Instance, which finds the object tagged UI_Common and caches its component. Awake
 * caches the transform, keeps the object alive across scene loads and starts a coroutine that
 * waits frame by frame for UIManager's UI camera, then moves the listed canvases onto that camera.
 * Start registers three panels against the cached transform, and AllFree frees or hides the shared
 * widgets in one call.
 */
using System.Collections;
using UnityEngine;
using Protocols;

public class CommonUI : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Instance and stays null until an object tagged UI_Common with this
    /// component is found, so every access repeats the search until then.
    /// </summary>
    static CommonUI s_Instance;
	static readonly object LockObj = new object();

    #region 变量描述

    /// <summary>
    /// Set in Awake, so GetTransform returns null if it is called before this object has woken.
    /// </summary>
    Transform m_Transform;

    [SerializeField] private AnnounceTipsControl m_AnnounceTips;
    [SerializeField] private ApplyFriendTipsBox m_ApplyFriendTipsBox;
    [SerializeField] private BeApplyFriendTipsBox m_BeApplyFriendTipsBox;
    [SerializeField] private BubbleTipsControl m_BubbleTips;
    [SerializeField] private EmotionPopupControl m_EmotionPopupControl;
    [SerializeField] private ExpressLoveControl m_ExpressLoveControl;
    [SerializeField] private HalfChatControl m_HalfChatControl;
    [SerializeField] private MenuBarControl m_MenuBar;
    [SerializeField] private RoleBriefInfoUI m_BrifeInfoUI;
    [SerializeField] private MiniChatControl m_MiniChatControl;
    [SerializeField] private MsgBoxControl m_MsgBox;
    [SerializeField] private MsgBoxBtnControl m_MsgBoxBtn;
    [SerializeField] private OperatePanel m_OperatePanel;
    [SerializeField] private PersonalBoardControl m_PersonalBoardControl;
    [SerializeField] private WishView m_WishView;
    [SerializeField] private TieshiTipsControl m_TieshiTips;
    [SerializeField] private TipsBoxControl m_TipBox;
    [SerializeField] private UrgedTipsBoxControl m_UrgedTipsBox;
    [SerializeField] private PlayerTitle m_PlayerTitle;
    [SerializeField] private GameObject m_PlayerEmoji;
    [SerializeField] private VipEntry m_VipEntry;
    [SerializeField] private VipControl m_VipControl;
    [SerializeField] private TipsBoxControl m_QuitTipsBox;
    [SerializeField] private ItemDetailView m_ItemDetailView;
    [SerializeField] private ChangeRemarkName m_ChangeRemarkName;
    [SerializeField] private CommonGuide m_CommonGuide;
    [SerializeField] private BeInvitedSceneControl m_BeInvitedSceneView;
    [SerializeField] private DanceGroupInviteControl m_DGInviteControl;
    [SerializeField] private UpgradeAwardBox m_UpgradeAwardsBox;
    [SerializeField] private CommonRecord m_CommonRecord;
    [SerializeField] private BuffTips m_BuffTips;
    [SerializeField] private QuickBuyControl m_QuickBuyControl;
    [SerializeField] private ShareControl m_ShareControl;
    [SerializeField] private ClothView m_ClothView;
    /// <summary>
    /// Both VIP arrays are indexed by VIP level, and entry 0 doubles as the fallback when the level
    /// is past the end of the array.
    /// </summary>
    [SerializeField] private Sprite[] m_VipBigSprites;
    [SerializeField] private Sprite[] m_VipSmallSprites;
    [SerializeField] private Sprite m_VipGraySprite;
    /// <summary>
    /// Sex sprite arrays hold the male sprite at index 0 and the sprite used for every other ESex
    /// value at index 1.
    /// </summary>
    [SerializeField] private Sprite[] m_SexSmallSprites;
    [SerializeField] private Sprite[] m_SexBigSprites;
    /// <summary>
    /// Head sprites use index 0 for male, 1 for female and 2 for any other ESex value, so the array
    /// needs at least three entries.
    /// </summary>
    [SerializeField] private Sprite[] m_HeadSprites;
    [SerializeField] private Sprite[] m_GuildBadgeSprites;
	/// <summary>
	/// Laid out as eight slots addressed by three bits built in GetColorSkin: sex is worth 4, skin
	/// type 2 and colour 1.
	/// </summary>
	[SerializeField] private Texture2D[] m_ColorSkinTexs;

	private CommonUI()
	{
	}

	public BuffTips BuffTips
	{
		get { return m_BuffTips; }
	}
	public CommonRecord CommonRecord
	{
		get { return m_CommonRecord; }
	}
	/// <summary>
	/// Returns null for ESkinColor.Normal and whenever the computed slot is past the array, so
	/// callers must treat null as keeping the original texture.
	/// </summary>
	public Texture2D GetColorSkin(ESex sex, ESkinType skinType, ESkinColor skinColor)
	{
		Texture2D skin = null;
		if (skinColor != ESkinColor.Normal)
		{
			// Worked example: a female with a non-Normal skin type and ToggleBlack gives 4 + 2 + 0
			// = 6. A male with Normal skin type and any colour other than Normal or ToggleBlack
			// gives 0 + 0 + 1 = 1.
			int index = 0;
			index += sex == ESex.Male ? 0 : 4;
			index += skinType == ESkinType.Normal ? 0 : 2;
			index += skinColor != ESkinColor.ToggleBlack ? 1 : 0;
			// 颜色ESkinColor, Normal 不改变原贴图颜色，只有BlackWhite或Toggle时才改变
			if (index >= 0 && index < m_ColorSkinTexs.Length)
			{
				skin = m_ColorSkinTexs[index];
			}
		}
		return skin;
	}

	public Sprite GetSexSmallSprite(ESex sex)
	{
		// Anything other than Male selects index 1.
		return sex == ESex.Male ? m_SexSmallSprites[0] : m_SexSmallSprites[1];
	}

	public Sprite GetSexBigSprite(ESex sex)
	{
		return sex == ESex.Male ? m_SexBigSprites[0] : m_SexBigSprites[1];
	}

	public Sprite GetHeadSprite(ESex sex)
	{
		Sprite sprite = null;
		if (sex == ESex.Male)
		{
			sprite = m_HeadSprites[0];
		}
		else if (sex == ESex.Female)
		{
			sprite = m_HeadSprites[1];
		}
		else
		{
			// Reached for every ESex value that is neither Male nor Female.
			sprite = m_HeadSprites[2];
		}
		return sprite;
	}

	public Sprite GetGuildBadge(int badgeIndex)
	{
		// The range check returns null instead of throwing. DanceGroupInviteControl passes
		// BradgeIndex - 1, so a BradgeIndex of 0 arrives here as -1 and yields null.
		if (badgeIndex >= 0 && badgeIndex < m_GuildBadgeSprites.Length)
		{
			return m_GuildBadgeSprites[badgeIndex];
		}
		return null;
	}

	public Sprite GetVipBigSprite(bool isVip, int vipLevel)
	{
		if (isVip)
		{
			// Levels at or beyond the array length fall back to entry 0: with five sprites, level
			// 7 shows m_VipBigSprites[0].
			if (vipLevel < m_VipBigSprites.Length)
			{
				return m_VipBigSprites[vipLevel];
			}
			return m_VipBigSprites[0];
		}
		// Non-VIP players get the gray sprite regardless of vipLevel.
		return m_VipGraySprite;
	}

	public Sprite GetVipSmallSprite(bool isVip, int vipLevel)
	{
		if (isVip)
		{
			// Uses the same fallback as the big sprite, so a level past the end shows entry 0.
			return vipLevel >= m_VipSmallSprites.Length ? m_VipSmallSprites[0] : m_VipSmallSprites[vipLevel];
		}
		// Unlike the big sprite there is no gray variant, so callers receive null for non-VIP
		// players.
		return null;
	}

    public CommonGuide CommonGuide
    {
        get
        {
            return m_CommonGuide;
        }
    }

    public ChangeRemarkName ChangeRemarkName
    {
        get
        {
            return m_ChangeRemarkName;
        }
    }

    public VipEntry VipEntry
    {
        get { return m_VipEntry; }
    }

    public QuickBuyControl QuickBuyControl
    {
        get { return m_QuickBuyControl; }
    }
	
	public ShareControl ShareControl
	{
		get { return m_ShareControl; }
	}

    public VipControl VipControl
    {
        get { return m_VipControl; }
    }

    public PlayerTitle PlayerTitle
    {
        get { return m_PlayerTitle; }
    }
    public GameObject PlayerEmoji
    {
        get { return m_PlayerEmoji; }
    } 

    public EmotionPopupControl EmotionPopupControl
    {
        get { return m_EmotionPopupControl; }
    }
  
    public MiniChatControl MiniChatControl
    {
        get { return m_MiniChatControl; }
    }
    

    public HalfChatControl HalfChatControl
    {
        get { return m_HalfChatControl; }
    }

    public BeApplyFriendTipsBox BeApplyFriendTipsBox
    {
        get { return m_BeApplyFriendTipsBox; }
    }

    public ApplyFriendTipsBox ApplyFriendTipsBox
    {
        get { return m_ApplyFriendTipsBox; }
    }
    
    public OperatePanel OperatePanel
    {
        get { return m_OperatePanel; }
    }

    public PersonalBoardControl PersonalBoard
    {
        get { return m_PersonalBoardControl; }
    }

    public TipsBoxControl TipsBox
    {
        get { return m_TipBox; }
    }

    public UrgedTipsBoxControl UrgedTipsBox
    {
        get { return m_UrgedTipsBox; }
    }

    public ExpressLoveControl ExpressLoveControl
    {
        get { return m_ExpressLoveControl; }
    }

    public BubbleTipsControl BubbleTips
    {
        get { return m_BubbleTips; }
    }

    public TieshiTipsControl TieshiTips
    {
        get { return m_TieshiTips; }
    }

    public AnnounceTipsControl AnnounceTips
    {
        get { return m_AnnounceTips; }
    }

    public MsgBoxControl MsgBox
    {
        get { return m_MsgBox; }
    }

    public MsgBoxBtnControl MsgBoxBtn
    {
        get { return m_MsgBoxBtn; }
    }

    public MenuBarControl MenuBar
    {
        get { return m_MenuBar; }
    }

    public RoleBriefInfoUI RoleBrifeInfoUI
    {
        get { return m_BrifeInfoUI; }
    }

    public TipsBoxControl QuitTipsBox
    {
        get { return m_QuitTipsBox; }
    }

    public ItemDetailView ItemDetailView
    {
        get { return m_ItemDetailView; }
    }

    public BeInvitedSceneControl BeInvitedSceneView
    {
        get { return m_BeInvitedSceneView; }
    }

    public DanceGroupInviteControl DGInviteControl
    {
        get { return m_DGInviteControl; }
    }

    public WishView WishView
    {
        get { return m_WishView; }
    }

    public UpgradeAwardBox UpgradeAwardBox
    {
        get { return m_UpgradeAwardsBox; }
    }

    public ClothView ClothView
    {
        get { return m_ClothView; }
    }
    #endregion 变量描述

    /// <summary>
    /// Searches only while the cache is null, and the lock serializes that search. Unity's
    /// overloaded null check also treats a destroyed instance as missing, which triggers a fresh
    /// search.
    /// </summary>
    public static CommonUI Instance
    {
        get
        {
            if (s_Instance == null)
            {
                lock (LockObj)
                {
                    GameObject go = GameObject.FindGameObjectWithTag("UI_Common");
                    if (go != null)
                    {
                        s_Instance = go.GetComponent<CommonUI>();
                        if (s_Instance == null)
                        {
                            Debug.LogError("UI_Common has no script !");
                        }
                    }
                    else
                    {
                        Debug.LogError("UI_Common can not be null !");
                    }
                }
            }

            // Returns null after logging an error, either when no tagged object exists or when it
            // lacks this component.
            return s_Instance;
        }
    }

    public Transform GetTransform()
    {
        return m_Transform;
    }

    //让所有的UI提前内存回收
    public void AllFree()
    {
        // Widgets that have their own Free are released first. The rest, below, are only hidden or
        // emptied of queued tips.
        CommonRecord.Free();
        CommonGuide.Free();
        ChangeRemarkName.Free();
        EmotionPopupControl.Free();
        MiniChatControl.Free();
        HalfChatControl.Free();

        MsgBox.Free();
        MsgBoxBtn.Free();
        MenuBar.Free();

        ItemDetailView.Free();
		m_ShareControl.Free();
		m_ClothView.Free();

        BuffTips.Free();

		VipEntry.Free();
		RoleBrifeInfoUI.Free();
		VipControl.Free();

		// None of these is freed; each is hidden or has its pending tips cleared, so no popup
		// stays on screen after the call.
		m_AnnounceTips.ClearAllTips();
		m_UrgedTipsBox.ClearAllTips();
		m_TipBox.HideAllTipsBox();
		m_ApplyFriendTipsBox.gameObject.SetActive(false);
		m_BeApplyFriendTipsBox.HideAll();
		m_ExpressLoveControl.HideAll();
		m_QuitTipsBox.HideAllTipsBox();
		m_BeInvitedSceneView.HideAll();
		m_TieshiTips.ClearAllTips();
		m_BubbleTips.ClearAllTips();
		m_DGInviteControl.SetViewVisible(false);
		m_UpgradeAwardsBox.Hide();
    }

    #region 系统函数
    void Awake()
    {
        // The transform is cached here because Start, which runs after Awake, passes it to
        // RegisterAttach.
        m_Transform = transform;
        // Keeps the whole object alive across scene loads, which keeps the cached s_Instance and
        // the widget references valid.
        DontDestroyOnLoad(this);

        // The UI camera may not exist yet at Awake, so canvas setup runs in a coroutine that polls
        // for it.
        StartCoroutine(SetUiCamera());
    }

    void Start()
    {
        PersonalBoard.RegisterAttach(m_Transform);
        OperatePanel.RegisterAttach(m_Transform);
        WishView.RegisterAttach(m_Transform);
    }
    #endregion
    #region 函数
    //Set Canvas
    IEnumerator SetUiCamera()
    {
        // Polls once per frame and leaves through break after one successful setup, so the
        // canvases stay bound to the first camera UIManager returned.
        while (true)
        {
            Camera uiCamera = UIManager.GetUICamera();
            if (uiCamera != null)
            {
                SetupCanvas(ExpressLoveControl.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(TipsBox.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(ApplyFriendTipsBox.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(BeApplyFriendTipsBox.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(BubbleTips.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(TieshiTips.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(AnnounceTips.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(QuitTipsBox.GetComponent<Canvas>(), uiCamera);
				// These two search the object and its children, so a Canvas placed on a child is
				// also found.
				SetupCanvas(BeInvitedSceneView.GetComponentInChildren<Canvas>(), uiCamera);
				SetupCanvas(DGInviteControl.GetComponent<Canvas>(), uiCamera);
                SetupCanvas(UpgradeAwardBox.GetComponentInChildren<Canvas>(), uiCamera);
				SetupCanvas(QuickBuyControl.GetComponent<Canvas>(), uiCamera);
				SetupCanvas(ShareControl.GetComponent<Canvas>(), uiCamera);

                // AnnounceTips also keeps its own reference to the camera, in addition to having
                // its canvas set up.
                m_AnnounceTips.UiCamera = uiCamera;
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    void SetupCanvas(Canvas canvas, Camera uiCamera)
    {
        if (canvas != null)
        {
            // Null canvases are skipped, so a widget without a Canvas is left untouched instead of
            // throwing.
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = uiCamera;
        }
    }
    #endregion
}
