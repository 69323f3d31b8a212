/*
 * Declares the protobuf-net contracts for item, animation, effect, level, reward, location, game
 * mode, membership and music tables. Fields are readonly and are set by deserialization. The types
 * with an OnInit then build derived state that is not serialized. ItemStaticData gathers its five
 * buff id and time pairs into ListBuff. ModeConfig runs the virtual Decode, which the bubble,
 * karaoke and beat-up configs use to parse their range strings into dictionaries. ItemStaticData
 * also sorts its Type into categories through ItemTypeFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace StaticData
{
    /// <summary>
    /// A plain buff id and duration pair with no protobuf attributes; it lives only in
    /// ItemStaticData.ListBuff, which OnInit builds.
    /// </summary>
    public class BuffTemplate
    {
        public int Id;      //buffId
        public int Time;    //持续时间
    }
    /// <summary>
    /// ProtoInclude tag 50 writes an ItemInfoStaticData as a subtype of this contract. The tag sits
    /// apart from member numbers 1 to 35, because protobuf-net requires include and member numbers
    /// on one type to differ.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(50, typeof(ItemInfoStaticData))]
    public class ItemStaticData
	{
        //道具Id
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        //类型
        [global::ProtoBuf.ProtoMember(2)]
        public readonly int Type; //EItemType

        //中文名称
        [global::ProtoBuf.ProtoMember(3)]
        public readonly string Name;

        //道具图标Sprite
        [global::ProtoBuf.ProtoMember(4)]
        public readonly string Icon;

        //图标Texture储存路径[客户端不需要]
        [global::ProtoBuf.ProtoMember(5)]
        public readonly string IconPath;

        //能否被使用
        [global::ProtoBuf.ProtoMember(6)]
        public readonly int CanUse;

        //道具使用条件脚本[脚本ID]
        [global::ProtoBuf.ProtoMember(7)]
        public readonly string ItemUseScript;

        //脚本参数[客户端不需要]
        [global::ProtoBuf.ProtoMember(8)]
        public readonly string ScriptParam;

        //单帐户最大携带量(0为不限制)[不需要客户端配置]
        [global::ProtoBuf.ProtoMember(9)]
        public readonly int MaxCarryCount;
        
        //背包保存的最大堆叠数(0为不能保存)
        [global::ProtoBuf.ProtoMember(10)]
        public readonly int BagMaxStackCount;

        //性别限制Flag[不需要客户端配置]
        [global::ProtoBuf.ProtoMember(11)]
        public readonly int Sex;
        
        //精灵模块名
        [global::ProtoBuf.ProtoMember(12)]
        public readonly string ModuleName;

        //限制使用等级[非BUFF道具限制，BUFF道具依靠[GameRule]]
        [global::ProtoBuf.ProtoMember(13)]
        public readonly int LevelReq;

        //限制使用VIP等级[非BUFF道具限制，BUFF道具依靠[GameRule]]
        [global::ProtoBuf.ProtoMember(14)]
        public readonly int VIPLevelReq;

        //限制使用魅力值[需使用的时候依靠[GameRule__xxx]]
        [global::ProtoBuf.ProtoMember(15)]
        public readonly int PopularReq;

        //属性[Protocols.ItemCosts]计算购买的数量*单价
        [global::ProtoBuf.ProtoMember(16)]
        public readonly int CostCount;
        
        //道具时效
        [global::ProtoBuf.ProtoMember(17)]
        public readonly global::System.DateTime Timeout;

        //堆叠类型
        [global::ProtoBuf.ProtoMember(18)]
        public readonly int StackType;

        //冷却类型
        [global::ProtoBuf.ProtoMember(19)]
        public readonly int CooldownType;

        //冷却时间
        [global::ProtoBuf.ProtoMember(20)]
        public readonly int CooldownDuration;

        //描述
        [global::ProtoBuf.ProtoMember(21)]
        public readonly string Desc;

        //道具获得说明
        [global::ProtoBuf.ProtoMember(22)]
        public readonly string Tips;

        //所属套装ID
        [global::ProtoBuf.ProtoMember(23)]
        public readonly int SuitId;

        //BuffId
        [global::ProtoBuf.ProtoMember(24)]
        public readonly int BuffId1;
        /// <summary>
        /// BuffTime1 pairs with BuffId1. The five id and time pairs use members 24 to 33, and
        /// OnInit reads them in that order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25)]
        public readonly int BuffTime1;
        [global::ProtoBuf.ProtoMember(26)]
        public readonly int BuffId2;
        [global::ProtoBuf.ProtoMember(27)]
        public readonly int BuffTime2;
        [global::ProtoBuf.ProtoMember(28)]
        public readonly int BuffId3;
        [global::ProtoBuf.ProtoMember(29)]
        public readonly int BuffTime3;
        [global::ProtoBuf.ProtoMember(30)]
        public readonly int BuffId4;
        [global::ProtoBuf.ProtoMember(31)]
        public readonly int BuffTime4;
        [global::ProtoBuf.ProtoMember(32)]
        public readonly int BuffId5;
        [global::ProtoBuf.ProtoMember(33)]
        public readonly int BuffTime5;
        /// <summary>
        /// Members 34 and 35 follow the buff pairs. A new member needs a number not already used
        /// here and not 50.
        /// </summary>
        [global::ProtoBuf.ProtoMember(34)]
        public readonly int CoupleLevelReq; //情侣装需求情侣等级
        [global::ProtoBuf.ProtoMember(35)]
        public readonly int IsCoupleCloth; //情侣装

        //客户端自己解析转换Buff
        public List<BuffTemplate> ListBuff = new List<BuffTemplate>();
        /// <summary>
        /// Builds ListBuff once; the Count check stops a second call from adding the pairs again.
        /// Pairs keep their slot order, and only those with Id above zero are kept, with Time
        /// copied unchanged. For example, BuffId1 = 0 and BuffId2 = 7 with BuffTime2 = 3600 give a
        /// single entry {7, 3600}.
        /// </summary>
        public void OnInit()
        {
            if (ListBuff.Count == 0)
            {
                BuffTemplate[] buff = new BuffTemplate[]{ 
                    new BuffTemplate{Id=this.BuffId1, Time=this.BuffTime1},
                    new BuffTemplate{Id=this.BuffId2, Time=this.BuffTime2},
                    new BuffTemplate{Id=this.BuffId3, Time=this.BuffTime3},
                    new BuffTemplate{Id=this.BuffId4, Time=this.BuffTime4},
                    new BuffTemplate{Id=this.BuffId5, Time=this.BuffTime5}
                };

                foreach (BuffTemplate b in buff)
                {
                    if (b.Id > 0)
                    {
                        ListBuff.Add(b);
                    }
                }
            }
        }


        //是否服饰类型
        public bool IsEquip()
        {
            // Returns true if any of the cloth, accessory or jewelry checks passes. The checks run
            // in that order and stop at the first true. IsProps is not one of them.
            bool ret = IsCloth();
            if (ret)
            {
                return true;
            }
            ret = IsAccessory();
            if (ret)
            {
                return true;
            }
            ret = IsJewelry();
            if (ret)
            {
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// Each type check casts the raw Type int to EItemType and leaves the category rule to
		/// ItemTypeFilter.
		/// </summary>
		public bool IsCloth()
		{
            return ItemTypeFilter.IsCloth((EItemType)Type);
		}

        public bool IsAccessory()
		{
            return ItemTypeFilter.IsAccessory((EItemType)Type);
		}

        public bool IsJewelry()
        {
            return ItemTypeFilter.IsJewelry((EItemType)Type);
        }

        public bool IsProps()
        {
            return ItemTypeFilter.IsProps((EItemType)Type);
        }
	}

    /// <summary>
    /// Holds three animation names per id; nothing in this class links the id to an item.
    /// </summary>
    [ProtoContract]
    public class AccessoryAnimaStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Animation1;
        [ProtoMember(3)]
        public readonly string Animation2;
        [ProtoMember(4)]
        public readonly string Animation3;
    }

    /// <summary>
    /// Holds one animation name per id.
    /// </summary>
    [ProtoContract]
    public class PlayerAnimaStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Animation;
    }

    /// <summary>
    /// Maps an id to one effect name.
    /// </summary>
    [ProtoContract]
    public class HandEffectStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;   //StaticId = ItemId*2-(1,0)
        [ProtoMember(2)]
        public readonly string EffectName;
    }

    /// <summary>
    /// Holds extra art for an item, kept apart from ItemStaticData; every field except Id is a
    /// string.
    /// </summary>
    [ProtoContract]
    public class SpecialItemResStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id; // 道具Id

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string Icon; // 图标Sprite

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string IconPath; // 图标Texture储存路径[客户端不需要]

        [global::ProtoBuf.ProtoMember(4)]
        public readonly string Res; // 美术资源
    }

    #region 等级系统
    /// <summary>
    /// One row per level, keyed by the level itself at member 1.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class LevelStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;             //等级

        [global::ProtoBuf.ProtoMember(2)]
        public readonly int Exp;            //升级所需经验

        [global::ProtoBuf.ProtoMember(3)]
        public readonly int TotalExp;       //累计经验


    }

    /// <summary>
    /// Keyed by Level instead of an Id field. The reward fields stay raw strings, and this class
    /// does not parse them.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class LevelUpRewardConf
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Level;        //等级

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string MaleRewardItem;       //男生升级奖励道具

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string FemaleRewardItem;    //女生升级奖励道具
        
        [global::ProtoBuf.ProtoMember(4)]
        public readonly string ResourceReward;       //升级奖励资源

        [global::ProtoBuf.ProtoMember(5)]
        public readonly string VipMaleRewardItem;     //VIP男生升级奖励道具

        [global::ProtoBuf.ProtoMember(6)]
        public readonly string VipFemaleRewardItem;   //VIP女生升级奖励道具

        [global::ProtoBuf.ProtoMember(7)]
        public readonly string VipResourceReward;     //VIP升级奖励资源

        [global::ProtoBuf.ProtoMember(8)]
        public readonly string LevelDesc;           //升级介绍

    }



    /// <summary>
    /// Pairs an id with a display name.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class LocationStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int        Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string     Name;
    }

    #endregion

    /// <summary>
    /// The four ProtoInclude tags pick the concrete mode config during deserialization.
    /// protobuf-net stores each subtype's members in their own nested message, so every subclass
    /// numbers its members from 1.
    /// </summary>
    [global::ProtoBuf.ProtoInclude(50, typeof(AuditionModeConfig))]
    [global::ProtoBuf.ProtoInclude(60, typeof(BubbleModeConfig))]
    [global::ProtoBuf.ProtoInclude(70, typeof(KaraokeModeConfig))]
    [global::ProtoBuf.ProtoInclude(80, typeof(BeatupModeConfig))]
    [global::ProtoBuf.ProtoContract]
    public class ModeConfig : Protocols.ProtoBody
    {
        //初始化
        public void OnInit()
        {
            // Deserialization alone leaves the derived dictionaries empty; OnInit must be called
            // to run Decode.
            Decode();
        }

        /// <summary>
        /// The base version does nothing, so AuditionModeConfig, which does not override it, has no
        /// derived state.
        /// </summary>
        public virtual void Decode()
        {
        }

        //解析三级倍率
        protected void DecodeRangeRatio(string from, Dictionary<int, float> to)
        {
            // Splits entries on '|', then each entry into a key and a ratio on ':'; "9:0.1|29:0.2"
            // yields {9: 0.1, 29: 0.2}. A piece without ':' is skipped, and anything after a
            // second ':' is ignored. The ratio is parsed with the invariant culture, so '.' is the
            // decimal mark in any locale. A value that is not a number throws FormatException.
            string[] arr=from.Split('|');
            foreach(string highLevel in arr)
            {
                string[] lowLevel=highLevel.Split(':');
                if(lowLevel.Length>1)
                {
                    int down=int.Parse(lowLevel[0]);
                    float value=float.Parse(lowLevel[1], System.Globalization.CultureInfo.InvariantCulture);
                    // Dictionary.Add throws on a repeated key. That covers keys repeated in the
                    // string and keys added again by a second Decode on the same object, so Decode
                    // must run once per instance.
                    to.Add(down, value);
                }
            }
        }
    }

    /// <summary>
    /// Scoring values for audition mode; the field initializers are the values a new instance holds
    /// before data is read. It has no range strings and keeps the empty base Decode.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class AuditionModeConfig : ModeConfig
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly float RatioB = 0.1f;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly int ConstantA = 300;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly float ScaleMiss;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly float ScaleBad =0.5f;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly float ScaleGood = 0.6f;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly float ScaleGreat =0.85f;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly float ScalePerfect = 1.0f;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly float ScaleEasy = 1.0f;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly float ScaleNormal = 1.5f;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly float ScaleHard = 2.0f;

        [global::ProtoBuf.ProtoMember(12)]
        public readonly float RatioK = 1.015f;

        [global::ProtoBuf.ProtoMember(13)]
        public readonly float RatioJ = 0.85f;

        [global::ProtoBuf.ProtoMember(14)]
        public readonly float RatioEM = 0.8f;

        [global::ProtoBuf.ProtoMember(15)]
        public readonly float RatioNM = 1.0f;

        [global::ProtoBuf.ProtoMember(16)]
        public readonly float RatioHM = 1.2f;

        [global::ProtoBuf.ProtoMember(17)]
        public readonly float RatioEN = 0.8f;

        [global::ProtoBuf.ProtoMember(18)]
        public readonly float RatioNN = 1.0f;

        [global::ProtoBuf.ProtoMember(19)]
        public readonly float RatioHN = 1.2f;

        [global::ProtoBuf.ProtoMember(20)]
        public readonly int MaxBallCount = 20;
    }

    /// <summary>
    /// Bubble mode adds ratios per note kind and two range strings. Decode turns ComboRange and
    /// CPerfectRange into DictComboRange and DictCPerfectRange.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class BubbleModeConfig : ModeConfig
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly int ConstantA = 300;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly float ScaleMiss;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly float ScaleBad = 0.5f;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly float ScaleGood = 0.6f;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly float ScaleGreat = 0.85f;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly float ScalePerfect = 1.0f;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly float RatioEasy = 1.0f;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly float RatioNormal = 1.5f;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly float RatioHard = 2.0f;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly float RatioSClick = 1.0f;

        [global::ProtoBuf.ProtoMember(12)]
        public readonly float RatioMClick = 1.0f;

        [global::ProtoBuf.ProtoMember(13)]
        public readonly float RatioSSlide = 1.5f;

        [global::ProtoBuf.ProtoMember(14)]
        public readonly float RatioLSlideB = 1.5f;

        [global::ProtoBuf.ProtoMember(15)]
        public readonly float RatioLSlideE = 1.5f;

        [global::ProtoBuf.ProtoMember(16)]
        public readonly float RatioPressB = 1.5f;

        [global::ProtoBuf.ProtoMember(17)]
        public readonly float RatioPressE = 1.5f;

        [global::ProtoBuf.ProtoMember(18)]
        public readonly float RatioC = 0.1f;

        [global::ProtoBuf.ProtoMember(19)]
        public readonly float RatioEM = 0.8f;

        [global::ProtoBuf.ProtoMember(20)]
        public readonly float RatioNM = 1.0f;

        [global::ProtoBuf.ProtoMember(21)]
        public readonly float RatioHM = 1.2f;

        [global::ProtoBuf.ProtoMember(22)]
        public readonly float RatioEN = 0.8f;

        [global::ProtoBuf.ProtoMember(23)]
        public readonly float RatioNN = 1.0f;

        [global::ProtoBuf.ProtoMember(24)]
        public readonly float RatioHN = 1.2f;

        /// <summary>
        /// The default range text decodes to keys 9 and 29 with ratios 0.1 and 0.2.
        /// </summary>
        [global::ProtoBuf.ProtoMember(25)]
        public readonly string ComboRange="9:0.1|29:0.2";

        [global::ProtoBuf.ProtoMember(26)]
        public readonly string CPerfectRange="9:0.1|29:0.2";

        /// <summary>
        /// These are not protobuf members. Only Decode fills them, so they stay empty until OnInit
        /// runs.
        /// </summary>
        public Dictionary<int, float> DictComboRange=new Dictionary<int,float>();
        public Dictionary<int, float> DictCPerfectRange =new Dictionary<int,float>();

        public override void Decode()
        {
            DecodeRangeRatio(ComboRange, DictComboRange);
            DecodeRangeRatio(CPerfectRange, DictCPerfectRange);
        }
    }

    /// <summary>
    /// Same shape as the bubble config with a different set of note-kind ratios; its range strings
    /// are members 23 and 24.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class KaraokeModeConfig : ModeConfig
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly int ConstantA = 300;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly float ScaleMiss;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly float ScaleBad = 0.5f;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly float ScaleGood = 0.6f;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly float ScaleGreat = 0.85f;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly float ScalePerfect = 1.0f;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly float RatioEasy = 1.0f;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly float RatioNormal = 1.5f;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly float RatioHard = 2.0f;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly float RatioSClick = 1.0f;

        [global::ProtoBuf.ProtoMember(12)]
        public readonly float RatioDClick = 1.5f;

        [global::ProtoBuf.ProtoMember(13)]
        public readonly float RatioSPressB = 1.0f;

        [global::ProtoBuf.ProtoMember(14)]
        public readonly float RatioDPressB = 1.5f;

        [global::ProtoBuf.ProtoMember(15)]
        public readonly float RatioPressE = 1.5f;

        [global::ProtoBuf.ProtoMember(16)]
        public readonly float RatioC = 0.1f;

        [global::ProtoBuf.ProtoMember(17)]
        public readonly float RatioEM = 0.8f;

        [global::ProtoBuf.ProtoMember(18)]
        public readonly float RatioNM = 1.0f;

        [global::ProtoBuf.ProtoMember(19)]
        public readonly float RatioHM = 1.2f;

        [global::ProtoBuf.ProtoMember(20)]
        public readonly float RatioEN = 0.8f;

        [global::ProtoBuf.ProtoMember(21)]
        public readonly float RatioNN = 1.0f;

        [global::ProtoBuf.ProtoMember(22)]
        public readonly float RatioHN = 1.2f;

        [global::ProtoBuf.ProtoMember(23)]
        public readonly string ComboRange="9:0.1|29:0.2";

        [global::ProtoBuf.ProtoMember(24)]
        public readonly string CPerfectRange="9:0.1|29:0.2";

        /// <summary>
        /// Filled only by Decode below, as in the bubble config.
        /// </summary>
        public Dictionary<int, float> DictComboRange=new Dictionary<int,float>();
        public Dictionary<int, float> DictCPerfectRange =new Dictionary<int,float>();

        public override void Decode()
        {
            DecodeRangeRatio(ComboRange, DictComboRange);
            DecodeRangeRatio(CPerfectRange, DictCPerfectRange);
        }
    }
	
    /// <summary>
    /// Beat-up mode has single click and press ratios; its range strings are members 21 and 22 and
    /// are decoded the same way.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class BeatupModeConfig : ModeConfig
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int Id;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly int ConstantA = 300;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly float ScaleMiss;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly float ScaleBad = 0.5f;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly float ScaleGood = 0.6f;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly float ScaleGreat = 0.85f;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly float ScalePerfect = 1.0f;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly float RatioEasy = 1.0f;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly float RatioNormal = 1.5f;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly float RatioHard = 2.0f;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly float RatioClick = 1.0f;

        [global::ProtoBuf.ProtoMember(12)]
        public readonly float RatioPressB = 1.0f;

        [global::ProtoBuf.ProtoMember(13)]
        public readonly float RatioPressE = 1.5f;

        [global::ProtoBuf.ProtoMember(14)]
        public readonly float RatioC = 0.1f;

        [global::ProtoBuf.ProtoMember(15)]
        public readonly float RatioEM = 0.8f;

        [global::ProtoBuf.ProtoMember(16)]
        public readonly float RatioNM = 1.0f;

        [global::ProtoBuf.ProtoMember(17)]
        public readonly float RatioHM = 1.2f;

        [global::ProtoBuf.ProtoMember(18)]
        public readonly float RatioEN = 0.8f;

        [global::ProtoBuf.ProtoMember(19)]
        public readonly float RatioNN = 1.0f;

        [global::ProtoBuf.ProtoMember(20)]
        public readonly float RatioHN = 1.2f;

        [global::ProtoBuf.ProtoMember(21)]
        public readonly string ComboRange="9:0.1|29:0.2";

        [global::ProtoBuf.ProtoMember(22)]
        public readonly string CPerfectRange="9:0.1|29:0.2";

        /// <summary>
        /// Empty until OnInit runs Decode.
        /// </summary>
        public Dictionary<int, float> DictComboRange=new Dictionary<int,float>();
        public Dictionary<int, float> DictCPerfectRange =new Dictionary<int,float>();

        public override void Decode()
        {
            DecodeRangeRatio(ComboRange, DictComboRange);
            DecodeRangeRatio(CPerfectRange, DictCPerfectRange);
        }
    }

    /// <summary>
    /// Keyed by MomoMemberType at member 1 instead of an Id; the reward and text fields are raw
    /// strings.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class MomoMemberStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int MomoMemberType;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string MaleRewardItem;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string FemaleRewardItem;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly string RewardResource;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly string ShowText;
    }

    /// <summary>
    /// A song entry keyed by MusicId; BPM is its only float field.
    /// </summary>
    [global::ProtoBuf.ProtoContract]
    public class MusicStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int MusicId;

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string MusicName;

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string SongerName;

        [global::ProtoBuf.ProtoMember(4)]
        public readonly int MusicType;

        [global::ProtoBuf.ProtoMember(5)]
        public readonly int MusicZone;

        [global::ProtoBuf.ProtoMember(6)]
        public readonly int Lable;

        [global::ProtoBuf.ProtoMember(7)]
        public readonly int Time;

        [global::ProtoBuf.ProtoMember(8)]
        public readonly float BPM;

        [global::ProtoBuf.ProtoMember(9)]
        public readonly string MusicResource;

        [global::ProtoBuf.ProtoMember(10)]
        public readonly string Cover;

        [global::ProtoBuf.ProtoMember(11)]
        public readonly string IconPath;

        [global::ProtoBuf.ProtoMember(12)]
        public readonly int Flag;    // 旧版: Flag为0表示不是VIP免费歌曲，Flag为1表示是VIP免费歌曲 / 新版: 1001-自制谱面；1002-精选谱面；1003-第三方（P2E）谱面
    }
}
