/*
 * Runs the guild mall panel. Clothes or props are listed nine to a page, and a preview copy of the
 * main player can try items on. InitDanceGroupMall shows the panel, loads the clothes tab and, if
 * no preview exists yet, starts CreateRole. CreateRole builds the model, camera, render texture
 * and animations. SetPagination, ShowCurrentPage, the page buttons and swipe actions share
 * m_MailInfoList, m_CurrentPage and m_TotalPage. Try-on and take-off go through the preview
 * player's RoleFitting and keep the jewelry buttons in step. OnDisable releases slot atlases,
 * stops scheduled stand animations and destroys the preview player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class MyGuildMallView : MonoBehaviour
{
    /// <summary>
    /// Entries per page. ShowCurrentPage fills slots 0 up to this minus one, so m_MallItemList must
    /// hold at least this many slots.
    /// </summary>
    private const int m_merPageCount = 9;
    /// <summary>
    /// Pages are 1-based. After SetPagination the total is never below 1.
    /// </summary>
    private int m_CurrentPage = 1;
    private int m_TotalPage = 1;

    public int CurrentPage
    {
        get { return m_CurrentPage; }

        set
        {
            // Out-of-range values are ignored and leave the page and buttons unchanged. Each
            // accepted value re-derives both buttons. For example, with 3 pages, page 1 disables
            // previous, page 3 disables next and page 2 enables both.
            if (value > 0 && value <= m_TotalPage)
            {
                m_CurrentPage = value;
                if (m_CurrentPage <= 1)
                {
                    m_PrePageButton.interactable = false;
                }
                else
                {
                    m_PrePageButton.interactable = true;
                }

                if (m_CurrentPage >= m_TotalPage)
                {
                    m_NextPageButton.interactable = false;
                }
                else
                {
                    m_NextPageButton.interactable = true;
                }
            }
        }
    }

    [SerializeField]
    private RawImage m_ModelView;
    [SerializeField]
    private Transform m_TopLeftShowModel;
    [SerializeField]
    private Transform m_BottomRightShowModel;
    [SerializeField]
    private FittingZoom m_FittingZoom;
    [SerializeField]
    private PageScrollRect m_PageScrollRect;

    [SerializeField]
    private Toggle m_ClothesToggle;
    [SerializeField]
    private Toggle m_PropsToggle;
    [SerializeField]
    private Text m_PageText;

    [SerializeField]
    private Text m_Merit;
    [SerializeField]
    private Text m_CurrencyM;
    [SerializeField]
    private Text m_Coupon;
    [SerializeField]
    private Text m_DanceGroupLevel;

    [SerializeField]
    private MyGuildMallItem[] m_MallItemList;
    [SerializeField]
    private ItemBagJewelryGroup m_JewelryGroup;

    [SerializeField]
    private Button m_NextPageButton;
    [SerializeField]
    private Button m_PrePageButton;
    /// <summary>
    /// Full entry list for the active tab. Paging slices it, and each tab change replaces it.
    /// </summary>
    private List<MallItem> m_MailInfoList;

    private long m_MallCurSelectId;

    /// <summary>
    /// Camera target for the preview. It is taken once in CreateCamera and reused on later builds.
    /// </summary>
    private RenderTexture m_RenderTexture;
    /// <summary>
    /// Preview player built in CreateRole and passed to GamePlayer.DestoryGamePlayer in OnDisable.
    /// </summary>
    private GamePlayer m_Player;

    /// <summary>
    /// Purchase box handed to every visible slot each time ShowCurrentPage redraws.
    /// </summary>
    private PayDGMallItemBox m_PayDGMallItemBox;
    private MyGuildControl m_GuildControl;

    public void InitDanceGroupMall(MyGuildControl control)
    {
        // Activation comes first because Unity does not start coroutines on an inactive
        // GameObject, and CreateRole below is a coroutine.
        SetViewVisible(true);
        OnSelectClothesButton(true);
        m_GuildControl = control;

        // Clicking a piece in the jewelry group takes it off the preview model through
        // OnTryOffCloth.
        m_JewelryGroup.OnJewelryItemClickAction = new Action<StaticData.ItemStaticData>(OnTryOffCloth);

        ResetMerit();
        
        // 设置舞团等级
        m_DanceGroupLevel.text = MyDanceGroupData.s_MyDanceGroupData.GetMyDGInfo().DanceGroupInfo.level.ToString();

        // TargetPlayer is only set in CreateCamera near the end of CreateRole. So the preview is
        // built on the first open and skipped on later opens while that target stays set.
        if (m_FittingZoom.TargetPlayer == null)
        {
            StartCoroutine(CreateRole());
        }
    }

    void Awake()
    {
        // Swipes use the same guarded page handlers as the buttons.
        m_PageScrollRect.OnGoNextPageAction = new Action(OnRightPageButton);
        m_PageScrollRect.OnGoPrePageAction = new Action(OnLeftPageButton);

        m_ClothesToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnSelectClothesButton(isOn);
        });
        m_PropsToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnSelectPropsButton(isOn);
        });
    }

    private void OnDisable()
    {
        // 释放图集
        if (m_MallItemList != null)
        {
            for (int i = 0; i < m_MallItemList.Length; ++i)
            {
                MyGuildMallItem item = m_MallItemList[i];
                if (item != null)
                {
                    item.ReleaseAtlas();
                }
            }
        }

        // Stops the scheduled stand animation before the player it drives is destroyed.
        CancelInvoke();
        // 释放动画
        AnimationLoader.ReleaseMoMoMallAni();
        GamePlayer.DestoryGamePlayer(m_Player);
    }

    private void SetPageText()
    {
        m_PageText.text = m_CurrentPage + "/" + m_TotalPage;
    }

    public void SendSaveEquipMessage(int itemId)
    {
        // 发包给服务端试装
        StaticData.ItemStaticData data = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(itemId);
        // The request carries a single change, keyed by the item's type slot with the item id as
        // value.
        Dictionary<int, int> equipments = new Dictionary<int, int>();
        equipments.Add(data.Type, itemId);

        ItemEquipMultiReq req = new ItemEquipMultiReq()
        {
            dictChangedEquipment = equipments
        };

        ClientNet.SendMessage(req);
        // Network waiting lasts until the multi-equip response arrives.
        NetWaitControl.StartWaiting(ProtoID.CMD_ITEM_EQUIP_MULTI_RSP);
    }

    public void ResetMerit()
    {
        m_Merit.text = MyDanceGroupData.s_MyDanceGroupData.GetMyDGMemberInfo().merits.ToString();
    }

    public void ShowCurrentPage()
    {
        // Example: 20 entries on page 3 give start 18 and end min(27, 20) = 20. Slots 0 and 1 are
        // filled, and the rest stay hidden.
        int startIndex = (m_CurrentPage - 1) * m_merPageCount;
        int endIndex = (startIndex + m_merPageCount) >= m_MailInfoList.Count ? m_MailInfoList.Count : startIndex + m_merPageCount;

        // Hiding every slot first clears leftovers from a fuller previous page.
        HideAll();
        for (int index = startIndex, i = 0; index < endIndex; ++index, ++i)
        {
            m_MallItemList[i].gameObject.SetActive(true);
            m_MallItemList[i].ShowMallElement(m_MailInfoList[index]);
            m_MallItemList[i].SetPayDGMallItemBox(m_PayDGMallItemBox);
        }

        SetPageText();
    }

    public void OnClickClose()
    {
        SetViewVisible(false);
    }

    public void SetViewVisible(bool visible)
    {
        gameObject.SetActive(visible);

        if (visible == false && m_GuildControl != null && m_GuildControl.gameObject.activeSelf)
        {
            m_GuildControl.OnGuildMallClose();
        }
    }

    public void SetPayDGMallItemBox(PayDGMallItemBox payBox)
    {
        m_PayDGMallItemBox = payBox;
    }

    public void SetPagination(List<MallItem> itemList)
    {
        m_MailInfoList = itemList;
        // Ceiling division. 20 entries give 20 % 9 = 2, so 2 + 1 = 3 pages. 18 entries give 2
        // pages. 0 entries give 0, which is raised to 1 below, so the label reads 1/1 with no
        // slots shown.
        m_TotalPage = m_MailInfoList.Count % m_merPageCount <= 0
            ? m_MailInfoList.Count / m_merPageCount
            : m_MailInfoList.Count / m_merPageCount + 1;
        if (m_TotalPage < 1)
        {
            m_TotalPage = 1;
        }

        // m_TotalPage must be set before this line, because the setter rejects pages above it.
        // Every tab change returns to page 1.
        CurrentPage = 1;
        ShowCurrentPage();
    }

    public void HideAll()
    {
        for (int i = 0; i < m_MallItemList.Length; ++i)
        {
            m_MallItemList[i].gameObject.SetActive(false);
        }
    }

    //点击上一页按钮
    public void OnLeftPageButton()
    {
        // The guard and the setter keep the page in range. ShowCurrentPage then redraws the slots
        // and the label.
        if (CurrentPage > 1)
        {
            CurrentPage--;
            ShowCurrentPage();
        }
    }

    //点击下一页按钮
    public void OnRightPageButton()
    {
        if (CurrentPage < m_TotalPage)
        {
            CurrentPage++;
            ShowCurrentPage();
        }
    }

    public void OnSelectClothesButton(bool isOn)
    {
        // isOn is not checked, so any change of this toggle reloads the clothes list and resets to
        // page 1.
        List<MallItem> infoList = MyDanceGroupData.s_MyDanceGroupData.GetMallClothesInfo();
        SetPagination(infoList);
    }

    public void OnSelectPropsButton(bool isOn)
    {
        List<MallItem> infoList = MyDanceGroupData.s_MyDanceGroupData.GetMallPropsInfo();
        SetPagination(infoList);
    }

    //恢复
    public void OnResumeBtnClick()
    {
        // 界面中央的ic是换来换去的，所以我们不能写死判断条件
        List<string> currentList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        // 试穿服务器数据
        for (int i = 0; i < currentList.Count; i++) 
        {
            // Enum.IsDefined with a string matches enum member names. Only attribute keys named
            // like an item type count as equipped slots, and their int value is taken as the item
            // id.
            bool isClothType = System.Enum.IsDefined(typeof(StaticData.EItemType), currentList[i]);
            if (isClothType)
            {
                // 根据衣服类型得到角色衣服id
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(currentList[i]);
                // 根据衣服id得到衣服静态数据
                StaticData.ItemStaticData itemData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(itemId);
                // Ids with no static item data are skipped.
                if (itemData != null)
                {
                    // The model already exists here, so the coroutine try-on is used instead of
                    // the logic-only one in CreateRole.
                    StartCoroutine(m_Player.RoleFitting.TryOnCloth(itemData, EGameLayer.Player_UI));
                }
            }
        }

        // 饰品按钮状态重置
        ResetAllJewelryBtn(m_Player);
    }

    /// <summary>
    /// 重置所有饰品按钮
    /// </summary>
    private void ResetAllJewelryBtn(GamePlayer player)
    {
        if (player != null && player.RoleFitting != null)
        {
            // Walks the integer range from Jewelry_Neck to Jewelry_RightFinger. A value in that
            // range matching no case below only has an effect when a worn item is found.
            for (int i = (int)StaticData.EItemType.Jewelry_Neck; i <= (int)StaticData.EItemType.Jewelry_RightFinger; ++i)
            {
                StaticData.ItemStaticData itemData = player.RoleFitting.GetCloth((StaticData.EItemType)i);

                // An empty slot resets its button. A worn piece is shown on the button under the
                // item's own type.
                if (itemData == null)
                {
                    switch ((StaticData.EItemType)i)
                    {
                        case StaticData.EItemType.Jewelry_Neck:
                            {
                                m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_Neck);
                            }
                            break;
                        case StaticData.EItemType.Jewelry_Ear:
                            {
                                m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_Ear);
                            }
                            break;
                        case StaticData.EItemType.Jewelry_LeftFinger:
                            {
                                m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_LeftFinger);
                            }
                            break;
                        case StaticData.EItemType.Jewelry_RightFinger:
                            {
                                m_JewelryGroup.ResetJewelryItem(StaticData.EItemType.Jewelry_RightFinger);
                            }
                            break;
                    }
                }
                else
                {
                    m_JewelryGroup.SetJewelry((StaticData.EItemType)itemData.Type, itemData);
                }
            }
        }
    }

    /// <summary>
    /// 释放模型
    /// </summary>
    public void ClearGamePlayerModels()
    {
        if (m_Player != null)
        {
            GamePlayer.DestoryGamePlayer(m_Player);
        }
    }

    /// <summary>
    /// 衣服是否穿着在身上
    /// </summary>
    /// <param name="clothRes"></param>
    /// <returns></returns>
    public bool IsOnCloth(StaticData.ItemStaticData clothRes)
    {
        bool isOnCloth = false;
        // Needs the preview player from CreateRole, because m_Player is null before that.
        isOnCloth = m_Player.RoleFitting.IsOnCloth(clothRes);
        return isOnCloth;
    }

    /// <summary>
    /// 商城试穿衣服
    /// </summary>
    public void OnTryOnCloth(StaticData.ItemStaticData itemStaticData)
    {
        // Picks one of four try-on animations by body region: head and face, upper body and hands,
        // lower body and feet, or shoulder and wing. CancelInvoke before each one drops any
        // pending stand schedule, so the new schedule is the only one.
        switch ((StaticData.EItemType)itemStaticData.Type)
        {
            /// 头
            case StaticData.EItemType.Cloth_Hair:
                /// 脸
            case StaticData.EItemType.Cloth_Head:
                /// 帽子
            case StaticData.EItemType.Accessory_Hat:
                /// 面饰
            case StaticData.EItemType.Accessory_Face:
                CancelInvoke();
                PlayTryOnAnimation1();
                break;
            /// 大衣
            case StaticData.EItemType.Cloth_Coat:
                /// 套装
            case StaticData.EItemType.Cloth_Suit:
                /// 左手饰品
            case StaticData.EItemType.Accessory_LeftCane:
                /// 右手饰品
            case StaticData.EItemType.Accessory_RightCane:
                /// 手腕
            case StaticData.EItemType.Accessory_Wrist:
                /// 手部
            case StaticData.EItemType.Cloth_Hand:
                /// 胳膊
            case StaticData.EItemType.Accessory_Arm:
                CancelInvoke();
                PlayTryOnAnimation2();
                break;
            /// 裤子
            case StaticData.EItemType.Cloth_Pant:
                /// 鞋子
            case StaticData.EItemType.Cloth_Shoes:
                /// 衬衫
            case StaticData.EItemType.Surface_Shirt:
                /// 袜子
            case StaticData.EItemType.Surface_Sock:
                /// 挂饰
            case StaticData.EItemType.Accessory_Hip:
            /// 腿饰
            case StaticData.EItemType.Accessory_Leg:
                CancelInvoke();
                PlayTryOnAnimation3();
                break;
            /// 肩部挂饰
            case StaticData.EItemType.Accessory_Shoulder:
            /// 翅膀
            case StaticData.EItemType.Accessory_Wing:
                CancelInvoke();
                PlayTryOnAnimation4();
                break;
            // Pets share the fourth animation. Any other unlisted type plays none and keeps the
            // current stand schedule.
            default:
                ///  宠物
                if (itemStaticData.Type == (int)StaticData.EItemType.Pet)
                {
                    CancelInvoke();
                    PlayTryOnAnimation4();
                }
                break;
        }

        // Dressing starts whichever animation branch ran, including none.
        StartCoroutine(TryOnCloth(itemStaticData));
    }

    private IEnumerator TryOnCloth(StaticData.ItemStaticData itemStaticData)
    {
        // The inner enumerator is stepped once per frame and its yielded values are discarded. The
        // jewelry button is set only after it finishes.
        IEnumerator itor = m_Player.RoleFitting.TryOnCloth(itemStaticData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }
        m_JewelryGroup.SetJewelry((StaticData.EItemType)itemStaticData.Type, itemStaticData);
    }

    /// <summary>
    /// 商城脱衣服
    /// </summary>
    public void OnTryOffCloth(StaticData.ItemStaticData itemStaticData)
    {
        // StartCoroutine runs the take-off up to its first yield. The jewelry button is then reset
        // at once rather than after the take-off completes.
        StartCoroutine(TryOffCloth(itemStaticData));
        m_JewelryGroup.ResetJewelryItem((StaticData.EItemType)itemStaticData.Type);
    }
    
    private IEnumerator TryOffCloth(StaticData.ItemStaticData itemStaticData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOffCloth(itemStaticData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateRole()
    {
        // Reuses an existing preview player. A new one is created from the main player's attribute
        // data.
        if (m_Player == null)
        {
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        }

        
        // 试穿服务器数据
        // 界面中央的ic是换来换去的，所以我们不能写死判断条件
        List<string> currentList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        for (int i = 0; i < currentList.Count; i++) 
        {
            bool isClothType = System.Enum.IsDefined(typeof(StaticData.EItemType), currentList[i]);
            if (isClothType)
            {
                // 根据衣服类型得到角色衣服id
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(currentList[i]);
                // 根据衣服id得到衣服静态数据
                StaticData.ItemStaticData itemData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(itemId);
                if (itemData != null)
                {
                    // Logic-only dressing, done before CreatePlayerPhysic below. OnResumeBtnClick
                    // uses the coroutine TryOnCloth on a built model instead.
                    m_Player.RoleFitting.TryOnClothLogic(itemData);
                }
            }
        }

        // 饰品按钮状态重置
        ResetAllJewelryBtn(m_Player);

        // The camera and animations both act on the player object, so building it must finish
        // first.
        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 创建摄像机
        CreateCamera();

        // 加载动画
        itor = AnimationLoader.LoadMoMoMallAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        // 添加动画
        AddMoMoMallAnimation();

        // 播放站立动画
        if (!IsInvoking("PlayStandAnimation"))
        {
            // IsInvoking stops a second loop from starting. The first stand plays after 3 s, then
            // every 30 s. The method is looked up by its name string, so a rename of
            // PlayStandAnimation stops it without an error.
            InvokeRepeating("PlayStandAnimation", 3f, 30f);
        }
    }

    /// <summary>
    /// 创建摄像机
    /// </summary>
    private void CreateCamera()
    {
        // 关闭原先的RawImage
        m_ModelView.gameObject.SetActive(false);

        // Framing comes from the two corner transforms. The background has zero alpha, so only the
        // model draws over the UI.
        Camera camera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position);
        m_Player.transform.position = UiPlayerModelPos.DanceGroupMallPos;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        camera.rect = new Rect(0f, 0f, 1f, 1f);

        // Setting this target is what tells InitDanceGroupMall that the preview already exists.
        m_FittingZoom.TargetPlayer = m_Player;

        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // Created once from the RawImage rect size, with fractions dropped and 4x anti-aliasing.
        // Later camera builds reuse it.
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 4);
        }
        camera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;

        m_ModelView.gameObject.SetActive(true);
    }

    /// <summary>
    /// 添加试穿动画
    /// </summary>
    private void AddMoMoMallAnimation()
    {
        // IsBoy selects the clip set for each of the four try-on animations. The stand action is
        // added last.
        m_Player.RoleAni.AddTryOnAnimation1(m_Player.PlayerAttr.AttrData.IsBoy());
        m_Player.RoleAni.AddTryOnAnimation2(m_Player.PlayerAttr.AttrData.IsBoy());
        m_Player.RoleAni.AddTryOnAnimation3(m_Player.PlayerAttr.AttrData.IsBoy());
        m_Player.RoleAni.AddTryOnAnimation4(m_Player.PlayerAttr.AttrData.IsBoy());
        m_Player.RoleAni.AddStandAction();
    }

    private void PlayTryOnAnimation1()
    {
        m_Player.RoleAni.PlayTryOnAnimation1();
        // Stand returns 10 s after a try-on and repeats every 20 s. OnTryOnCloth calls
        // CancelInvoke before each of these, so schedules do not stack.
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation2()
    {
        m_Player.RoleAni.PlayTryOnAnimation2();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation3()
    {
        m_Player.RoleAni.PlayTryOnAnimation3();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayTryOnAnimation4()
    {
        m_Player.RoleAni.PlayTryOnAnimation4();
        InvokeRepeating("PlayStandAnimation", 10f, 20f);
    }

    private void PlayStandAnimation()
    {
        m_Player.RoleAni.PlayStandAction();
    }
}
