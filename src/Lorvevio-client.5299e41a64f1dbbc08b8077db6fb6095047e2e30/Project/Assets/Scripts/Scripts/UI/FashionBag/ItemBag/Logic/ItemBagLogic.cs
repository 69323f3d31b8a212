/*
 * Keeps the client-side copy of the player's bag, their default outfits for each sex and their
 * saved outfit groups, and keeps all three in step with server messages. Server replies arrive
 * through the handlers registered in RegistLogicMsg. Those handlers rebuild or patch
 * m_BagItemInfo, the "new" id list and m_CollocationDict, then broadcast L2U events so the UI can
 * refresh. Stackable items are stored split into stacks of at most BagMaxStackCount, so the same
 * item id can occupy several list entries. Every lookup and count method therefore either returns
 * the first matching stack or sums across all of them.
 */
using UnityEngine;
using System.Collections;
using Protocols;
using Protocols.Error;
using StaticData;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton; all bag state lives in the instance fields below, so dropping the
/// instance drops all cached bag data.
/// </summary>
public class ItemBagLogic : LogicModule
{
    private static ItemBagLogic s_Instance = null;

    /// <summary>
    /// Default male outfit: item type (slot) to item id, filled by UpdateDefaultEquip and read by
    /// GetDefaultClothEquip.
    /// </summary>
    private readonly Dictionary<EItemType, int> m_DefaultMaleEquip = new Dictionary<EItemType, int>();
    /// <summary>
    /// <Equip Portion,count>
    /// </summary>
    private readonly Dictionary<EItemType, int> m_DefaultFemaleEquip = new Dictionary<EItemType, int>();
    /// <summary>
    /// Bag contents grouped by item type; each list holds stacks, so one stackable item id with
    /// count 25 and stack limit 10 appears as three entries (10, 10, 5).
    /// </summary>
    private readonly Dictionary<EItemType, List<BasicItem>> m_BagItemInfo = new Dictionary<EItemType, List<BasicItem>>();

    /// <summary>
    /// Ids of items to flag as new in the bag UI; filled by AddItem and by count increases in
    /// UpdateItemGrid, emptied by a full item list reload.
    /// </summary>
    private readonly List<int> m_TheNewestList = new List<int>();
    /// <summary>
    /// Saved outfit groups keyed by group id, replaced wholesale by InitCollocations and patched by
    /// UpdateCollocation.
    /// </summary>
    private readonly Dictionary<int, Collocation> m_CollocationDict = new Dictionary<int, Collocation>();

    private ItemBagLogic()
    {
    }

    public static ItemBagLogic Instance
    {
        // Creates the instance on first access; after ClearLogicData sets it to null, the next
        // access builds a fresh empty one.
        get { return s_Instance ?? (s_Instance = new ItemBagLogic()); }
    }

    #region sync server part

