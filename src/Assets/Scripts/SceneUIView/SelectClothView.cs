/*
 * Runs the couple date outfit picker. It shows a countdown to the activity's end and builds a
 * preview copy of the main player rendered into a RawImage. The user can try on each outfit's VIP
 * reward items, and the chosen outfit is sent to the server. Enabling the view recreates the
 * preview and subscribes to the select response; disabling it destroys the preview player,
 * releases its texture and unsubscribes. A select response takes the player to the dance lobby,
 * and the cart button fills the shopping cart with the mall goods for the selected outfit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class SelectClothView : MonoBehaviour {

    [SerializeField] private Button                        m_SelectClothBtn;
    [SerializeField] private RectTransform m_ItemContainer;
    [SerializeField] private SelectClothItem               m_SelectClothItemPrefab;
    [SerializeField] private Text                                m_TimeText;

    [SerializeField] private Transform     					   m_TopLeftShowModel;        // 左上展示点
    [SerializeField] private Transform     					   m_BottomRightShowModel;    // 右下展示点

    [SerializeField] private FittingZoom                         m_FittingZoom;
    [SerializeField] private RawImage                            m_ModelView;

    private float m_CurTime = 0f;
    private GamePlayer m_Player;
    private RenderTexture m_RenderTexture;

    /// <summary>
    /// Outfit items are keyed by config key. m_CurSelectClothId holds the selected key, or -1 when
    /// nothing is chosen.
    /// </summary>
    private Dictionary<int, SelectClothItem> m_Items = new Dictionary<int, SelectClothItem>();
    private int m_CurSelectClothId = -1;

    void Update()
    {
        // Updates the countdown text at most once a second.
        if (Time.time - m_CurTime > 1)
        {
            m_CurTime = Time.time;
            TimeSpan subValue = ActivityLogic.Instance.GetActivityData().CoupleDateData.EndTime - ServerTime.Instance.CurServerTime;

            // Past the end time the countdown stays at 00:00:00 instead of going negative.
            if (subValue <= TimeSpan.Zero)
            {
                subValue = TimeSpan.Zero;
            }

            // Hours use TotalHours so whole days are folded in: 1 day, 3 hours, 5 minutes and 9
            // seconds shows as 27:05:09.
            m_TimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)subValue.TotalHours, subValue.Minutes, subValue.Seconds);
        }
    }

    void OnEnable()
    {
        ResetUI();

        EventManager.AddL2UEventListener<int>("L2U_PlayerSelectClothes2DateRsp", OnHandleSelectClothes2DateRsp);
    }

    void OnDisable()
    {
        HideUI();

        EventManager.RemoveL2UEventListener<int>("L2U_PlayerSelectClothes2DateRsp", OnHandleSelectClothes2DateRsp);
    }

    /// <summary>
    /// InitUI is to be called once, because Dictionary.Add throws if a key is already present.
    /// </summary>
    public void InitUI(Dictionary<int, ActivityCoupleDateClothesConf> dict)
    {
        foreach (var pair in dict)
        {
            GameObject gObj = Instantiate(m_SelectClothItemPrefab.gameObject) as GameObject;
            SelectClothItem item = gObj.GetComponent<SelectClothItem>();
            item.RefreshUI(pair.Value);

            m_Items.Add(pair.Key, item);

            item.transform.SetParent(m_ItemContainer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            item.OnSelectAction = OnSelectClothItem;
        }
    }

    private void ResetUI()
    {
        m_ModelView.gameObject.SetActive(false);
        StartCoroutine(CreateRole());
        // CreateRole runs as a coroutine, so the model view stays hidden until it finishes, while
        // the selection is cleared at once.
        m_CurSelectClothId = -1;
    }

    private void HideUI()
    {
        if (m_Player != null)
        {
            GamePlayer.DestoryGamePlayer(m_Player);
            m_Player = null;
        }

        m_ModelView.texture = null;
        // The texture is released but the reference is kept, so the next CreateRole reuses the
        // same RenderTexture object.
        if (m_RenderTexture != null)
            m_RenderTexture.Release();
    }

    public void RefreshView(bool hasSelected)
    {
        // Once an outfit has been chosen, the select button stays disabled.
        m_SelectClothBtn.interactable = !hasSelected;
    }

    public void OnClickSelectClothBtn()
    {
        if (m_CurSelectClothId == -1)
        {
            CommonUI.Instance.BubbleTips.Push("Try a set you like!", false);
            return;
        }

        PlayerSelectClothes2DateReq msg = new PlayerSelectClothes2DateReq();
        msg.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.CoupleDate);
        msg.id = m_CurSelectClothId;

        ClientNet.SendMessage(msg);

        // Waits for the select-clothes response id; the matching event then calls
        // OnHandleSelectClothes2DateRsp.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_RSP);
    }

    public void OnClickQuitBtn()
    {
        UIManager.ShowUISync(EWndID.UI_World, null, EWndID.UI_CoupleDate);
    }

    public void OnShowShoppingCart()
    {
        if (m_CurSelectClothId == -1)
        {
            CommonUI.Instance.BubbleTips.Push("Try a set you like!", false);
            return;
        }

        if (!m_Items.ContainsKey(m_CurSelectClothId))
            return;

        // The cart is emptied first so that it holds only the selected outfit's goods. Reward
        // items with no mall good are skipped.
        ShoppingCartData.Instance.ClearAllCartGood();
 
        SelectClothItem item = m_Items[m_CurSelectClothId];
        for (int i = 0; i < item.VipRewardItems.Count; i++)
        {
            MomoGoods good = MomoMallData.Instance.GetMomoGoodByItemId(item.VipRewardItems[i].ItemStaticData.Id);
            if (good != null)
            {
                ShoppingCartData.Instance.AddCartGood(good.Id);
            }
        }

        List<CartGood> cartGoodList = ShoppingCartData.Instance.GetCartGoodList();
        // Each cart good is flagged as equipped when the preview player is currently wearing it.
        for (int i = 0; i < cartGoodList.Count; i++)
        {
            if (m_Player.RoleFitting.IsOnCloth(cartGoodList[i].itemStaticData))
                cartGoodList[i].IsEquiped = true;
            else
                cartGoodList[i].IsEquiped = false;
        }

        UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.MallCart);
    }

    private void OnHandleSelectClothes2DateRsp(int id)
    {
        // The returned id is not used; any select response leads to the dance lobby.
        GotoDanceLobby();
    }

    private void GotoDanceLobby()
    {
        GamePlayer.MainPlayer.DestroyUIFaceCamera();

        SceneLogic.Instance.JoinLobbyReq(Protocols.ESceneTypeDef.DanceLobby, false);
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.DANCELOBBY;

        UIManager.ShowUISync(EWndID.UI_DanceLobby, null, EWndID.UI_CoupleDate);
    }

    private void OnSelectClothItem(int id)
    {
        // Clicking the current selection again does nothing, so the try-on is not restarted.
        if (m_CurSelectClothId == id)
            return;

        m_CurSelectClothId = id;
        if (m_Items.ContainsKey(id))
        {
            SelectClothItem item = m_Items[id];
            List<ItemStaticData> items = new List<ItemStaticData>();
            for (int i = 0; i < item.VipRewardItems.Count; i++)
            {
                items.Add(item.VipRewardItems[i].ItemStaticData);
            }

            StartCoroutine(TryOnClothes(items.ToArray()));
        }
    }

    IEnumerator CreateRole()
    {
        if (m_Player == null)
        {
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        }

        // Only attribute keys that are EItemType names are treated as worn item ids, and those
        // items are put on the preview player before it is built.
        List<string> keyStringList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);

        for (int i = 0; i < keyStringList.Count; ++i)
        {
            if (Enum.IsDefined(typeof(EItemType), keyStringList[i]))
            {
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(keyStringList[i]);
                ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if (null != itemData)
                {
                    m_Player.RoleFitting.TryOnClothLogic(itemData);
                }
            }
        }

        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        // The physical model is built by stepping its enumerator once per frame.
        while (itor.MoveNext())//等待人物创建完成。
            yield return null;

        // The camera frames the area between the two show points and clears to fully transparent,
        // so only the model shows over the UI. It renders to the whole viewport.
        Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI); //创建UI人物
        m_Player.transform.position = UiPlayerModelPos.CoupleDateSelectClothViewPos;
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);
        roleCamera.rect = new Rect(0, 0, 1, 1);

        m_FittingZoom.TargetPlayer = m_Player;
        m_Player.RoleAni.PlayerJustStand();

        Vector2 size = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // The texture is sized from the RawImage rect only once; later calls keep the first
        // texture even if the rect changes.
        if (m_RenderTexture == null)
            m_RenderTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);

        roleCamera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    IEnumerator TryOnClothes(ItemStaticData[] items)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOnClothes(items, EGameLayer.Player_UI);
        // Steps the fitting enumerator once per frame until it finishes.
        while (itor.MoveNext())
            yield return null;
    }
}
