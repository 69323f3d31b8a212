using System;
using System.Collections.Generic;
using Protocols;
using System.Diagnostics.Contracts;


/// <summary>
/// 玩家属性数据
/// </summary>
public class PlayerAttrData
{
    /// <summary>
    /// 玩家所有属性的字典表 需要所有和玩家相关的属性都要写入该表。给一些需求使用 每一个属性都可以抽出来为一个属性成员，给玩家的文本UI使用。
    /// 尽量简化数据结构 如果在表中的存储属性 那么在PlayerAttrData中也存在着对应的属性
    /// </summary>
    private readonly Dictionary<string, System.Object> m_AttrDic = new Dictionary<string, System.Object>();
    /// <summary>
    /// Null until first read or write. The PuName getter replaces null with an empty string, so
    /// PuName itself never returns null.
    /// </summary>
    private string m_PuName = null;
    private ESkinColor m_SkinColour;

    public PlayerAttrData()
    {
    }

    /// <summary>
    /// 是否VIP
    /// </summary>
    public bool IsVip { get; set; }

    /// <summary>
    /// VIP经验
    /// </summary>
    public long VipExp { get; set; }
    /// <summary>
    /// VIP 到期时间
    /// </summary>
    public DateTime VipDueDate { get; set; }
    /// <summary>
    /// 角色ID
    /// </summary>
    public ulong RoleId { get; set; }
    /// <summary>
    /// 玩家名字
    /// </summary>
    public string Name { get; set; }
    public int VipLevel { get; set; }
    public int LevelUpRewardLevel { get; set; }
    public long Exp { get; set; }
    public int Level { get; set; }
    /// <summary>
    /// 性别：0中性，1男，2女
    /// </summary>
    public ESex Sex { get; set; }
    /// <summary>
    /// 生日
    /// </summary>
    public DateTime Birthday { get; set; }
    /// <summary>
    /// 星座
    /// </summary>
    public EConstellation Constellation { get; set; }
    /// <summary>
    /// 所在地
    /// </summary>
    public int Location { get; set; }
    /// <summary>
    /// 头像
    /// </summary>
    public string Avatar { get; set; }