    /// <summary>
    /// Binds each server protocol id to its handler, so incoming bag, outfit-group, item-use, equip
    /// and gift replies are routed here.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_LIST_RSP, OnHandleItemListRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_UPDATE_NTF, OnHandleItemUpdateNtf);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_GET_CLOTHES_GROUP_RSP, OnHandleGetAllClothGroupRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_SAVE_CLOTHES_GROUP_RSP, OnHandleSaveClothGroupRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_USE_RSP, OnHandleItemUseRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_ADD_NTF, OnHandleItemAddNtf);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_EQUIP_MULTI_RSP, OnHandleEquipMultiRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_PLAYER_GIFT_REWARD_RSP, OnHandlePlayerGiftRewardRsp);
        AttachLogicMsgProcesser((UInt16)ProtoID.CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_RSP, OnHandleChangeClothesGroupNameRsp);
    }

    /// <summary>
    /// Empties every cache and drops the singleton; code still holding the old instance keeps a
    /// cleared object that no handler will update again.
    /// </summary>
    public override void ClearLogicData()
    {
        base.ClearLogicData();

        m_DefaultMaleEquip.Clear();
        m_DefaultFemaleEquip.Clear();
        m_TheNewestList.Clear();
        m_BagItemInfo.Clear();
        m_CollocationDict.Clear();

        // Setting the static to null makes the next Instance call return a new object, not this
        // cleared one.
        s_Instance = null;
    }

    /// <summary>
    /// Merges into the existing default tables without clearing them first, so a second call
    /// overwrites matching slots but keeps slots it does not mention.
    /// </summary>
    public void InitDefaultEquip(Dictionary<int, int> maleCloth, Dictionary<int, int> femaleCloth)
    {
        UpdateDefaultEquip(ESex.Male, maleCloth);
        UpdateDefaultEquip(ESex.Female, femaleCloth);
    }

    /// <summary>
    /// Returns the default item id for a slot, or -1 when the slot has no default; an unknown sex
    /// logs two errors before returning -1.
    /// </summary>
    public int GetDefaultClothEquip(EItemType itemType, ESex sex)
    {
        if (sex == ESex.Male)
        {
            if (m_DefaultMaleEquip != null && m_DefaultMaleEquip.ContainsKey(itemType))
            {
                return m_DefaultMaleEquip[itemType];
            }
        }
        else if (sex == ESex.Female)
        {
            if (m_DefaultFemaleEquip != null && m_DefaultFemaleEquip.ContainsKey(itemType))
            {
                return m_DefaultFemaleEquip[itemType];
            }
        }
        else
        {
            Debug.LogError("Invalid sex!!");
        }

        Debug.LogError("have not get the default cloth, the part is :" + itemType);
        return -1;
    }

    /// <summary>
    /// Returns a copy, so callers may modify it without touching the cached defaults; an unknown
    /// sex gets an empty dictionary.
    /// </summary>
    public Dictionary<EItemType, int> GetAllDefaultClothEquips(ESex sex)
    {
        if (sex == ESex.Male)
        {
            return new Dictionary<EItemType, int>(m_DefaultMaleEquip);
        }
        else if (sex == ESex.Female)
        {
            return new Dictionary<EItemType, int>(m_DefaultFemaleEquip);
        }

        return new Dictionary<EItemType, int>();
    }

    /// <summary>
    /// Scans every type list and returns the first stack with this id, so for split stacks the
    /// result carries only that one stack's count.
    /// </summary>
    public BasicItem GetItem(int itemId)
    {
        //根据ID查找物品以及物品分类
        foreach (var item in m_BagItemInfo)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i].m_nId == itemId)
                    return item.Value[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Faster variant when the type is known; it searches only that type's stacks and likewise
    /// returns the first stack.
    /// </summary>
    public BasicItem GetItem(EItemType itemType, int itemId)
    {
        List<BasicItem> result;
        if (m_BagItemInfo.TryGetValue(itemType, out result))
        {
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].m_nId == itemId)
                {
                    return result[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Matches on the static data icon name within one type; the first stack whose icon matches is
    /// returned.
    /// </summary>
    public BasicItem GetItem(EItemType type, string iconName)
    {
        List<BasicItem> result;
        if (m_BagItemInfo.TryGetValue(type, out result))
        {
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].ItemInfo.Icon == iconName)
                {
                    return result[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up the item's type from static data, then sums every stack of that id; for stacks 10,
    /// 10 and 5 it returns 25. Unknown ids give 0.
    /// </summary>
    public int GetItemCount(int itemId)
    {
        int countResult = 0;
        ItemStaticData staticData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
        if (staticData != null)
        {
            EItemType type = (EItemType)staticData.Type;

            List<BasicItem> result;
            if (m_BagItemInfo.TryGetValue(type, out result))
            {
                for (int i = 0; i < result.Count; i++)
                {
                    if (result[i].m_nId == itemId)
                    {
                        countResult += result[i].m_nCount;
                    }
                }
            }
        }

        return countResult;
    }

    /// <summary>
    /// Same summing as GetItemCount(int) but trusts the caller's type instead of reading static
    /// data.
    /// </summary>
    public int GetItemCount(EItemType itemType, int itemId)
    {
        int countResult = 0;
        List<BasicItem> result;
        if (m_BagItemInfo.TryGetValue(itemType, out result))
        {
            for (int i = 0; i < result.Count; i++)
            {
                if (result[i].m_nId == itemId)
                {
                    countResult += result[i].m_nCount;
                }
            }
        }

        return countResult;
    }

    /// <summary>
    /// Returns a copy so callers can iterate while the new-item list changes.
    /// </summary>
    public List<int> GetAllNewestItems()
    {
        return new List<int>(m_TheNewestList);
    }

    /// <summary>
    /// Returns true only when the id was present; List.Remove drops just the first occurrence.
    /// </summary>
    public bool RemoveNewestItem(int itemId)
    {
        if (m_TheNewestList.Contains(itemId))
        {
            m_TheNewestList.Remove(itemId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 清除背包中的 new标签。
    /// </summary>
    public void ClearNewestItem()
    {
        m_TheNewestList.Clear();
    }

    /// <summary>
    /// Walks every type list and keeps each stack that JudgeDetailType accepts; stacks of one item
    /// stay separate entries in the result.
    /// </summary>
    public List<BasicItem> FilterItem(EBagFilterType filterType, EItemBagRightToggleType detailFilterType)
    {
        List<BasicItem> result = new List<BasicItem>();

        foreach (KeyValuePair<EItemType, List<BasicItem>> keyValue in m_BagItemInfo)
        {
            foreach (BasicItem item in keyValue.Value)
            {
                if (JudgeDetailType(filterType, detailFilterType, item))
                {
                    result.Add(item);
                }
            }
        }

        return result;
    }

    public Collocation GetCollocationById(int cId)
    {
        // Returns null for unknown group ids instead of throwing.
        if (m_CollocationDict.ContainsKey(cId))
        {
            return m_CollocationDict[cId];
        }
        return null;
    }

    public List<Collocation> GetAllCollocations()
    {
        return new List<Collocation>(m_CollocationDict.Values);
    }

    public List<int> GetAllCollocationIds()
    {
        return new List<int>(m_CollocationDict.Keys);
    }

    /// <summary>
    /// Checks the values (item ids) of every group's ClothDict, not the keys.
    /// </summary>
    public bool IsItemInAnyCollocations(int itemId)
    {
        foreach (var coolocation in m_CollocationDict)
        {
            foreach (KeyValuePair<int, int> cloth in coolocation.Value.ClothDict)
            {
                if (itemId == cloth.Value)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// On success, renames the group locally (cloth list left untouched) and tells the UI; on
    /// failure shows the server error text in an OK box.
    /// </summary>
    private void OnHandleChangeClothesGroupNameRsp(Protocol protocol)
    {
        ChangeClothesGroupNameRsp rsp = protocol.GetBody() as ChangeClothesGroupNameRsp;
        if (rsp != null)
        {
            if (rsp.errorCode == ErrorID.Success)
            {
                UpdateCollocation(rsp.req.clothesGroupId, rsp.req.groupName);
                EventManager.BroadcastL2UEvent("L2U_ItemBag_ChangeClothesGroupNameRsp", rsp.req.clothesGroupId, rsp.req.groupName);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString()), string.Empty));
            }
        }
    }

    /// <summary>
    /// Before storing, strips every entry whose key the server reported in dictErrors from the
    /// request's group dictionary, so the saved group holds only accepted items.
    /// </summary>
    private void OnHandleSaveClothGroupRsp(Protocol protocol)
    {
        SaveClothesGroupRsp rsp = protocol.GetBody() as SaveClothesGroupRsp;
        if (rsp != null)
        {
            Dictionary<int, int> dictClothesGroup = rsp.req.dictClothesGroup;
            if (dictClothesGroup != null)
            {
                Dictionary<int, ErrorID> dictErrors = rsp.dictErrors;
                if (dictErrors != null)
                {
                    foreach (int itemId in dictErrors.Keys)
                    {
                        if (dictClothesGroup.ContainsKey(itemId))
                        {
                            dictClothesGroup.Remove(itemId);
                        }
                        Debug.LogError("OnHandleSaveClothGroupRsp  error:" + dictErrors[itemId]);
                    }

                    // The failure box appears whenever dictErrors is non-null, after the loop has
                    // logged each error.
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ClothSaveFail"), string.Empty));
                }

                // Stores the request's own dictionary object (after removals) as the group's
                // ClothDict.
                UpdateCollocation(rsp.req.clothesGroupId, dictClothesGroup, rsp.req.clothesGroupName);
            }

            // Broadcast even when the request carried no cloth dictionary, in which case the
            // cached group is left unchanged.
            EventManager.BroadcastL2UEvent("L2U_ItemBag_SaveClothesGroupRsp", rsp.req.clothesGroupId, rsp.req.clothesGroupName);
        }
    }

    /// <summary>
    /// Replaces all cached outfit groups with the server's list, then notifies the UI.
    /// </summary>
    private void OnHandleGetAllClothGroupRsp(Protocol protocol)
    {
        GetClothesGroupRsp rsp = protocol.GetBody() as GetClothesGroupRsp;
        if (rsp != null)
        {
            InitCollocations(rsp.dictClothesGroup);
            EventManager.BroadcastL2UEvent("L2U_ItemBag_GetClothesGroupRsp");
        }
    }

    /// <summary>
    /// Full reload: the bag and the new-item list are cleared before the error check, so a failed
    /// response leaves the bag empty.
    /// </summary>
    private void OnHandleItemListRsp(Protocol protocol)
    {
        ItemListRsp rsp = protocol.GetBody() as ItemListRsp;
        if (rsp != null)
        {
            m_BagItemInfo.Clear();
            m_TheNewestList.Clear();
            if (rsp.errCode == ErrorID.Success && rsp.itemDatas != null)
            {
                for (int i = 0; i < rsp.itemDatas.Count; i++)
                {
                    // Each entry is one Base64 block holding a header and a run of items;
                    // Deserialize appends into m_BagItemInfo.
                    Deserialize(rsp.itemDatas[i]);
                }
            }
        }
    }

    /// <summary>
    /// Applies each changed grid in order through UpdateItemGrid, then passes the same list to UI
    /// listeners.
    /// </summary>
    private void OnHandleItemUpdateNtf(Protocol protocol)
    {
        ItemUpdateNtf rsp = protocol.GetBody() as ItemUpdateNtf;
        if (rsp != null)
        {
            List<GridItem> dataList = rsp.updateData;
            for (int i = 0; i < dataList.Count; ++i)
            {
                UpdateItemGrid(dataList[i]);
            }

            EventManager.BroadcastL2UEvent("L2U_ItemBag_ItemUpdateNtf", dataList);
        }
    }

    /// <summary>
    /// Handles newly granted items: shows a bubble tip per item, may dress the player in new
    /// clothing, hands chest and gift-package contents to the chest window, and closes the loading
    /// screen for recharges.
    /// </summary>
    private void OnHandleItemAddNtf(Protocol protocol)
    {
        ItemAddNtf ntf = protocol.GetBody() as ItemAddNtf;
        if (ntf != null)
        {
            var itemsNtf = ntf.listItems;
            
            // Roulette, star dance, daily activity, scratch lottery and chest grants skip the
            // per-item tips and auto try-on.
            if (ntf.actionSrc != EItemActionSrc.Roulette && ntf.actionSrc != EItemActionSrc.StarDance && ntf.actionSrc != EItemActionSrc.DailyActivity && ntf.actionSrc != EItemActionSrc.ScrapeLottery && ntf.actionSrc != EItemActionSrc.Chest)
            {
                if (itemsNtf != null && GamePlayer.MainPlayer != null && GamePlayer.MainPlayer.PlayerAttr != null)
                {
                    // Converts the raw grants to reward items filtered for the main player's sex;
                    // this branch runs only when the player and its attributes exist.
                    var itemList = Protocols.RewardItem.CreateAndFill(itemsNtf.Cast<ICommonGameItem>().ToList()).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
                    if (itemList != null)
                    {
                        List<ItemStaticData> toTryOnItems = new List<ItemStaticData>();
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            if (itemList[i].catalog == EItemCatalogues.Normal)
                            {
                                GameNormalItem newItem = (GameNormalItem)itemList[i];

                                ItemStaticData staticData = GlobalFunc.GetStaticDataById<ItemStaticData>(newItem.itemId);
                                if (staticData != null)
                                {
                                    // Props show a quantity tip; clothing, accessories and jewelry
                                    // show a duration tip and become try-on candidates.
                                    if (staticData.IsProps())
                                    {
                                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", staticData.Name, newItem.quantity.ToString()), false);
                                    }
                                    else if (staticData.IsCloth() || staticData.IsAccessory() || staticData.IsJewelry())
                                    {
                                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems2", staticData.Name, GlobalFunc.GetItemDurationStr(newItem.duration)), false);
                                        toTryOnItems.Add(staticData);
                                    }
                                }
                            }
                            else if (itemList[i].catalog == EItemCatalogues.Resource)
                            {
                                GameResourceItem newResItem = (GameResourceItem)itemList[i];
                                // Resource grants with a zero or negative count show no tip.
                                if (newResItem.ItemCount > 0)
                                {
                                    SpecialItemResStaticData staticData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(newResItem.ItemId);
                                    if (staticData != null)
                                    {
                                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", staticData.Res, newResItem.ItemCount.ToString()), false);
                                    }
                                }
                            }
                        }

                        // Try-on runs as a coroutine on the main game object, because fitting
                        // spans several frames.
                        if (ntf.needDressNow && toTryOnItems.Count > 0)
                        {
                            GameMain.maingame.StartCoroutine(TryOnClothes(toTryOnItems.ToArray()));
                        }
                    }
                }
            }

            // Chest and gift-package grants are appended to ChestList before the chest window
            // opens, so the window can read them through the draining getter.
            if (ntf.actionSrc == EItemActionSrc.Chest || ntf.actionSrc == EItemActionSrc.GiftPackage)
            {
                ChestList = ntf.listItems;
                UIManager.ShowUISync(EWndID.UI_Chest, null);
            }

            if (ntf.actionSrc == EItemActionSrc.Recharge)
            {
                LoadingControl.ShowLoading(false);
            }

		    // Sent for every add notification, whatever its source.
		    EventManager.BroadcastL2UEvent("L2U_ItemBag_ItemAddNtf");
	    }
    }

    /// <summary>
    /// Buffer of chest rewards waiting for the chest window to read them.
    /// </summary>
    private List<Protocols.ItemAddInfo> m_ChestList = new List<ItemAddInfo>();

    /// <summary>
    /// Reading drains the buffer: the getter returns a copy and empties the list, so a second read
    /// returns nothing.
    /// </summary>
    public List<Protocols.ItemAddInfo> ChestList
    {
        get
        {
            List<ItemAddInfo> temp = new List<ItemAddInfo>();
            temp.AddRange(m_ChestList);
            m_ChestList.Clear();
            return temp;
        }
        set
        {
            // The setter appends instead of replacing, so rewards from several notifications pile
            // up until read.
            for (int i = 0; i < value.Count; ++i)
            {
                m_ChestList.Add(value[i]);
            }
        }
    }

    /// <summary>
    /// Steps the fitting coroutine once per frame until it ends, then asks the server to equip
    /// whatever changed.
    /// </summary>
    private IEnumerator TryOnClothes(ItemStaticData[] items)
    {
        IEnumerator itor = GamePlayer.MainPlayer.RoleFitting.TryOnClothes(items, EGameLayer.Player);
        while (itor.MoveNext())
        {
            yield return null;
        }

        ItemEquipMultiReq req = new ItemEquipMultiReq()
        {
            dictChangedEquipment = GamePlayer.MainPlayer.RoleFitting.GetChangedEquipedItems(),
        };
        // Sends nothing if the fitting changed no slots; otherwise a wait indicator is started for
        // the equip response before the request is sent.
        if (req.dictChangedEquipment.Count > 0)
        {
            NetWaitControl.StartWaiting(ProtoID.CMD_ITEM_EQUIP_MULTI_RSP);
            ClientNet.SendMessage(req);
        }
    }

    /// <summary>
    /// Success notifies the UI; ItemCannotUse is silently ignored, and every other error shows its
    /// tip text.
    /// </summary>
    private void OnHandleItemUseRsp(Protocol protocol)
    {
        ItemUseRsp itemUseRsp = protocol.GetBody() as ItemUseRsp;
        if (itemUseRsp != null)
        {
            if (itemUseRsp.errCode == ErrorID.Success)
            {
                EventManager.BroadcastL2UEvent("L2U_ItemBag_ItemUseRsp");
            }
            else if (itemUseRsp.errCode != ErrorID.ItemCannotUse)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(itemUseRsp.errCode.ToString()), string.Empty));
            }
        }
    }

    /// <summary>
    /// Treats the request as successful only if every entry in dictErrorID is Success, or if there
    /// is no error map at all.
    /// </summary>
    private void OnHandleEquipMultiRsp(Protocol protocol)
    {
        ItemEquipMultiRsp rsp = protocol.GetBody() as ItemEquipMultiRsp;
        if (rsp != null)
        {
            bool hasError = false;
            if (rsp.dictErrorID != null)
            {
                foreach (var errorItem in rsp.dictErrorID)
                {
                    if (errorItem.Value != ErrorID.Success)
                    {
                        hasError = true;
                        break;
                    }
                }
            }
            if (!hasError)
            {
                // The success box is shown only while the bag window is open.
                if (UIManager.uimanager.IsUIShowing(EWndID.UI_ItemBag))
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ClothSaveSuccess"), string.Empty));
                }
            }
            // Both bag and mall listeners get the per-slot results and the requested changes,
            // whether or not errors occurred.
            EventManager.BroadcastL2UEvent("L2U_ItemBag_EquipMultiRsp", rsp.dictErrorID, rsp.req.dictChangedEquipment);
            EventManager.BroadcastL2UEvent("L2U_Mall_EquipMultiRsp", rsp.dictErrorID, rsp.req.dictChangedEquipment);
        }
    }

    /// <summary>
    /// Shows a bubble tip on success and an OK box with the error text otherwise; the bag itself is
    /// not changed here.
    /// </summary>
    private void OnHandlePlayerGiftRewardRsp(Protocol protocol)
    {
        PlayerGiftRewardRsp rsp = protocol.GetBody() as PlayerGiftRewardRsp;
        if (rsp != null)
        {
            if (rsp.errorCode == ErrorID.Success)
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_GiftRewardSuccess"), false);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString()), string.Empty));
            }
        }
    }

    #endregion

    #region private part

    /// <summary>
    /// Limits what BinaryFormatter may build from item data to int, the only type the header reads;
    /// any other type name throws.
    /// </summary>
    private sealed class ItemHeaderBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(int).FullName)
            {
                return typeof(int);
            }
            // The SerializationException leaves Deserialize and the rest of the item list
            // response.
            throw new SerializationException("Unexpected type in item data: " + typeName);
        }
    }

    /// <summary>
    /// Decodes one Base64 block: two BinaryFormatter ints (version, then item count), followed by
    /// that many items that BasicItem reads from the same stream.
    /// </summary>
    private void Deserialize(string data)
    {
        byte[] bytes = Convert.FromBase64String(data); ;
        BinaryFormatter binary = new BinaryFormatter();
        binary.Binder = new ItemHeaderBinder();

        using (MemoryStream ms = new MemoryStream(bytes))
        {
            // Both header ints must be read first, so the stream sits at the start of the first
            // item when the loop begins.
            int version = (int)binary.Deserialize(ms);
            int itemListCount = (int)binary.Deserialize(ms);

            for (int i = 0; i < itemListCount; i++)
            {
                BasicItem basicItem = new BasicItem();
                // BasicItem reads its own fields and leaves the stream at the next item; any
                // change to its layout shifts every item after it.
                basicItem.Deserialize(ms);
                // Items with no static data are logged and dropped, not stored.
                if (basicItem.ItemInfo != null)
                {
                    EItemType type = (EItemType)basicItem.ItemInfo.Type;
                    List<BasicItem> itemList;
                    if (m_BagItemInfo.TryGetValue(type, out itemList))
                    {
                        List<BasicItem> stackList = GetItemStackList(basicItem);
                        // The item is split into stacks before being stored, e.g. count 25 with
                        // limit 10 adds 10, 10 and 5.
                        itemList.AddRange(stackList);
                    }
                    else
                    {
                        //如果dictionary还没添加过该类型的物品列表，需要添加。
                        List<BasicItem> stackList = GetItemStackList(basicItem);
                        m_BagItemInfo.Add(type, stackList);
                    }
                }
                else
                {
                    Debug.LogError(basicItem.m_nId + " is not exsit in item.bytes");
                }
            }
        }
    }

    /// <summary>
    /// Accepts a slot-to-item-id map; entries are stored only when the item exists in static data
    /// and the slot key is a defined EItemType.
    /// </summary>
    private void UpdateDefaultEquip(ESex sex, Dictionary<int, int> clothDict)
    {
        if (clothDict != null)
        {
            foreach (var item in clothDict)
            {
                ItemStaticData cloth = GlobalFunc.GetStaticDataById<ItemStaticData>(item.Value);
                if (cloth != null)
                {
                    if (Enum.IsDefined(typeof(EItemType), item.Key))
                    {
                        // Picks the male table only for ESex.Male; any other sex value writes to
                        // the female table.
                        Dictionary<EItemType, int> eitemType = sex == ESex.Male ? m_DefaultMaleEquip : m_DefaultFemaleEquip;
                        if (!eitemType.ContainsKey((EItemType)item.Key))
                        {
                            eitemType.Add((EItemType)item.Key, item.Value);
                        }
                        else
                        {
                            eitemType[(EItemType)item.Key] = item.Value;
                        }
                    }
                    else
                    {
                        Debug.LogError("EItemType is not exist this :" + item.Key);
                    }
                }
                else
                {
                    // An id of 0 or below that has no static data is skipped without logging.
                    if (item.Value > 0)
                    {
                        Debug.LogError("item.bytes have not the item ,the item id:" + item.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits a stackable item into full stacks plus one remainder stack; e.g. count 25 and limit
    /// 10 give clones of 10 and 10, then the original object set to 5.
    /// </summary>
    private List<BasicItem> GetItemStackList(BasicItem item)
    {
        List<BasicItem> resultList = new List<BasicItem>();
        if (item.ItemInfo.StackType != 0)//可叠加类型
        {
            // Integer division gives the number of full stacks; count 20 with limit 10 gives 2,
            // and no remainder stack follows.
            int maxCount = item.Count / item.ItemInfo.BagMaxStackCount;
            for (int i = 0; i < maxCount; i++)
            {
                BasicItem newItem = (BasicItem)item.Clone();
                newItem.Count = item.ItemInfo.BagMaxStackCount;
                resultList.Add(newItem);
            }

            int lastCount = item.Count % item.ItemInfo.BagMaxStackCount;
            if (lastCount != 0)//还有剩余
            {
                // The remainder reuses the passed-in object, changing its Count, so callers that
                // keep that reference see the remainder count.
                BasicItem newItem = item;
                newItem.Count = lastCount;
                resultList.Add(newItem);
            }
        }
        else//不可叠加(不可能重复获取），直接添加到列表中
        {
            // Non-stackable items are stored as a single entry whatever their count; a count above
            // 1 is only logged.
            resultList.Add(item);

            if (item.Count > 1)
            {
                Debug.LogError("不可叠加（不可能重复获取）的物品 count大于0，error");
            }
        }
        return resultList;
    }

    /// <summary>
    /// Clears the cache first, but refills it only when the server sent exactly five groups; any
    /// other count leaves no groups at all.
    /// </summary>
    private void InitCollocations(Dictionary<int, ClothesGroupInfo> dictClothesGroup)
    {
        if (dictClothesGroup != null)
        {
            m_CollocationDict.Clear();
            List<int> ids = new List<int>(dictClothesGroup.Keys);
            if (ids.Count == 5)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    Collocation temp = new Collocation();
                    temp.Id = ids[i];
                    // Each group keeps the server's cloth dictionary object itself rather than a
                    // copy.
                    temp.ClothDict = dictClothesGroup[ids[i]].dictClothesGroup;
                    temp.Name = dictClothesGroup[ids[i]].clothesGroupName;
                    m_CollocationDict.Add(temp.Id, temp);
                }
            }
            else
            {
                Debug.LogError("Collocations count should be 5 !!!");
            }

        }
    }

    /// <summary>
    /// Replaces the cloth map only when one is given, and always sets the name; unknown group ids
    /// are logged and change nothing.
    /// </summary>
    private void UpdateCollocation(int groupId, Dictionary<int, int> clothDict, string collocationName)
    {
        if (m_CollocationDict.ContainsKey(groupId))
        {
            var coll = m_CollocationDict[groupId];
            if (clothDict != null)
            {
                // The old dictionary is emptied before the reference is swapped, so anyone holding
                // the old map sees it empty.
                coll.ClothDict.Clear();
                coll.ClothDict = clothDict;
            }
            coll.Name = collocationName;
        }
        else
        {
            Debug.LogError("Collocation id:" + groupId + "   is not exist in server");
        }
    }

    /// <summary>
    /// Rename-only path: passing null keeps the existing cloth map.
    /// </summary>
    private void UpdateCollocation(int groupId, string collocationName)
    {
        UpdateCollocation(groupId, null, collocationName);
    }

    /// <summary>
    /// For the All toggle the top filter picks a category (clothes, accessory, jewelry or props);
    /// every other toggle ignores filterType and matches one exact item type.
    /// </summary>
    private bool JudgeDetailType(EBagFilterType filterType, EItemBagRightToggleType detailFilterType, BasicItem item)
    {
        bool isKindValue = false;
        ItemStaticData itemInfo = item.ItemInfo;
        if (itemInfo != null)
        {
            EItemType type = (EItemType)itemInfo.Type;
            switch (detailFilterType)
            {
                case EItemBagRightToggleType.All:
                    if (filterType == EBagFilterType.Clothes)
                    {
                        isKindValue = ItemTypeFilter.IsCloth(type);
                    }
                    else if (filterType == EBagFilterType.Accessory)
                    {
                        isKindValue = ItemTypeFilter.IsAccessory(type);
                    }
                    else if (filterType == EBagFilterType.Jewelry)
                    {
                        isKindValue = ItemTypeFilter.IsJewelry(type);
                    }
                    else if (filterType == EBagFilterType.Props)
                    {
                        isKindValue = ItemTypeFilter.IsProps(type);
                    }
                    break;
                case EItemBagRightToggleType.Cloth_Hair:
                    isKindValue = type == EItemType.Cloth_Hair;
                    break;
                case EItemBagRightToggleType.Cloth_Coat:
                    isKindValue = type == EItemType.Cloth_Coat;
                    break;
                case EItemBagRightToggleType.Cloth_Pant:
                    isKindValue = type == EItemType.Cloth_Pant;
                    break;
                case EItemBagRightToggleType.Cloth_Suit:
                    isKindValue = type == EItemType.Cloth_Suit;
                    break;
                case EItemBagRightToggleType.Cloth_Shoes:
                    isKindValue = type == EItemType.Cloth_Shoes;
                    break;
                case EItemBagRightToggleType.Cloth_Hand:
                    isKindValue = type == EItemType.Cloth_Hand;
                    break;
                case EItemBagRightToggleType.Cloth_Head:
                    isKindValue = type == EItemType.Cloth_Head;
                    break;
                case EItemBagRightToggleType.Surface_Shirt:
                    isKindValue = type == EItemType.Surface_Shirt;
                    break;
                case EItemBagRightToggleType.Surface_Sock:
                    isKindValue = type == EItemType.Surface_Sock;
                    break;
                case EItemBagRightToggleType.Accessory_Arm:
                    isKindValue = type == EItemType.Accessory_Arm;
                    break;
                case EItemBagRightToggleType.Accessory_Face:
                    isKindValue = type == EItemType.Accessory_Face;
                    break;
                case EItemBagRightToggleType.Accessory_Hat:
                    isKindValue = type == EItemType.Accessory_Hat;
                    break;
                case EItemBagRightToggleType.Accessory_Hip:
                    isKindValue = type == EItemType.Accessory_Hip;
                    break;
                case EItemBagRightToggleType.Accessory_LeftCane:
                    isKindValue = type == EItemType.Accessory_LeftCane;
                    break;
                case EItemBagRightToggleType.Accessory_Leg:
                    isKindValue = type == EItemType.Accessory_Leg;
                    break;
                case EItemBagRightToggleType.Accessory_RightCane:
                    isKindValue = type == EItemType.Accessory_RightCane;
                    break;
                case EItemBagRightToggleType.Accessory_Shoulder:
                    isKindValue = type == EItemType.Accessory_Shoulder;
                    break;
                case EItemBagRightToggleType.Accessory_Wing:
                    isKindValue = type == EItemType.Accessory_Wing;
                    break;
                case EItemBagRightToggleType.Accessory_Wrist:
                    isKindValue = type == EItemType.Accessory_Wrist;
                    break;
                case EItemBagRightToggleType.Jewelry_Ear:
                    isKindValue = type == EItemType.Jewelry_Ear;
                    break;
                case EItemBagRightToggleType.Jewelry_LeftFinger:
                    isKindValue = type == EItemType.Jewelry_LeftFinger;
                    break;
                case EItemBagRightToggleType.Jewelry_RightFinger:
                    isKindValue = type == EItemType.Jewelry_RightFinger;
                    break;
                case EItemBagRightToggleType.Jewelry_Neck:
                    isKindValue = type == EItemType.Jewelry_Neck;
                    break;
                // Props are split by CanUse: value 1 counts as consumable, any other value as
                // other, and Props_Match items go only to Special.
                case EItemBagRightToggleType.Props_Consumable:
                    isKindValue = ItemTypeFilter.IsProps(type) && itemInfo.CanUse == 1;
                    break;
                case EItemBagRightToggleType.Props_Other:
                    isKindValue = ItemTypeFilter.IsProps(type) && itemInfo.CanUse != 1 &&  !(type == EItemType.Props_Match);
                    break;
                case EItemBagRightToggleType.Props_Special:
                    isKindValue = type == EItemType.Props_Match;
                    break;
                // An unknown toggle accepts nothing and logs the item's type.
                default:
                    isKindValue = false;
                    Debug.LogError(type);
                    break;
            }
        }
        else
        {
            // Items with no static data never pass any filter.
            Debug.LogError(item.m_nId);
        }
        return isKindValue;
    }

    /// <summary>
    /// Adds a newly seen item as stacks, creating its type list on first use, and marks the id as
    /// new.
    /// </summary>
    private void AddItem(GridItem gridItem)
    {
        if (gridItem != null)
        {
            BasicItem newItem = new BasicItem(gridItem);

            List<BasicItem> itemList;
            if (!m_BagItemInfo.TryGetValue((EItemType)newItem.ItemInfo.Type, out itemList))
            {
                itemList = new List<BasicItem>();
                m_BagItemInfo.Add((EItemType)newItem.ItemInfo.Type, itemList);
            }

            List<BasicItem> stackList = GetItemStackList(newItem);
            itemList.AddRange(stackList);
            m_TheNewestList.Add(newItem.m_nId);
        }
    }

    /// <summary>
    /// Syncs one server grid: an unseen item is added, a count of zero or less removes every stack,
    /// and any other count rebuilds the stacks from the new total.
    /// </summary>
    private void UpdateItemGrid(GridItem itemGrid)
    {
        int id = itemGrid.ItemId;
        ItemStaticData data = GlobalFunc.GetStaticDataById<ItemStaticData>(id);
        if (data != null)
        {
            // Looks the item up by the static data id in its type list; the result is the first
            // stack of that item.
            BasicItem curItem = GetItem((EItemType)data.Type, data.Id);
            if (curItem == null)
            {
                AddItem(itemGrid);
            }
            else
            {
                if (itemGrid.Count <= 0)
                {
                    RemoveItem(data.Type, itemGrid.ItemId);
                    RemoveNewestItem(itemGrid.ItemId);
                }
                else
                {
                    // Marks the item new when the incoming total exceeds the first stack's count;
                    // e.g. stacks 10, 10 and 5 with a new total of 28 compare 10 < 28.
                    if (curItem.Count < itemGrid.Count)
                    {
                        if (!m_TheNewestList.Contains(curItem.m_nId))
                        {
                            m_TheNewestList.Add(curItem.m_nId);
                        }
                    }
                    // All old stacks are removed before UpdateItem re-splits, so the old stacks
                    // and the new total never coexist; in the example the result is 10, 10 and 8.
                    RemoveItem(data.Type, itemGrid.ItemId);
                    UpdateItem(curItem, itemGrid);
                }
            }
        }
        else
        {
            Debug.LogError("UpdateItemGrid Error : " + id);
        }
    }

    /// <summary>
    /// Copies the server's count, timers and flags into the given object, then splits it into
    /// stacks and appends them to its type list.
    /// </summary>
    private void UpdateItem(BasicItem item, GridItem gridItem)
    {
        if (item != null)
        {
            item.Count = gridItem.Count;
            item.m_nLeftCDTime = gridItem.LeftCDTime;//物品CD时间，-1代表没有CD时间
            item.m_nLeftLiveTime = gridItem.LeftLiveTime;//物品剩余有效时间，-1代表永久，物品到期要消失
            item.m_IsEquiped = gridItem.isEquiped;
            item.m_IsExpired = gridItem.isExpired;
            item.ItemCreateTime = gridItem.CreateTime;
            item.ItemTimeoutLimit = gridItem.TimeoutLimit;
            item.ItemTimeoutRenew = gridItem.TimeoutRenew;

            List<BasicItem> itemList;
            if (!m_BagItemInfo.TryGetValue((EItemType)item.ItemInfo.Type, out itemList))
            {
                itemList = new List<BasicItem>();
                m_BagItemInfo.Add((EItemType)item.ItemInfo.Type, itemList);
            }

            // Because GetItemStackList may reuse this object as the remainder stack, it ends up
            // with the remainder count, not the total.
            List<BasicItem> stackList = GetItemStackList(item);
            itemList.AddRange(stackList);
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift unvisited entries, removing every stack with this
    /// id.
    /// </summary>
    private void RemoveItem(int type, int id)
    {
        List<BasicItem> result;
        if (m_BagItemInfo.TryGetValue((EItemType)type, out result))
        {
            for (int i = result.Count - 1; i >= 0; i--)
            {
                if (result[i].m_nId == id)
                {
                    result.RemoveAt(i);
                }
            }
        }
    }

    #endregion
}
