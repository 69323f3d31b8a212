using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// The role's bag: the item list (the blob ItemBagLogic reads), wearing, using, and the five outfit presets.
    public class ItemModule
    {
        public const int PresetCount = 5;
        private readonly Server m_Server;
        private readonly Dictionary<ulong, Dictionary<int, ClothesGroupInfo>> m_Presets = new Dictionary<ulong, Dictionary<int, ClothesGroupInfo>>();
        /// What each box item holds; using one gives it and opens the chest window.
        private readonly Dictionary<int, List<ItemAddInfo>> m_Boxes = new Dictionary<int, List<ItemAddInfo>>
        {
            { 5040, new List<ItemAddInfo> { new ItemAddInfo { itemId = 5001, itemCount = 3 }, new ItemAddInfo { itemId = 1005, itemCount = 1 } } },
        };

        public ItemModule(Server server)
        {
            m_Server = server;
            server.Register<ItemListReq>((session, req) => session.Send(new ItemListRsp { errCode = ErrorID.Success, itemDatas = { Pack(session.Role.Items) } }));
            server.Register<ItemEquipMultiReq>(OnEquipMulti);
            server.Register<ItemUseReq>(OnUse);
            server.Register<GetClothesGroupReq>((session, req) => session.Send(new GetClothesGroupRsp { dictClothesGroup = Presets(session.Role) }));
            server.Register<SaveClothesGroupReq>(OnSavePreset);
            server.Register<ChangeClothesGroupNameReq>(OnRenamePreset);
        }

        public static string Pack(List<GridItem> items)
        {
            using (MemoryStream ms = new MemoryStream())
            {
#pragma warning disable SYSLIB0011
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, 1);
                formatter.Serialize(ms, items.Count);
#pragma warning restore SYSLIB0011
                foreach (GridItem grid in items)
                {
                    BasicItem item = new BasicItem { m_nId = grid.ItemId, m_nCount = grid.Count, m_nLeftCDTime = grid.LeftCDTime, m_nLeftLiveTime = grid.LeftLiveTime, m_IsEquiped = grid.isEquiped, m_IsExpired = grid.isExpired };
                    item.InSerialize(ms);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static GridItem Find(RoleData role, int itemId)
        {
            return role.Items.Find(i => i.ItemId == itemId);
        }

        /// Adds count of an item (a stack grows, a new or expired item is given anew, lasting liveTime seconds, -1 for ever) and tells the client.
        /// An item that does not stack (a cloth) stays one in the bag: given again, its time is added to it (for ever stays for ever).
        public static void Give(ClientSession session, int itemId, int count, int liveTime = -1)
        {
            GridItem item = Find(session.Role, itemId);
            ItemStaticData data = StaticDataVisitor.Instance.GetDataById<ItemStaticData>(itemId);
            bool single = data != null && data.StackType == 0;
            if (item == null)
            {
                item = new GridItem { ItemId = itemId, LeftCDTime = -1, LeftLiveTime = liveTime, CreateTime = DateTime.Now };
                session.Role.Items.Add(item);
            }
            else if (item.isExpired)
            {
                item.isExpired = false;
                item.LeftLiveTime = liveTime;
                item.Count = 0;
            }
            else if (single)
            {
                item.LeftLiveTime = item.LeftLiveTime < 0 || liveTime < 0 ? -1 : item.LeftLiveTime + liveTime;
            }
            item.Count = single ? 1 : item.Count + count;
            session.Send(new ItemUpdateNtf { updateData = { item } });
        }

        /// Spends count of an item (removed from the bag at none left) and tells the client; false, spending nothing, when the role holds fewer.
        public static bool Take(ClientSession session, int itemId, int count)
        {
            GridItem item = Find(session.Role, itemId);
            if (item == null || item.Count < count)
            {
                return false;
            }
            item.Count -= count;
            if (item.Count == 0)
            {
                session.Role.Items.Remove(item);
            }
            session.Send(new ItemUpdateNtf { updateData = { item } });
            return true;
        }

        public static void SendAttrs(ClientSession session, Dictionary<string, object> attrs)
        {
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            ntf.Merge(attrs);
            session.Send(ntf);
        }

        private void OnEquipMulti(ClientSession session, ItemEquipMultiReq req)
        {
            ItemEquipMultiRsp rsp = new ItemEquipMultiRsp { req = req };
            List<GridItem> changed = new List<GridItem>();
            Dictionary<string, object> attrs = new Dictionary<string, object>();
            foreach (KeyValuePair<int, int> kv in req.dictChangedEquipment)
            {
                GridItem item = kv.Value == 0 ? null : Find(session.Role, kv.Value);
                ItemStaticData data = item == null ? null : StaticDataVisitor.Instance.GetDataById<ItemStaticData>(item.ItemId);
                if (kv.Value != 0 && (item == null || data == null || data.Type != kv.Key))
                {
                    rsp.dictErrorID[kv.Key] = ErrorID.ItemInvalid;
                    continue;
                }
                if (item != null && item.isExpired)
                {
                    rsp.dictErrorID[kv.Key] = ErrorID.ItemTimeout;
                    continue;
                }
                foreach (GridItem worn in session.Role.Items)
                {
                    ItemStaticData wornData = StaticDataVisitor.Instance.GetDataById<ItemStaticData>(worn.ItemId);
                    if (worn.isEquiped && wornData != null && wornData.Type == kv.Key)
                    {
                        worn.isEquiped = false;
                        changed.Add(worn);
                    }
                }
                if (item != null)
                {
                    item.isEquiped = true;
                    changed.Add(item);
                }
                attrs[((EItemType)kv.Key).ToString()] = kv.Value;
                rsp.dictErrorID[kv.Key] = ErrorID.Success;
            }
            session.Send(new ItemUpdateNtf { updateData = changed });
            SendAttrs(session, attrs);
            session.Send(rsp);
        }

        private void OnUse(ClientSession session, ItemUseReq req)
        {
            // A request without a count (VipOpenControl sends none for a VIP card) uses one.
            req.count = req.count == 0 ? 1 : req.count;
            GridItem item = Find(session.Role, req.itemId);
            ItemStaticData data = StaticDataVisitor.Instance.GetDataById<ItemStaticData>(req.itemId);
            ItemUseRsp rsp = new ItemUseRsp { errCode = ErrorID.Success };
            if (item == null || data == null || req.count <= 0 || item.Count < req.count)
            {
                rsp.errCode = ErrorID.ItemNotEnough;
            }
            else if (data.CanUse != 1)
            {
                rsp.errCode = ErrorID.ItemCannotUse;
            }
            else if (session.Role.Level < data.LevelReq)
            {
                rsp.errCode = ErrorID.LevelNotEnough;
            }
            else
            {
                Take(session, req.itemId, req.count);
                data.OnInit();
                foreach (BuffTemplate buff in data.ListBuff)
                {
                    BuffData buffData = session.Role.Buffs[buff.Id] = new BuffData { Id = buff.Id, Timeout = DateTime.Now.AddMinutes(buff.Time * req.count) };
                    session.Send(new PlayerAddBuffNtf { buff = buffData });
                }
                if (VipModule.Of(m_Server).CardDays(req.itemId) > 0)
                {
                    VipModule.Of(m_Server).AddVip(session, VipModule.Of(m_Server).CardDays(req.itemId) * req.count);
                }
                if (m_Boxes.TryGetValue(req.itemId, out List<ItemAddInfo> contents))
                {
                    List<ItemAddInfo> given = contents.ConvertAll(c => new ItemAddInfo { itemId = c.itemId, itemCount = c.itemCount * req.count, itemDuration = c.itemDuration });
                    given.ForEach(c => Give(session, c.itemId, c.itemCount));
                    session.Send(new ItemAddNtf { actionSrc = EItemActionSrc.Chest, listItems = given });
                }
            }
            session.Send(rsp);
        }

        private Dictionary<int, ClothesGroupInfo> Presets(RoleData role)
        {
            Dictionary<int, ClothesGroupInfo> presets;
            if (!m_Presets.TryGetValue(role.RoleId, out presets))
            {
                presets = new Dictionary<int, ClothesGroupInfo>();
                for (int i = 1; i <= PresetCount; i++)
                {
                    presets[i] = new ClothesGroupInfo { clothesGroupName = "Combination " + i };
                }
                m_Presets[role.RoleId] = presets;
            }
            return presets;
        }

        private void OnSavePreset(ClientSession session, SaveClothesGroupReq req)
        {
            SaveClothesGroupRsp rsp = new SaveClothesGroupRsp { req = req };
            ClothesGroupInfo preset;
            if (Presets(session.Role).TryGetValue(req.clothesGroupId, out preset))
            {
                preset.dictClothesGroup.Clear();
                foreach (KeyValuePair<int, int> kv in req.dictClothesGroup)
                {
                    if (Find(session.Role, kv.Value) == null)
                    {
                        rsp.dictErrors = rsp.dictErrors ?? new Dictionary<int, ErrorID>();
                        rsp.dictErrors[kv.Value] = ErrorID.ItemInvalid;
                    }
                    else
                    {
                        preset.dictClothesGroup[kv.Key] = kv.Value;
                    }
                }
                if (!string.IsNullOrEmpty(req.clothesGroupName))
                {
                    preset.clothesGroupName = req.clothesGroupName;
                }
            }
            session.Send(rsp);
        }

        private void OnRenamePreset(ClientSession session, ChangeClothesGroupNameReq req)
        {
            ClothesGroupInfo preset;
            ChangeClothesGroupNameRsp rsp = new ChangeClothesGroupNameRsp { req = req, errorCode = ErrorID.Success };
            if (!Presets(session.Role).TryGetValue(req.clothesGroupId, out preset))
            {
                rsp.errorCode = ErrorID.NotExistsClothesGroupId;
            }
            else if (string.IsNullOrEmpty(req.groupName) || req.groupName.Length > m_Server.Data.RoleNameMaxLength)
            {
                rsp.errorCode = ErrorID.NameLengthIsInvalid;
            }
            else
            {
                preset.clothesGroupName = req.groupName;
            }
            session.Send(rsp);
        }
    }
}