    public string Sign { get; set; }
    /// <summary>
    /// 亲密度
    /// </summary>
    public int Intimacy { get; set; }
    /// <summary>
    /// 情侣Id
    /// </summary>
    public ulong LoverId { get; set; }
    /// <summary>
    /// 情侣昵称
    /// </summary>
    public string LoverName { get; set; }
    /// <summary>
    /// 舞团贡献值
    /// </summary>
    public int DGContribute { get; set; }
    public int Popularity { get; set; }
    /// <summary>
    /// 装备毛发
    /// </summary>
    public int ClothHair { get; set; }
    /// <summary>
    /// 装备上衣
    /// </summary>
    public int ClothCoat { get; set; }
    /// <summary>
    /// 装备下装
    /// </summary>
    public int ClothPant { get; set; }
    /// <summary>
    /// 装备鞋子
    /// </summary>
    public int ClothShoes { get; set; }
    /// <summary>
    /// 装备套装
    /// </summary>
    public int ClothSuit { get; set; }
    /// <summary>
    /// 装备手饰
    /// </summary>
    public int ClothHand { get; set; }
    /// <summary>
    /// 装备头带
    /// </summary>
    public int ClothHead { get; set; }
    /// <summary>
    /// 表层上衣
    /// </summary>
    public int SurfaceShirt { get; set; }
    /// <summary>
    /// 表装袜子
    /// </summary>
    public int SurfaceSock { get; set; }
    /// <summary>
    /// 配件帽子
    /// </summary>
    public int AccessoryHat { get; set; }
    /// <summary>
    /// 配装脸饰
    /// </summary>
    public int AccessoryFace { get; set; }
    /// <summary>
    /// 配装翅膀
    /// </summary>
    public int AccessoryWing { get; set; }
    /// <summary>
    /// 配装拐棍
    /// </summary>
    public int AccessoryLeftCane { get; set; }
    /// <summary>
    /// 配装拐棍
    /// </summary>
    public int AccessoryRightCane { get; set; }
    /// <summary>
    /// 配饰肩膀
    /// </summary>
    public int AccessoryShoulder { get; set; }
    /// <summary>
    /// 配饰腕部
    /// </summary>
    public int AccessoryWrist { get; set; }
    /// <summary>
    /// 配饰臀部
    /// </summary>
    public int AccessoryHip { get; set; }
    /// <summary>
    /// 配饰臂部
    /// </summary>
    public int AccessoryArm { get; set; }
    /// <summary>
    /// 配饰腿部
    /// </summary>
    public int AccessoryLeg { get; set; }
    /// <summary>
    /// 配饰脖子
    /// </summary>
    public int JewelryNeck { get; set; }
    /// <summary>
    /// 配饰耳朵
    /// </summary>
    public int JewelryEar { get; set; }
    /// <summary>
    /// 配饰左手指
    /// </summary>
    public int JewelryLeftFinger { get; set; }
    /// <summary>
    /// 配饰右手指
    /// </summary>
    public int JewelryRightFinger { get; set; }
    /// <summary>
    /// 禁止发言的时间
    /// </summary>
    public long ChatForbiddenTime { get; set; }
    /// <summary>
    /// 是否结婚了
    /// </summary>
    public bool IsMarried { get; set; }
    /// <summary>
    /// 结婚对象的角色Id
    /// </summary>
    public UInt64 CoupleId { get; set; }
    /// <summary>
    /// 血型 
    /// </summary>
    public EBloodType BloodType { get; set; }
    /// <summary>
    /// 平台用户名
    /// </summary>
    public string PuName
    {
        get
        {
            // The empty string is cached in the field, so after a later set to null the next read
            // turns it into an empty string again.
            return m_PuName ??  ( m_PuName = string.Empty );
        }
        set
        {
            m_PuName = value; 
        }
    }
    /// <summary>
    /// 平台id
    /// </summary>
    public string Puid { get; set; }
    public uint DanceGroupId { get; set; }
    /// <summary>
    /// 玩家舞团名字
    /// </summary>
    public string DanceGroupName { get; set; }
    /// <summary>
    /// 舞团徽章
    /// </summary>
    public int DanceGroupBadgeIndex { get; set; }
    public bool IsMomoIdVisible { get; set; }
    public int CurLineId { get; set; }
    public string CurLineName { get; set; }

    /// <summary>
    /// 角色创建的时间戳
    /// </summary>
    public DateTime CreateTimeStamp { get; set; }

    /// <summary>
    /// 游戏金币
    /// </summary>
    public long CurrencyG { get; set; }
    /// <summary>
    /// 米币
    /// </summary>
    public long CurrencyM { get; set; }
    /// <summary>
    /// 代金券
    /// </summary>
    public long Coupon { get; set; }
    /// <summary>
    /// VIP 仍然能打折 金额
    /// </summary>
    public long VipDiscountLimit { get; set; }
    /// <summary>
    /// 存储许愿池道具ID信息
    /// </summary>
    public Dictionary<int, WishItem> WishItemList { get; set; }
    /// <summary>
    /// 判断是否首充
    /// </summary>
    public bool IsFirstCharged { get; set; }
    /// <summary>
    /// 角色信息是否可见
    /// </summary>
    public bool IsPuInfoVisible { get; set; }
    /// <summary>
    /// 认证会话Id
    /// </summary>
    public int AuthSessionId { get; set; }
    /// <summary>
    /// 角色的肤色
    /// </summary>
    public ESkinColor SkinColour
    {
        get
        {
            return m_SkinColour;
        }
        set
        {
            m_SkinColour = value; 
        }
    }


    /// <summary>
    /// Reads the raw table filled by Merge, not the typed properties, so a key that was never
    /// merged gives whatever DictionaryTool returns for a missing entry.
    /// </summary>
    public int GetAttrOfInt(string key)
    {
        return DictionaryTool.TryGetInt(m_AttrDic, key);
    }

    public string GetAttrOfString(string key)
    {
        return DictionaryTool.TryGetString(m_AttrDic, key);
    }

    /// <summary>
    /// Returns the live table, not a copy. Writes by the caller change what GetAttrOfInt and
    /// GetAttrOfString see, but they do not update the typed properties.
    /// </summary>
    public Dictionary<string, object> GetAttrDic()
    {
        return m_AttrDic;
    }

