/*
 * Shows a star-light exchange panel: a grid of exchangeable items with their star costs, the
 * player's current star-light count, a countdown to a close time, and a live preview of a copy of
 * the main player's character drawn into a RawImage. ShowView fills the grid, starts a
 * once-per-second countdown and launches CreateRole, which builds the preview player, dresses it
 * from the main player's attributes and points a UI camera at a render texture. Clicking a grid
 * item tries that item on the preview model, and the exchange button checks star light before
 * opening a lazily created exchange box. OnDisable tears down the preview player, the countdown,
 * the notification listener and the texture binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceExgView : MonoBehaviour
{
    [SerializeField] private ItemBagJewelryGroup m_JewelryGroup;
    /// <summary>
    /// Prefab cloned by CreateOrReuseItem for each grid slot beyond the current pool size.
    /// </summary>
    [SerializeField] private GameObject m_ExgItemPreb;
    [SerializeField] private GameObject m_Grid;
    /// <summary>
    /// Prefab instantiated at most once, by the ExgBox getter.
    /// </summary>
    [SerializeField] private GameObject m_ExgBoxPreb;
    [SerializeField] private Text m_StarCountText;
    [SerializeField] private Text m_LeftTimeText;
    /// <summary>
    /// World positions of this corner and m_BottomRightShowModel are passed to CreateUIRoleCamera
    /// to frame the preview.
    /// </summary>
    [SerializeField] private Transform m_TopLeftShowModel;
    [SerializeField] private Transform m_BottomRightShowModel;
    [SerializeField] private FittingZoom m_FittingZoom;
    [SerializeField] private RawImage m_ModelView;

    /// <summary>
    /// Pool of grid items; entries are reused by index across ShowView calls and are never removed,
    /// and surplus entries are only hidden.
    /// </summary>
    private readonly List<StarDanceExgItem> m_ItemList = new List<StarDanceExgItem>();

    /// <summary>
    /// Preview-only player built from the main player's attribute data on the first CreateRole run;
    /// OnDisable destroys it.
    /// </summary>
    private GamePlayer m_Player;
    private RenderTexture m_RenderTexture;
    private StarDanceExgBox m_ExgBox;
    /// <summary>
    /// Seconds remaining until the close time, decremented once per CountDown tick.
    /// </summary>
    private int m_LeftTime;

    /// <summary>
    /// Instantiates the exchange box under this view on first use, with zero anchored position and
    /// zero sizeDelta, and caches it for later calls.
    /// </summary>
    public StarDanceExgBox ExgBox
    {
        get
        {
            if (m_ExgBox == null)
            {
                GameObject boxObj = (GameObject)Instantiate(m_ExgBoxPreb);
                boxObj.transform.SetParent(transform);
                boxObj.transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                boxObj.transform.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                boxObj.transform.localScale = Vector3.one;
                m_ExgBox = boxObj.GetComponent<StarDanceExgBox>();
            }
            return m_ExgBox;
        }
    }

    /// <summary>
    /// Entries in itemList and starCountList are paired by index, so their lengths must match; on a
    /// mismatch only an error is logged and the view is left unchanged.
    /// </summary>
    public void ShowView(List<ItemAddInfo> itemList, List<int> starCountList, DateTime closeTime)
    {
        if (itemList.Count == starCountList.Count)
        {
            SetViewVisible(true);
            m_StarCountText.text = ActivityLogic.Instance.GetActivityData().StarDanceData.CurStarLight.ToString();
            // Example: a close time 90.4 seconds away gives 90, and a close time already past
            // gives a negative value, which CountDown cancels on its first tick.
            m_LeftTime = (int)closeTime.Subtract(DateTime.Now).TotalSeconds;
            // Cancelling first stops repeated ShowView calls from stacking several CountDown
            // invocations that would each decrement the same timer.
            CancelInvoke("CountDown");
            // With a zero delay the first tick runs immediately, so the label starts one second
            // below the computed remainder, e.g. 90 shows as 00:01:29.
            InvokeRepeating("CountDown", 0f, 1f);
            StartCoroutine(CreateRole());
            m_JewelryGroup.OnJewelryItemClickAction = OnClickJewelryBtn;

            // Both counts are read before CreateOrReuseItem grows m_ItemList, so HideUselessItem
            // compares the new item count with the old pool size.
            int itemCount = itemList.Count;
            int elemCount = m_ItemList.Count;

            CreateOrReuseItem(itemList, starCountList);
            HideUselessItem(elemCount, itemCount);
        }
        else
        {
            Debug.LogError("ExchangeView data invalid !");
        }
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// Resets the preview to the player's own outfit: InitClothInfo restores the clothing, each of
    /// the four jewelry slots is cleared if its shown item is no longer worn, the slots are
    /// refilled from the main player's attributes, and the preview physics is rebuilt on the UI
    /// layer.
    /// </summary>
    public void OnResetBtnClick()
    {
        m_Player.RoleFitting.InitClothInfo();
        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Ear)))
        {
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Ear);
        }

        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Neck)))
        {
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Neck);
        }

        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_LeftFinger)))
        {
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_LeftFinger);
        }

        if (!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_RightFinger)))
        {
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_RightFinger);
        }

        // Keys are copied into a list before iterating, and only keys whose text matches an
        // EItemType member name are read as equipped item ids, in the same way as CreateRole.
        List<string> keys = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (Enum.IsDefined(typeof(EItemType), keys[i]))
            {
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(keys[i]);
                ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if (itemData != null)
                {
                    m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
                }
            }
        }

        // Runs on GameMain.maingame's coroutine runner rather than on this component.
        GameMain.maingame.StartCoroutine(m_Player.CreatePlayerPhysic(EGameLayer.Player_UI));
    }

    /// <summary>
    /// Reuses pooled items by index and instantiates new ones under m_Grid only past the end of the
    /// pool; each item is renamed after its item id and given its index, item data, star cost and
    /// this view. Example: a pool of 3 with 5 items reuses entries 0 to 2 and creates 3 and 4.
    /// </summary>
    private void CreateOrReuseItem(List<ItemAddInfo> itemInfoList, List<int> pointsList)
    {
        int elemCount = m_ItemList.Count;
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            StarDanceExgItem item;
            if (i < elemCount)
            {
                item = m_ItemList[i];
            }
            else
            {
                GameObject itemObj = (GameObject)Instantiate(m_ExgItemPreb);
                itemObj.transform.SetParent(m_Grid.transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                item = itemObj.GetComponent<StarDanceExgItem>();
                m_ItemList.Add(item);
            }

            // Guards against a prefab instance that has no StarDanceExgItem component.
            if (item != null)
            {
                item.name = "ExgItem" + itemInfoList[i].ItemId;
                item.InitItem(i, itemInfoList[i], pointsList[i], this);
            }
        }
    }

    /// <summary>
    /// Hides pool entries from itemCount up to elemCount; for example, a pool of 5 shown with 3
    /// items hides entries 3 and 4, and nothing happens when the pool is not larger.
    /// </summary>
    private void HideUselessItem(int elemCount, int itemCount)
    {
        if (itemCount < elemCount)
        {
            for (int i = itemCount; i < elemCount; i++)
            {
                StarDanceExgItem item = m_ItemList[i];
                item.SetViewVisible(false);
            }
        }
    }

    /// <summary>
    /// A click on the already selected item does nothing; otherwise selection becomes exclusive to
    /// the clicked item across the whole pool.
    /// </summary>
    public void OnItemClick(StarDanceExgItem item)
    {
        if (!item.IsSelected)
        {
            int index;

            for (index = 0; index < m_ItemList.Count; index++)
            {
                m_ItemList[index].IsSelected = m_ItemList[index] == item ? true : false;
            }

            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(item.ItemInfo.ItemId);
            // Items without static data, or whose type is not equipment, only change the
            // selection.
            if (itemData != null && ItemTypeFilter.IsEquip((EItemType)itemData.Type))
            {
                // Jewelry types from Jewelry_Ear to Jewelry_RightFinger are always tried on and
                // never taken off here; other equipment toggles, so a worn item is removed and an
                // unworn one is put on.
                if (itemData.Type >= (int)EItemType.Jewelry_Ear && itemData.Type <= (int)EItemType.Jewelry_RightFinger)
                {
                    StartCoroutine(TryOnCloth(itemData));
                }
                else
                {
                    if (m_Player.RoleFitting.IsOnCloth(itemData))
                    {
                        StartCoroutine(TryOffCloth(itemData));
                    }
                    else
                    {
                        StartCoroutine(TryOnCloth(itemData));
                    }
                }
            }
        }
    }

    /// <summary>
    /// A cost above the current star light shows a tip box and stops, while an equal cost is
    /// allowed; otherwise the exchange box receives the item's id, count and duration with the
    /// cost.
    /// </summary>
    public void OnExgBtnClick(int index, int starCount, ItemAddInfo itemInfo)
    {
        if (starCount > ActivityLogic.Instance.GetActivityData().StarDanceData.CurStarLight)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Activity_StarDanceNotEnoughLight"), string.Empty, null));
            return;
        }

        ExgBox.ShowView(index, itemInfo.ItemId, itemInfo.ItemCount, itemInfo.ItemDuration, starCount);
    }

    private void OnClickJewelryBtn(ItemStaticData itemInfo)
    {

    }

    /// <summary>
    /// Steps RoleFitting's enumerator by hand, one step per frame, then shows the tried-on item in
    /// the jewelry group slot for its type.
    /// </summary>
    private IEnumerator TryOnCloth(ItemStaticData itemData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOnCloth(itemData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }

        m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
    }

    /// <summary>
    /// Same stepping as TryOnCloth, but afterwards clears the jewelry group slot for the item's
    /// type with null.
    /// </summary>
    private IEnumerator TryOffCloth(ItemStaticData itemData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOffCloth(itemData, EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }

        m_JewelryGroup.SetJewelry((EItemType)itemData.Type, null);
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Builds the preview. It creates the player only once, fills the jewelry slots from the main
    /// player's attributes and steps CreatePlayerPhysic one frame per step. It then frames a camera
    /// between the two corner transforms, places the model at the fixed UI position and renders it
    /// into a texture sized to the RawImage.
    /// </summary>
    private IEnumerator CreateRole()
    {
        if (m_Player == null)
        {
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);
        }

        List<string> keys = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (Enum.IsDefined(typeof(EItemType), keys[i]))
            {
                int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(keys[i]);
                ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if (itemData != null)
                {
                    m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
                }
            }
        }

        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI);
        while (itor.MoveNext())
        {
            yield return null;
        }

        Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);
        m_Player.transform.position = UiPlayerModelPos.StarDanceExgViewPos;
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        // A fully transparent clear colour lets the RawImage show only the model over whatever
        // lies behind it.
        roleCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        // The camera covers its whole viewport, so the full render texture is filled.
        roleCamera.rect = new Rect(0, 0, 1, 1);
        m_FittingZoom.TargetPlayer = m_Player;
        m_Player.RoleAni.PlayerJustStand();

        Vector2 imageSize = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // The texture is taken from the temporary pool with antiAliasing 4; OnDisable releases it
        // but keeps the reference, so later calls reuse the same object.
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary((int)imageSize.x, (int)imageSize.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }

        roleCamera.targetTexture = m_RenderTexture;
        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // While the view is enabled, each star dance notification refreshes the star-light count.
        EventManager.AddL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHandleGetStarDanceNtf);
    }

    /// <summary>
    /// Disabling is the teardown point: the countdown stops, the preview player is destroyed and
    /// the RawImage no longer shows the texture.
    /// </summary>
    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityStarDanceNtf", OnHandleGetStarDanceNtf);
        CancelInvoke("CountDown");
        GamePlayer.DestoryGamePlayer(m_Player);
        m_ModelView.texture = null;
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }

        m_JewelryGroup.ReleaseJewelryAtlas();
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, each padded to two digits, with hours of 10
    /// or more printed unpadded. Example: 3725 gives minutes 62, then hour 1 and minute 2, so
    /// "01:02:05".
    /// </summary>
    private string FormatTime(int time)
    {
        int hour = 0;
        int minute = 0;
        int second = 0;
        if (time >= 60)
        {
            second = time % 60;
            minute = time / 60;
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
        }
        else
        {
            second = time;
        }

        return (hour >= 10 ? hour.ToString() : hour.ToString("D2")) + ":" + minute.ToString("D2") + ":" + second.ToString("D2");
    }

    /// <summary>
    /// Example: from 1 the tick shows 00:00:00; the next tick reaches -1 and cancels the repeat,
    /// leaving 00:00:00 on screen.
    /// </summary>
    private void CountDown()
    {
        m_LeftTime--;
        if (m_LeftTime < 0)
        {
            CancelInvoke("CountDown");
            return;
        }

        m_LeftTimeText.text = FormatTime(m_LeftTime);
    }

    private void OnHandleGetStarDanceNtf()
    {
        m_StarCountText.text = ActivityLogic.Instance.GetActivityData().StarDanceData.CurStarLight.ToString();
    }
}