    #region MergeData
    /// <summary>
    /// Each incoming key is stored in the raw table first and then copied to its typed property.
    /// Keys the switch does not know are still stored and only logged, so GetAttrOfInt and
    /// GetAttrOfString can still read them. An empty attrDic changes nothing.
    /// </summary>
    public void Merge(Dictionary<string, object> attrDic)
    {
        // The keys are copied to a list so they can be indexed. attrDic is not changed inside the
        // loop, so its key count always matches the list.
        var keyArray = new List<string>(attrDic.Keys);
        for (var i = 0; i < attrDic.Keys.Count; i++)
        {
            // A later merge overwrites earlier values key by key. Keys that are absent from
            // attrDic keep their old values in both the table and the properties.
            if (m_AttrDic.ContainsKey(keyArray[i]))
            {
                m_AttrDic[keyArray[i]] = attrDic[keyArray[i]];
            }
            else
            {
                m_AttrDic.Add(keyArray[i], attrDic[keyArray[i]]);
            }

            DateTime vipDatetime;
            long timestamp;
            int skinColour;
            // The case labels are the incoming key names and are case-sensitive. Several differ
            // from the property names: "VIPLevel", "Constell", "HeadIcon", "Blood", "LineId",
            // "LineName", "VIPExp" and "IsVIP". A key spelled like its property, such as
            // "VipLevel", falls to default and only sets the raw table.
            switch (keyArray[i])
            {
                case "VipDueDate":
                    // The value is read back as a string and parsed. If parsing fails, VipDueDate
                    // is set to DateTime.MaxValue rather than keeping the previous date.
                    if (DateTime.TryParse(DictionaryTool.TryGetString(attrDic, "VipDueDate"), out vipDatetime))
                    {
                        VipDueDate = vipDatetime;
                    }
                    else
                    {
                        VipDueDate = DateTime.MaxValue;
                    }
                    break;
                case "CreateTimeStamp":
                    timestamp = DictionaryTool.TryGetLong(attrDic, "CreateTimeStamp");
                    // The long is taken as .NET ticks (100 ns units since 0001-01-01), not Unix
                    // seconds, so 10,000,000 gives 0001-01-01 00:00:01. A negative value, or one
                    // above DateTime.MaxValue.Ticks, throws ArgumentOutOfRangeException, and the
                    // remaining keys are not merged.
                    CreateTimeStamp = new DateTime(timestamp);
                    break;
                case "Name":
                    Name = DictionaryTool.TryGetString(attrDic, "Name");
                    break;
                case "VIPLevel":
                    VipLevel = DictionaryTool.TryGetInt(attrDic, "VIPLevel");
                    break;
                case "LevelUpRewardLevel":
                    LevelUpRewardLevel = DictionaryTool.TryGetInt(attrDic, "LevelUpRewardLevel");
                    break;
                case "Exp":
                    Exp = DictionaryTool.TryGetLong(attrDic, "Exp");
                    break;
                case "Level":
                    Level = DictionaryTool.TryGetInt(attrDic, "Level");
                    break;
                case "Sex":
                    Sex = DictionaryTool.TryGetSex(attrDic, "Sex");
                    break;
                case "Birthday":
                    Birthday = DictionaryTool.TryGetDate(attrDic, "Birthday");
                    break;
                case "Constell":
                    Constellation = DictionaryTool.TryGetConstellation(attrDic, "Constell");
                    break;
                case "Location":
                    Location = DictionaryTool.TryGetInt(attrDic, "Location");
                    break;
                case "HeadIcon":
                    Avatar = DictionaryTool.TryGetString(attrDic, "HeadIcon");
                    break;
                case "Sign":
                    Sign = DictionaryTool.TryGetString(attrDic, "Sign");
                    break;
                case "Intimacy":
                    Intimacy = DictionaryTool.TryGetInt(attrDic, "Intimacy");
                    break;
                case "LoverId":
                    LoverId = DictionaryTool.TryGetULong(attrDic, "LoverId");
                    break;
                case "LoverName":
                    LoverName = DictionaryTool.TryGetString(attrDic, "LoverName");
                    break;
                case "DGContribute":
                    DGContribute = DictionaryTool.TryGetInt(attrDic, "DGContribute");
                    break;
                case "Popularity":
                    Popularity = DictionaryTool.TryGetInt(attrDic, "Popularity");
                    break;
                case "Cloth_Hair":
                    ClothHair = DictionaryTool.TryGetInt(attrDic, "Cloth_Hair");
                    break;
                case "Cloth_Coat":
                    ClothCoat = DictionaryTool.TryGetInt(attrDic, "Cloth_Coat");
                    break;
                case "Cloth_Pant":
                    ClothPant = DictionaryTool.TryGetInt(attrDic, "Cloth_Pant");
                    break;
                case "Cloth_Shoes":
                    ClothShoes = DictionaryTool.TryGetInt(attrDic, "Cloth_Shoes");
                    break;
                case "Cloth_Suit":
                    ClothSuit = DictionaryTool.TryGetInt(attrDic, "Cloth_Suit");
                    break;
                case "Cloth_Hand":
                    ClothHand = DictionaryTool.TryGetInt(attrDic, "Cloth_Hand");
                    break;
                case "Cloth_Head":
                    ClothHead = DictionaryTool.TryGetInt(attrDic, "Cloth_Head");
                    break;
                case "Surface_Shirt":
                    SurfaceShirt = DictionaryTool.TryGetInt(attrDic, "Surface_Shirt");
                    break;
                case "Surface_Sock":
                    SurfaceSock = DictionaryTool.TryGetInt(attrDic, "Surface_Sock");
                    break;
                case "Accessory_Hat":
                    AccessoryHat = DictionaryTool.TryGetInt(attrDic, "Accessory_Hat");
                    break;
                case "Accessory_Face":
                    AccessoryFace = DictionaryTool.TryGetInt(attrDic, "Accessory_Face");
                    break;
                case "Accessory_Wing":
                    AccessoryWing = DictionaryTool.TryGetInt(attrDic, "Accessory_Wing");
                    break;
                case "Accessory_LeftCane":
                    AccessoryLeftCane = DictionaryTool.TryGetInt(attrDic, "Accessory_LeftCane");
                    break;
                case "Accessory_RightCane":
                    AccessoryRightCane = DictionaryTool.TryGetInt(attrDic, "Accessory_RightCane");
                    break;
                case "Accessory_Shoulder":
                    AccessoryShoulder = DictionaryTool.TryGetInt(attrDic, "Accessory_Shoulder");
                    break;
                case "Accessory_Wrist":
                    AccessoryWrist = DictionaryTool.TryGetInt(attrDic, "Accessory_Wrist");
                    break;
                case "Accessory_Hip":
                    AccessoryHip = DictionaryTool.TryGetInt(attrDic, "Accessory_Hip");
                    break;
                case "Accessory_Arm":
                    AccessoryArm = DictionaryTool.TryGetInt(attrDic, "Accessory_Arm");
                    break;
                case "Accessory_Leg":
                    AccessoryLeg = DictionaryTool.TryGetInt(attrDic, "Accessory_Leg");
                    break;
                case "Jewelry_Neck":
                    JewelryNeck = DictionaryTool.TryGetInt(attrDic, "Jewelry_Neck");
                    break;
                case "Jewelry_Ear":
                    JewelryEar = DictionaryTool.TryGetInt(attrDic, "Jewelry_Ear");
                    break;
                case "Jewelry_LeftFinger":
                    JewelryLeftFinger = DictionaryTool.TryGetInt(attrDic, "Jewelry_LeftFinger");
                    break;
                case "Jewelry_RightFinger":
                    JewelryRightFinger = DictionaryTool.TryGetInt(attrDic, "Jewelry_RightFinger");
                    break;
                case "ChatForbiddenTime":
                    ChatForbiddenTime = DictionaryTool.TryGetLong(attrDic, "ChatForbiddenTime");
                    break;
                case "IsMarried":
                    IsMarried = DictionaryTool.TryGetBool(attrDic, "IsMarried");
                    break;
                case "CoupleId":
                    CoupleId = DictionaryTool.TryGetULong(attrDic, "CoupleId");
                    break;
                case "Blood":
                    BloodType = DictionaryTool.TryGetBloodType(attrDic, "Blood");
                    break;
                case "PuName":
                    PuName = DictionaryTool.TryGetString(attrDic, "PuName");
                    break;
                case "Puid":
                    Puid = DictionaryTool.TryGetString(attrDic, "Puid");
                    break;
                case "DanceGroupId":
                    DanceGroupId = DictionaryTool.TryGetUInt32(attrDic, "DanceGroupId");
                    break;
                case "DanceGroupName":
                    DanceGroupName = DictionaryTool.TryGetString(attrDic, "DanceGroupName");
                    break;
                case "DanceGroupBadgeIndex":
                    DanceGroupBadgeIndex = DictionaryTool.TryGetInt(attrDic, "DanceGroupBadgeIndex");
                    break;
                case "IsMomoIdVisible":
                    IsMomoIdVisible = DictionaryTool.TryGetBool(attrDic, "IsMomoIdVisible");
                    break;
                case "LineId":
                    CurLineId = DictionaryTool.TryGetInt(attrDic, "LineId");
                    break;
                case "LineName":
                    CurLineName = DictionaryTool.TryGetString(attrDic, "LineName");
                    break;
                case "VIPExp":
                    VipExp = DictionaryTool.TryGetLong(attrDic, "VIPExp");
                    break;
                case "IsVIP":
                    IsVip = DictionaryTool.TryGetBool(attrDic, "IsVIP");
                    break;
                case "CurrencyG":
                    CurrencyG = DictionaryTool.TryGetLong(attrDic, "CurrencyG");
                    break;
                case "CurrencyM":
                    CurrencyM = DictionaryTool.TryGetLong(attrDic, "CurrencyM");
                    break;
                case "Coupon":
                    Coupon = DictionaryTool.TryGetLong(attrDic, "Coupon");
                    break;
                case "VipDiscountLimit":
                    VipDiscountLimit = DictionaryTool.TryGetLong(attrDic, "VipDiscountLimit");
                    break;
                case "IsFirstCharged":
                    IsFirstCharged = DictionaryTool.TryGetBool(attrDic, "IsFirstCharged");
                    break;
                case "IsPuInfoVisible":
                    IsPuInfoVisible = DictionaryTool.TryGetBool(attrDic, "IsPuInfoVisible");
                    break;
                case "AuthSessionId":
                    AuthSessionId = DictionaryTool.TryGetInt(attrDic, "AuthSessionId");
                    break;
                case "SkinColour":
                    skinColour = DictionaryTool.TryGetInt(attrDic, "SkinColour");
                    // The int is cast without a range check, so a number with no named ESkinColor
                    // member is stored as is.
                    SkinColour = (ESkinColor)skinColour;
                    break;
                default:
                    // The raw value is already stored above. This only reports that the key has no
                    // typed property.
                    UnityEngine.Debug.LogError("Attribute need to add : " + keyArray[i] + " type : " + attrDic[keyArray[i]].GetType());
                    break;
            }
        }
    }
    #endregion


    /// <summary>
    /// 设置登入的角色ID
    /// </summary>
    /// <param name="roleId"></param>
    public void SetRoleId(ulong roleId)
    {
        RoleId = roleId;
    }

    public void SetDanceGroupId(uint danceGroupId)
    {
        DanceGroupId = danceGroupId;
    }

    /// <summary>
    /// 判断该玩家是否有舞团Id
    /// </summary>
    public bool HasDanceGroup()
    {
        // Zero means no dance group, so SetDanceGroupId(0) makes this return false.
        return DanceGroupId != 0;
    }

    public bool IsBoy()
    {
        // Only ESex.Male counts. Every other ESex value returns false.
        return Sex == ESex.Male;
    }

    /// <summary>
    /// Currency ids are 1 for CurrencyG, 2 for CurrencyM and 3 for Coupon. Any other id returns 0
    /// instead of failing.
    /// </summary>
    internal long GetCurrencyCount(int id)
    {
        if (id == 1)
        {
            return CurrencyG;
        }
        else if (id == 2)
        {
            return CurrencyM;
        }
        else if (id == 3)
        {
            return Coupon;
        }
        else
        {
            return 0;
        }
    }

}
