/*
 * Builds a static registry of message identifiers. Each public static field constructs a ProtoID
 * whose 16-bit value packs a module number in the high byte and a per-module index in the low
 * byte, links it to a message body type and a display name, and records whether a client may send
 * it. Each construction calls RegisterToBase, which fills two lazily created maps, one keyed by
 * the number and one by body type. GetID, GetProtoIDByBody and the ushort-to-ProtoID conversion
 * then return the registered instance, or CMD_STATIC_NULL when nothing matches. Fields register in
 * textual order as the class initializes, and the first entry to claim a number or body type keeps
 * it. Init walks referenced assemblies and forces the static constructors of ProtoID subclasses,
 * so their fields register in the same maps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Protocols
{
    //!--- commom ProtoID ---------------------------------------
    //!--- player模块 -------------------------------------------
    public class ProtoID
    {
        //!--- player - AttrPush ------------------------------------
        /// <summary>
        /// client recv : 玩家的属性改变了
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTRCHANGE_NTF                             = new ProtoID((9 << 8) + 1, typeof(PlayerAttrChangeNtf), "CMD_PLAYER_ATTRCHANGE_NTF");
        /// <summary>
        /// The value is (9 &lt;&lt; 8) + 2 = 2306, hex 0x0902, so GetModuleID returns 9 and the low
        /// byte is 2. No fourth argument is passed, so client keeps its default false and
        /// AllowdClientSend returns false for this entry.
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTRSET_NTF                                = new ProtoID((9 << 8) + 2, typeof(PlayerAttrSetNtf), "CMD_PLAYER_ATTRSET_NTF");
        /// <summary>
        /// (9 &lt;&lt; 8) + 3 = 2307. Building this field sets its members and registers it in one
        /// step. Once the class has initialized, GetID(typeof(PlayerAttrClientNtf)) finds it, as
        /// long as no earlier field claimed that type.
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTR_CLIENT_NTF                            = new ProtoID((9 << 8) + 3, typeof(PlayerAttrClientNtf), "CMD_PLAYER_ATTR_CLIENT_NTF");
        /// <summary>
        /// (9 &lt;&lt; 8) + 4 = 2308. Its body type, PlayerOnCrossTimeNtf, is a different type from
        /// the OnCrossTimeNtf used by CMD_ON_CROSS_TIME_NTF in module 79. The two entries therefore
        /// resolve separately by type as well as by number.
        /// </summary>
        public static ProtoID CMD_PLAYER_ON_CROSS_TIME_NTF                          = new ProtoID((9 << 8) + 4, typeof(PlayerOnCrossTimeNtf), "CMD_PLAYER_ON_CROSS_TIME_NTF");
        /// <summary>
        /// (9 &lt;&lt; 8) + 5 = 2309. Converting the ushort 2309 to ProtoID through the implicit
        /// operator at the end of the class returns this instance.
        /// </summary>
        public static ProtoID CMD_PLAYER_NAMECHANGE_NTF                             = new ProtoID((9 << 8) + 5, typeof(PlayerNameChangeNtf), "CMD_PLAYER_NAMECHANGE_NTF");
        /// <summary>
        /// (9 &lt;&lt; 8) + 6 = 2310. The third argument is only what ToString and Name return.
        /// Neither map uses it as a key.
        /// </summary>
        public static ProtoID CMD_SERVER_EXP_CHANGE_NTF                             = new ProtoID((9 << 8) + 6, typeof(ServerExpChangeNtf), "CMD_SERVER_EXP_CHANGE_NTF");
        /// <summary>
        /// (9 &lt;&lt; 8) + 7 = 2311. The trailing true is stored in client, so AllowdClientSend
        /// returns true here, unlike the module 9 entries above, which take the default false.
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTR_LevelUpRewardReq                      = new ProtoID((9 << 8) + 7, typeof(PlayerAttrLevelUpRewardReq), "CMD_PLAYER_ATTR_LevelUpRewardReq", true);
        /// <summary>
        /// (9 &lt;&lt; 8) + 8 = 2312, with the default false flag. Each entry's flag is set on its
        /// own and never depends on its neighbours.
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTR_LevelUpRewardRsp                      = new ProtoID((9 << 8) + 8, typeof(PlayerAttrLevelUpRewardRsp), "CMD_PLAYER_ATTR_LevelUpRewardRsp");
        /// <summary>
        /// (9 &lt;&lt; 8) + 9 = 2313, flag true. Low bytes 1 through 9 of module 9 are taken by
        /// consecutive fields, and no field in this class uses 2314.
        /// </summary>
        public static ProtoID CMD_PLAYER_ATTR_LevelUpRewardCloseUIReq               = new ProtoID((9 << 8) + 9, typeof(PlayerAttrLevelUpRewardCloseUIReq), "CMD_PLAYER_ATTR_LevelUpRewardCloseUIReq", true);

        //!--- player - CMD_PLAYER_ATTR_MODULE_ID = 0x53 = 83
        /// <summary>
        /// client send : 玩家属性改变请求
        /// </summary>
        public static ProtoID CMD_PLAYER_CHANGE_ATTR_REQ                            = new ProtoID((83 << 8) + 3, typeof(PlayerChangeAttrReq), "CMD_PLAYER_CHANGE_ATTR_REQ", true);
        /// <summary>
        /// client recv : 玩家属性改变返回
        /// </summary>
        public static ProtoID CMD_PLAYER_CHANGE_ATTR_RSP                            = new ProtoID((83 << 8) + 4, typeof(PlayerChangeAttrRsp), "CMD_PLAYER_CHANGE_ATTR_RSP");
        /// <summary>
        /// 系统进程通知玩家属性改变
        /// </summary>
        public static ProtoID CMD_SYSTEM_CHANGE_PLAYER_ATTR_VALUE_REQ               = new ProtoID((83 << 8) + 5, typeof(SystemChangePlayerAttrValueReq), "CMD_SYSTEM_CHANGE_PLAYER_ATTR_VALUE_REQ");
        /// <summary>
        /// 返回系统进程属性改变结果
        /// </summary>
        public static ProtoID CMD_SYSTEM_CHANGE_ATTR_VALUE_RSP                      = new ProtoID((83 << 8) + 6, typeof(SystemChangePlayerAttrValueRsp), "CMD_SYSTEM_CHANGE_ATTR_VALUE_RSP");
        //!--- player - CMD_PLAYER_ATTR_MODULE_ID = 0x53 = 83 


        //!--- buff模块 ------------------------------------------
        //!--- buff - CMD_PLAYER_BUFF_MODULE_ID = 0x50 = 80
        /// <summary>
        /// client recv : 同步玩家所有buff给自己
        /// </summary>
        public static ProtoID CMD_BUFF_PLAYER_BUFF_NTF                              = new ProtoID((80 << 8) + 1, typeof(PlayerBuffNtf), "CMD_BUFF_PLAYER_BUFF_NTF");
        /// <summary>
        /// client recv : 添加玩家一个buff
        /// </summary>
        public static ProtoID CMD_BUFF_PLAYER_ADD_BUFF_NTF                          = new ProtoID((80 << 8) + 2, typeof(PlayerAddBuffNtf), "CMD_BUFF_PLAYER_ADD_BUFF_NTF");
        /// <summary>
        /// client recv : 移除玩家一个buff
        /// </summary>
        public static ProtoID CMD_BUFF_PLAYER_REMOVE_BUFF_NTF                       = new ProtoID((80 << 8) + 3, typeof(PlayerRemoveBuffNtf), "CMD_BUFF_PLAYER_REMOVE_BUFF_NTF");
        /// <summary>
        /// client recv : 更新玩家的一个buff
        /// </summary>
        public static ProtoID CMD_BUFF_PLAYER_UPDATE_BUFF_NTF                       = new ProtoID((80 << 8) + 4, typeof(PlayerUpdateBuffNtf), "CMD_BUFF_PLAYER_UPDATE_BUFF_NTF");
        /// <summary>
        /// client send : 根据buffid查找玩家的buff
        /// </summary>
        public static ProtoID CMD_BUFF_FIND_BUFF_BY_ID_REQ                          = new ProtoID((80 << 8) + 5, typeof(FindBuffByIdReq), "CMD_BUFF_FIND_BUFF_BY_ID_REQ");
        /// <summary>
        /// client recv : 根据buffid查找玩家的buff返回
        /// </summary>
        public static ProtoID CMD_BUFF_FIND_BUFF_BY_ID_RSP                          = new ProtoID((80 << 8) + 6, typeof(FindBuffByIdRsp), "CMD_BUFF_FIND_BUFF_BY_ID_RSP");
        /// <summary>
        /// client send : 根据bufftype查找玩家的buff
        /// </summary>
        public static ProtoID CMD_BUFF_FIND_BUFF_BY_TYPE_REQ                        = new ProtoID((80 << 8) + 7, typeof(FindBuffByTypeReq), "CMD_BUFF_FIND_BUFF_BY_TYPE_REQ");
        /// <summary>
        /// client recv : 根据bufftype查找玩家的buff-返回
        /// </summary>
        public static ProtoID CMD_BUFF_FIND_BUFF_BY_TYPE_RSP                        = new ProtoID((80 << 8) + 8, typeof(FindBuffByTypeRsp), "CMD_BUFF_FIND_BUFF_BY_TYPE_RSP");
        //!--- buff - CMD_PLAYER_BUFF_MODULE_ID = 0x50 = 80


        //!--- chat模块 ------------------------------------------
        //!--- chat - Player CMD_CHAT_MODULE_ID = 0x48 = 72 --------
        public static ProtoID CMD_CHAT_PLAYER_REQ                                   = new ProtoID((72 << 8) + 1, typeof(PlayerChatReq), "CMD_CHAT_PLAYER_REQ", true);
        /// <summary>
        /// (72 &lt;&lt; 8) + 2 = 18434, hex 0x4802, so the module byte is 72, matching the 0x48 in
        /// the heading. This entry omits the flag and reads false, while the request above passes
        /// true.
        /// </summary>
        public static ProtoID CMD_CHAT_PLAYER_RSP                                   = new ProtoID((72 << 8) + 2, typeof(PlayerChatRsp), "CMD_CHAT_PLAYER_RSP");
        /// <summary>
        /// (72 &lt;&lt; 8) + 3 = 18435. Converting a ushort 18435 yields this instance. GetModuleID
        /// on it gives 72, because the right shift drops the low byte 3.
        /// </summary>
        public static ProtoID CMD_CHAT_PLAYER_Ntf                                   = new ProtoID((72 << 8) + 3, typeof(PlayerChatNtf), "CMD_CHAT_PLAYER_Ntf");

        /// <summary>
        /// 发起系统聊天
        /// </summary>
        public static ProtoID CMD_CHAT_SYSTEM_REQ                                   = new ProtoID((72 << 8) + 4, typeof(SystemChatReq), "CMD_CHAT_SYSTEM_REQ", true);
        /// <summary>
        /// (72 &lt;&lt; 8) + 5 = 18437, with the default false flag.
        /// </summary>
        public static ProtoID CMD_CHAT_SYSTEM_RSP                                   = new ProtoID((72 << 8) + 5, typeof(SystemChatRsp), "CMD_CHAT_SYSTEM_RSP");
        /// <summary>
        /// (72 &lt;&lt; 8) + 6 = 18438. Fields register in the textual order of their declarations,
        /// not in numeric order. That order matters only when two fields share a number or a body
        /// type.
        /// </summary>
        public static ProtoID CMD_CHAT_SYSTEM_Ntf                                   = new ProtoID((72 << 8) + 6, typeof(SystemChatNtf), "CMD_CHAT_SYSTEM_Ntf");

        /// <summary>
        /// 服务器使用静态表的文本信息向客户端发送一条聊天消息
        /// </summary>
        public static ProtoID CMD_CHAT_SERVER_TEXT_Ntf                              = new ProtoID((72 << 8) + 7, typeof(ServerTextNtf), "CMD_CHAT_SERVER_TEXT_Ntf");

        //!--- chat - Player CMD_CHAT_MODULE_ID = 0x48 = 72 --------


        //!--- couple模块 ----------------------------------------
        //!--- couple - CMD_COUPLE_MODULE_ID = 0x4f = 79
        public static ProtoID CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_REQ                 = new ProtoID((79 << 8) + 1, typeof(PlayerApplyForCoupleReq), "CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_REQ", true);
        /// <summary>
        /// (79 &lt;&lt; 8) + 2 = 20226, hex 0x4F02, so GetModuleID yields 79.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_RSP                 = new ProtoID((79 << 8) + 2, typeof(PlayerApplyForCoupleRsp), "CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_RSP");
        /// <summary>
        /// (79 &lt;&lt; 8) + 3 = 20227, with the default flag.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_NTF                 = new ProtoID((79 << 8) + 3, typeof(PlayerApplyForCoupleNtf), "CMD_COUPLE_PLAYER_APPLYFOR_COUPLE_NTF");
        /// <summary>
        /// (79 &lt;&lt; 8) + 4 = 20228. The trailing true makes AllowdClientSend return true.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_ANSWER_APPLYFOR_COUPLE_REQ          = new ProtoID((79 << 8) + 4, typeof(PlayerAnswerApplyForCoupleReq), "CMD_COUPLE_PLAYER_ANSWER_APPLYFOR_COUPLE_REQ", true);
        public static ProtoID CMD_COUPLE_PLAYER_ANSWER_APPLYFOR_COUPLE_RSP          = new ProtoID((79 << 8) + 5, typeof(PlayerAnswerApplyForCoupleRsp), "CMD_COUPLE_PLAYER_ANSWER_APPLYFOR_COUPLE_RSP");
        /// <summary>
        /// (79 &lt;&lt; 8) + 6 = 20230, flag true.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_BREAKUP_COUPLE_REQ                  = new ProtoID((79 << 8) + 6, typeof(PlayerBreakUpCoupleReq), "CMD_COUPLE_PLAYER_BREAKUP_COUPLE_REQ", true);
        public static ProtoID CMD_COUPLE_PLAYER_BREAKUP_COUPLE_RSP                  = new ProtoID((79 << 8) + 7, typeof(PlayerBreakUpCoupleRsp), "CMD_COUPLE_PLAYER_BREAKUP_COUPLE_RSP");
        /// <summary>
        /// 情侣分手ntf 数据包 
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_BREAKUP_COUPLE_NTF                  = new ProtoID((79 << 8) + 8, typeof(PlayerBreakUpCoupleNtf), "CMD_COUPLE_PLAYER_BREAKUP_COUPLE_NTF");
        /// <summary>
        /// (79 &lt;&lt; 8) + 9 = 20233, flag true.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_GET_COUPLE_INFO_REQ                 = new ProtoID((79 << 8) + 9, typeof(PlayerGetCoupleInfoReq), "CMD_COUPLE_PLAYER_GET_COUPLE_INFO_REQ", true);
        public static ProtoID CMD_COUPLE_PLAYER_GET_COUPLE_INFO_RSP                 = new ProtoID((79 << 8) + 10, typeof(PlayerGetCoupleInfoRsp), "CMD_COUPLE_PLAYER_GET_COUPLE_INFO_RSP");
        public static ProtoID CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_REQ         = new ProtoID((79 << 8) + 11, typeof(PlayerSendCoupleMessageInfoReq), "CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_REQ", true);
        public static ProtoID CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_RSP         = new ProtoID((79 << 8) + 12, typeof(PlayerSendCoupleMessageInfoRsp), "CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_RSP");
        public static ProtoID CMD_COUPLE_PLAYER_UPDATE_COUPLE_INFO_NTF              = new ProtoID((79 << 8) + 13, typeof(PlayerUpdateCoupleInfoNtf), "CMD_COUPLE_PLAYER_UPDATE_COUPLE_INFO_NTF");
        public static ProtoID CMD_COUPLE_PLAYER_GET_COUPLE_MESSAGEINFO_REQ          = new ProtoID((79 << 8) + 14, typeof(PlayerGetCoupleMessageInfoReq), "CMD_COUPLE_PLAYER_GET_COUPLE_MESSAGEINFO_REQ", true);
        public static ProtoID CMD_COUPLE_PLAYER_GET_COUPLE_MESSAGEINFO_RSP          = new ProtoID((79 << 8) + 15, typeof(PlayerGetCoupleMessageInfoRsp), "CMD_COUPLE_PLAYER_GET_COUPLE_MESSAGEINFO_RSP");
        /// <summary>
        /// (79 &lt;&lt; 8) + 16 = 20240. This entry passes true even though its name ends in NTF.
        /// AllowdClientSend reports only the stored flag and never reads the name.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_ADD_COUPLE_EXP_NTF                  = new ProtoID((79 << 8) + 16, typeof(PlayerAddCoupleExpNtf), "CMD_COUPLE_PLAYER_ADD_COUPLE_EXP_NTF", true);
        /// <summary>
        /// (79 &lt;&lt; 8) + 17 = 20241, with the default false flag, so AllowdClientSend returns
        /// false for it.
        /// </summary>
        public static ProtoID CMD_COUPLE_SERVER_GET_COUPLE_INFO_REQ                 = new ProtoID((79 << 8) + 17, typeof(ServerGetCoupleInfoReq), "CMD_COUPLE_SERVER_GET_COUPLE_INFO_REQ");
        public static ProtoID CMD_COUPLE_SERVER_GET_COUPLE_INFO_RSP                 = new ProtoID((79 << 8) + 18, typeof(ServerGetCoupleInfoRsp), "CMD_COUPLE_SERVER_GET_COUPLE_INFO_RSP");
        /// <summary>
        /// (79 &lt;&lt; 8) + 24 = 20248. No field in this class uses low bytes 19 to 23 of module
        /// 79. Converting 20243, for example, returns CMD_STATIC_NULL unless some subclass
        /// registers that value.
        /// </summary>
        public static ProtoID CMD_WEDDING_PLAYER_BREAKUP_MARRY_REQ                  = new ProtoID((79 << 8) + 24, typeof(PlayerBreakUpMarryReq), "CMD_WEDDING_PLAYER_BREAKUP_MARRY_REQ", true);
        public static ProtoID CMD_WEDDING_PLAYER_BREAKUP_MARRY_RSP                  = new ProtoID((79 << 8) + 25, typeof(PlayerBreakUpMarryRsp), "CMD_WEDDING_PLAYER_BREAKUP_MARRY_RSP");
        public static ProtoID CMD_WEDDING_PLAYER_BREAKUP_MARRY_NTF                  = new ProtoID((79 << 8) + 26, typeof(PlayerBreakUpMarryNtf), "CMD_WEDDING_PLAYER_BREAKUP_MARRY_NTF");
        public static ProtoID CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_REQ           = new ProtoID((79 << 8) + 27, typeof(PlayerGoBackBreakUpMarryReq), "CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_REQ", true);
        public static ProtoID CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_RSP           = new ProtoID((79 << 8) + 28, typeof(PlayerGoBackBreakUpMarryRsp), "CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_RSP");
        /// <summary>
        /// 取消分手   响应ntf
        /// </summary>
        public static ProtoID CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_NTF           = new ProtoID((79 << 8) + 29, typeof(PlayerGoBackBreakUpMarryNtf), "CMD_WEDDING_PLAYER_GOBACK_BREAKUP_MARRY_NTF");
        /// <summary>
        /// (79 &lt;&lt; 8) + 30 = 20254, flag true.
        /// </summary>
        public static ProtoID CMD_WEDDING_PLAYER_BLESS_FOR_COUPLE_REQ               = new ProtoID((79 << 8) + 30, typeof(PlayerBlessForCoupleReq), "CMD_WEDDING_PLAYER_BLESS_FOR_COUPLE_REQ", true);
        public static ProtoID CMD_WEDDING_PLAYER_BLESS_FOR_COUPLE_RSP               = new ProtoID((79 << 8) + 31, typeof(PlayerBlessForCoupleRsp), "CMD_WEDDING_PLAYER_BLESS_FOR_COUPLE_RSP");
        public static ProtoID CMD_WEDDING_PLAYER_CHANGE_OATH_REQ                    = new ProtoID((79 << 8) + 32, typeof(PlayerChangeOathReq), "CMD_WEDDING_PLAYER_CHANGE_OATH_REQ", true);
        public static ProtoID CMD_WEDDING_PLAYER_CHANGE_OATH_RSP                    = new ProtoID((79 << 8) + 33, typeof(PlayerChangeOathRsp), "CMD_WEDDING_PLAYER_CHANGE_OATH_RSP");
        /// <summary>
        /// (79 &lt;&lt; 8) + 34 = 20258, with the default flag.
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_MARRIED_TO_COUPLE_NTF               = new ProtoID((79 << 8) + 34, typeof(PlayerMarriedToCoupleNtf), "CMD_COUPLE_PLAYER_MARRIED_TO_COUPLE_NTF");
        /// <summary>
        /// (79 &lt;&lt; 8) + 35 = 20259. Its name has no module prefix, but GetModuleID still
        /// reports 79, because the module comes only from the high byte of the value.
        /// </summary>
        public static ProtoID CMD_ON_CROSS_TIME_NTF                                 = new ProtoID((79 << 8) + 35, typeof(OnCrossTimeNtf), "CMD_ON_CROSS_TIME_NTF");
        public static ProtoID CMD_CHANGE_COUPLE_EXTRA_NTF                           = new ProtoID((79 << 8) + 36, typeof(ChangeCoupleExtraNtf), "CMD_CHANGE_COUPLE_EXTRA_NTF");
        /// <summary>
        /// 客户端发起立马离婚请求
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_BREAKUPMARRYNOW_REQ                 = new ProtoID((79 << 8) + 37, typeof(PlayerBreakUpMarryNowReq), "CMD_COUPLE_PLAYER_BREAKUPMARRYNOW_REQ", true);
        /// <summary>
        /// 客户端发起立马恢复离婚请求失败
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_BREAKUPMARRYFAILNOW_RSP             = new ProtoID((79 << 8) + 38, typeof(PlayerBreakUpMarryNowFailRsp), "CMD_COUPLE_PLAYER_BREAKUPMARRYFAILNOW_RSP");
        /// <summary>
        /// 玩家单方面分手 ntf 
        /// </summary>
        public static ProtoID CMD_COUPLE_PLAYER_BREAKINGUPMARRY_NTF                 = new ProtoID((79 << 8) + 39, typeof(PlayerBreakingUpMarryNtf), "CMD_COUPLE_PLAYER_BREAKINGUPMARRY_NTF");
        //!--- couple - CMD_COUPLE_MODULE_ID = 0x4f = 79


        //!--- dance - Team CMD_DANCEGROUP_MODULE_ID = 0x4e = 78 
        // dance - 组队 group 请求 
        public static ProtoID CMD_DANCEGROUP_GETGROUPLISTPAGINGINFO_REQ             = new ProtoID((78 << 8) + 1, typeof(GetDanceGroupListPagingInfoReq), "CMD_DANCEGROUP_GETGROUPLISTPAGINGINFO_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 2 = 19970, hex 0x4E02, module 78 as in the heading.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETGROUPLISTPAGINGINFO_RSP             = new ProtoID((78 << 8) + 2, typeof(GetDanceGroupListPagingInfoRsp), "CMD_DANCEGROUP_GETGROUPLISTPAGINGINFO_RSP");
        /// <summary>
        /// 查找舞团 根据用户输入的id或者名称查找指定的舞团
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_FINDDANCEGROUP_REQ                     = new ProtoID((78 << 8) + 3, typeof(FindDanceGroupReq), "CMD_DANCEGROUP_FINDDANCEGROUP_REQ", true);

        // dance - 申请 apply 请求
        /// <summary>
        /// 获取指定舞团的详细信息
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETDANCEGROUPINFOAPPLIEDLIST_REQ       = new ProtoID((78 << 8) + 4, typeof(PlayerGetDanceGroupInfoAppliedListReq), "CMD_DANCEGROUP_GETDANCEGROUPINFOAPPLIEDLIST_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 5 = 19973, with the default flag.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETDANCEGROUPINFOAPPLIEDLIST_RSP       = new ProtoID((78 << 8) + 5, typeof(PlayerGetDanceGroupInfoAppliedListRsp), "CMD_DANCEGROUP_GETDANCEGROUPINFOAPPLIEDLIST_RSP");
        public static ProtoID CMD_DANCEGROUP_APPLYJOINDANCEGROUP_REQ                = new ProtoID((78 << 8) + 6, typeof(PlayerApplyJoinDanceGroupReq), "CMD_DANCEGROUP_APPLYJOINDANCEGROUP_REQ", true);
        public static ProtoID CMD_DANCEGROUP_APPLYJOINDANCEGROUP_RSP                = new ProtoID((78 << 8) + 7, typeof(PlayerApplyJoinDanceGroupRsp), "CMD_DANCEGROUP_APPLYJOINDANCEGROUP_RSP");
        public static ProtoID CMD_DANCEGROUP_CANCELAPPLYJOINDANCEGROUP_REQ          = new ProtoID((78 << 8) + 8, typeof(PlayerCancelApplyJoinDanceGroupReq), "CMD_DANCEGROUP_CANCELAPPLYJOINDANCEGROUP_REQ", true);
        public static ProtoID CMD_DANCEGROUP_CANCELAPPLYJOINDANCEGROUP_RSP          = new ProtoID((78 << 8) + 9, typeof(PlayerCancelApplyJoinDanceGroupRsp), "CMD_DANCEGROUP_CANCELAPPLYJOINDANCEGROUP_RSP");
        public static ProtoID CMD_DANCEGROUP_CREATEDANCEGROUP_REQ                   = new ProtoID((78 << 8) + 10, typeof(PlayerCreateDanceGroupReq), "CMD_DANCEGROUP_CREATEDANCEGROUP_REQ", true);
        public static ProtoID CMD_DANCEGROUP_CREATEDANCEGROUP_RSP                   = new ProtoID((78 << 8) + 11, typeof(PlayerCreateDanceGroupRsp), "CMD_DANCEGROUP_CREATEDANCEGROUP_RSP");

        //!--- 玩家已在舞团 CMD_DANCEGROUP_MODULE_ID = 0x4e = 78
        /// <summary>
        /// 玩家进入自己的舞团
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_ENTERROLEDANCEGROUP_REQ                        = new ProtoID((78 << 8) + 12, typeof(EnterRoleDanceGroupReq), "CMD_DANCEGROUP_ENTERROLEDANCEGROUP_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 13 = 19981. This entry omits the flag, so it reads false.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_ENTERROLEDANCEGROUP_RSP                        = new ProtoID((78 << 8) + 13, typeof(EnterRoleDanceGroupRsp), "CMD_DANCEGROUP_ENTERROLEDANCEGROUP_RSP");
        //!---> 进入界面
        public static ProtoID CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_REQ                      = new ProtoID((78 << 8) + 14, typeof(GetRoleDanceGroupInfoReq), "CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 15 = 19983, with the default flag false.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_RSP                      = new ProtoID((78 << 8) + 15, typeof(GetRoleDanceGroupInfoRsp), "CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_RSP");
        //!---> 同时打开该界面
        public static ProtoID CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_REQ          = new ProtoID((78 << 8) + 16, typeof(GetRoleDanceGroupMemberPagingInfoReq), "CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 17 = 19985.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_RSP          = new ProtoID((78 << 8) + 17, typeof(GetRoleDanceGroupMemberPagingInfoRsp), "CMD_DANCEGROUP_GETROLEDANCEGROUPMEMBERPAGINGINFO_RSP");
        
        //!---> 操作舞团 任免成员
        public static ProtoID CMD_DANCEGROUP_PLAYER_CHANGE_DG_MEMBER_JOB_REQ                = new ProtoID((78 << 8) + 18, typeof(PlayerChangeMemberJobReq), "CMD_DANCEGROUP_PLAYER_CHANGE_DG_MEMBER_JOB_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_CHANGE_DG_MEMBER_JOB_RSP                = new ProtoID((78 << 8) + 19, typeof(PlayerChangeMemberJobRsp), "CMD_DANCEGROUP_PLAYER_CHANGE_DG_MEMBER_JOB_RSP");
        public static ProtoID CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_REQ                      = new ProtoID((78 << 8) + 20, typeof(PlayerKickDanceGroupMemberReq), "CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_RSP                      = new ProtoID((78 << 8) + 21, typeof(PlayerKickDanceGroupMemberRsp), "CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_RSP");
        /// <summary>
        /// (78 &lt;&lt; 8) + 24 = 19992. No field in this class uses low bytes 22 and 23 of module
        /// 78, so the values jump from 19989 to 19992.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_PLAYER_RENAME_DG_JOB_NAME_REQ                  = new ProtoID((78 << 8) + 24, typeof(PlayerRenameDGJobNameReq), "CMD_DANCEGROUP_PLAYER_RENAME_DG_JOB_NAME_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_RENAME_DG_JOB_NAME_RSP                  = new ProtoID((78 << 8) + 25, typeof(PlayerRenameDGJobNameRsp), "CMD_DANCEGROUP_PLAYER_RENAME_DG_JOB_NAME_RSP");
        //!---> 操作舞团 设置设置徽章
        public static ProtoID CMD_DANCEGROUP_PLAYER_CHANGE_DG_BADGE_REQ                     = new ProtoID((78 << 8) + 26, typeof(PlayerChangeDGBadgeReq), "CMD_DANCEGROUP_PLAYER_CHANGE_DG_BADGE_REQ", true);
        /// <summary>
        /// (78 &lt;&lt; 8) + 27 = 19995, with the default flag.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_PLAYER_CHANGE_DG_BADGE_RSP                     = new ProtoID((78 << 8) + 27, typeof(PlayerChangeDGBadgeRsp), "CMD_DANCEGROUP_PLAYER_CHANGE_DG_BADGE_RSP");
        public static ProtoID CMD_DANCEGROUP_PLAYER_GET_DG_RECORD_LIST_REQ                  = new ProtoID((78 << 8) + 28, typeof(PlayerGetDanceGroupRecordListReq), "CMD_DANCEGROUP_PLAYER_GET_DG_RECORD_LIST_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_GET_DG_RECORD_LIST_RSP                  = new ProtoID((78 << 8) + 29, typeof(PlayerGetDanceGroupRecordListRsp), "CMD_DANCEGROUP_PLAYER_GET_DG_RECORD_LIST_RSP");
        public static ProtoID CMD_DANCEGROUP_GETJOINDANCEGROUPAPPLICANTLIST_REQ             = new ProtoID((78 << 8) + 30, typeof(GetJoinDanceGroupApplicantListReq), "CMD_DANCEGROUP_GETJOINDANCEGROUPAPPLICANTLIST_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETJOINDANCEGROUPAPPLICANTLIST_RSP             = new ProtoID((78 << 8) + 31, typeof(GetJoinDanceGroupApplicantListRsp), "CMD_DANCEGROUP_GETJOINDANCEGROUPAPPLICANTLIST_RSP");
        public static ProtoID CMD_DANCEGROUP_APPROVEJOINDANCEGROUPAPPLY_REQ                 = new ProtoID((78 << 8) + 32, typeof(ApproveJoinDanceGroupApplyReq), "CMD_DANCEGROUP_APPROVEJOINDANCEGROUPAPPLY_REQ", true);
        public static ProtoID CMD_DANCEGROUP_APPROVEJOINDANCEGROUPAPPLY_RSP                 = new ProtoID((78 << 8) + 33, typeof(ApproveJoinDanceGroupApplyRsp), "CMD_DANCEGROUP_APPROVEJOINDANCEGROUPAPPLY_RSP");
        public static ProtoID CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_REQ                  = new ProtoID((78 << 8) + 34, typeof(RejectJoinDanceGroupApplyReq), "CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_REQ", true);
        public static ProtoID CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_RSP                  = new ProtoID((78 << 8) + 35, typeof(RejectJoinDanceGroupApplyRsp), "CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_RSP");
        /// <summary>
        /// 舞团捐赠
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_PLAYER_DONATE_DG_RES_REQ                       = new ProtoID((78 << 8) + 36, typeof(PlayerDonateDGResourceReq), "CMD_DANCEGROUP_PLAYER_DONATE_DG_RES_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_DONATE_DG_RES_RSP                       = new ProtoID((78 << 8) + 37, typeof(PlayerDonateDGResourceRsp), "CMD_DANCEGROUP_PLAYER_DONATE_DG_RES_RSP");
        public static ProtoID CMD_DANCEGROUP_PLAYER_LEAVE_DG_REQ                            = new ProtoID((78 << 8) + 38, typeof(PlayerLeaveDanceGroupReq), "CMD_DANCEGROUP_PLAYER_LEAVE_DG_REQ", true);
        public static ProtoID CMD_DANCEGROUP_PLAYER_LEAVE_DG_RSP                            = new ProtoID((78 << 8) + 39, typeof(PlayerLeaveDanceGroupRsp), "CMD_DANCEGROUP_PLAYER_LEAVE_DG_RSP");
        public static ProtoID CMD_DANCEGROUP_DISMISSDANCEGROUP_REQ                          = new ProtoID((78 << 8) + 40, typeof(PlayerDismissDanceGroupReq), "CMD_DANCEGROUP_DISMISSDANCEGROUP_REQ", true);
        public static ProtoID CMD_DANCEGROUP_DISMISSDANCEGROUP_RSP                          = new ProtoID((78 << 8) + 41, typeof(PlayerDismissDanceGroupRsp), "CMD_DANCEGROUP_DISMISSDANCEGROUP_RSP");
        /// <summary>
        /// (78 &lt;&lt; 8) + 42 = 20010. It takes the default flag, so AllowdClientSend returns
        /// false.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_DISMISSDANCEGROUPCOUNTDOWN_NTF                 = new ProtoID((78 << 8) + 42, typeof(DismissDanceGroupCountDownNtf), "CMD_DANCEGROUP_DISMISSDANCEGROUPCOUNTDOWN_NTF");
        public static ProtoID CMD_DANCEGROUP_CANCELDISMISSDANCEGROUP_REQ                    = new ProtoID((78 << 8) + 43, typeof(PlayerCancelDismissDanceGroupReq), "CMD_DANCEGROUP_CANCELDISMISSDANCEGROUP_REQ", true);
        public static ProtoID CMD_DANCEGROUP_CANCELDISMISSDANCEGROUP_RSP                    = new ProtoID((78 << 8) + 44, typeof(PlayerCancelDismissDanceGroupRsp), "CMD_DANCEGROUP_CANCELDISMISSDANCEGROUP_RSP");
        /// <summary>
        /// (78 &lt;&lt; 8) + 45 = 20013.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_CANCELDISMISSDANCEGROUPCOUNTDOWN_NTF           = new ProtoID((78 << 8) + 45, typeof(CancelDismissDanceGroupCountDownNtf), "CMD_DANCEGROUP_CANCELDISMISSDANCEGROUPCOUNTDOWN_NTF");
        public static ProtoID CMD_DANCEGROUP_DANCEGROUPDISMISSED_NTF                        = new ProtoID((78 << 8) + 46, typeof(DanceGroupDismissedNtf), "CMD_DANCEGROUP_DANCEGROUPDISMISSED_NTF");
        public static ProtoID CMD_DANCEGROUP_UPDATEDANCEGROUPINFO_NTF                       = new ProtoID((78 << 8) + 47, typeof(UpdateDanceGroupInfoNtf), "CMD_DANCEGROUP_UPDATEDANCEGROUPINFO_NTF");
        /// <summary>
        /// (78 &lt;&lt; 8) + 49 = 20017. No field here uses (78 &lt;&lt; 8) + 48 = 20016, so that
        /// value converts to CMD_STATIC_NULL unless a subclass registers it.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_EDITSUMMARY_REQ                                = new ProtoID((78 << 8) + 49, typeof(EditDanceGroupSummaryReq), "CMD_DANCEGROUP_EDITSUMMARY_REQ", true);
        public static ProtoID CMD_DANCEGROUP_EDITSUMMARY_RSP                                = new ProtoID((78 << 8) + 50, typeof(EditDanceGroupSummaryRsp), "CMD_DANCEGROUP_EDITSUMMARY_RSP");
        public static ProtoID CMD_DANCEGROUP_EDITANNOUNCEMENT_REQ                           = new ProtoID((78 << 8) + 51, typeof(EditDanceGroupAnnouncementReq), "CMD_DANCEGROUP_EDITANNOUNCEMENT_REQ", true);
        public static ProtoID CMD_DANCEGROUP_EDITANNOUNCEMENT_RSP                           = new ProtoID((78 << 8) + 52, typeof(EditDanceGroupAnnouncementRsp), "CMD_DANCEGROUP_EDITANNOUNCEMENT_RSP");

        // -- 舞团活动
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYINFO_REQ                            = new ProtoID((78 << 8) + 53, typeof(GetDanceGroupActivityInfoReq), "CMD_DANCEGROUP_GETACTIVITYINFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYINFO_RSP                            = new ProtoID((78 << 8) + 54, typeof(GetDanceGroupActivityInfoRsp), "CMD_DANCEGROUP_GETACTIVITYINFO_RSP");
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYSIGNININFO_REQ                      = new ProtoID((78 << 8) + 55, typeof(GetDGActivitySignInInfoReq), "CMD_DANCEGROUP_GETACTIVITYSIGNININFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYSIGNININFO_RSP                      = new ProtoID((78 << 8) + 56, typeof(GetDGActivitySignInInfoRsp), "CMD_DANCEGROUP_GETACTIVITYSIGNININFO_RSP");
        public static ProtoID CMD_DANCEGROUP_SIGNINACTIVITYSIGNIN_REQ                       = new ProtoID((78 << 8) + 57, typeof(SignInDGActivityReq), "CMD_DANCEGROUP_SIGNINACTIVITYSIGNIN_REQ", true);
        public static ProtoID CMD_DANCEGROUP_SIGNINACTIVITYSIGNIN_RSP                       = new ProtoID((78 << 8) + 58, typeof(SignInDGActivityRsp), "CMD_DANCEGROUP_SIGNINACTIVITYSIGNIN_RSP");
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYBOOMINFO_REQ                        = new ProtoID((78 << 8) + 59, typeof(GetDGActivityBoomInfoReq), "CMD_DANCEGROUP_GETACTIVITYBOOMINFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYBOOMINFO_RSP                        = new ProtoID((78 << 8) + 60, typeof(GetDGActivityBoomInfoRsp), "CMD_DANCEGROUP_GETACTIVITYBOOMINFO_RSP");
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYBOOMREWARD_REQ                     = new ProtoID((78 << 8) + 61, typeof(DrawDGActivityBoomRewardReq), "CMD_DANCEGROUP_DRAWACTIVITYBOOMREWARD_REQ", true);
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYBOOMREWARD_RSP                     = new ProtoID((78 << 8) + 62, typeof(DrawDGActivityBoomRewardRsp), "CMD_DANCEGROUP_DRAWACTIVITYBOOMREWARD_RSP");
        /// <summary>
        /// (78 &lt;&lt; 8) + 64 = 20032, skipping 63. The default flag marks it as not
        /// client-sendable in this registry.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_ACTIVITYCONFIG_NTF                             = new ProtoID((78 << 8) + 64, typeof(DanceGroupActivityConfigNtf), "CMD_DANCEGROUP_ACTIVITYCONFIG_NTF");
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYMISSIONINFO_REQ                     = new ProtoID((78 << 8) + 65, typeof(GetDGActivityMissionInfoReq), "CMD_DANCEGROUP_GETACTIVITYMISSIONINFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYMISSIONINFO_RSP                     = new ProtoID((78 << 8) + 66, typeof(GetDGActivityMissionInfoRsp), "CMD_DANCEGROUP_GETACTIVITYMISSIONINFO_RSP");
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYMISSIONREWARD_REQ                  = new ProtoID((78 << 8) + 67, typeof(DrawDGActivityMissionRewardReq), "CMD_DANCEGROUP_DRAWACTIVITYMISSIONREWARD_REQ", true);
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYMISSIONREWARD_RSP                  = new ProtoID((78 << 8) + 68, typeof(DrawDGActivityMissionRewardRsp), "CMD_DANCEGROUP_DRAWACTIVITYMISSIONREWARD_RSP");
        /// <summary>
        /// 邀请好友加入舞团
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_INVITEFRIENDJOIN_REQ                           = new ProtoID((78 << 8) + 69, typeof(InviteFriendJoinDanceGroupReq), "CMD_DANCEGROUP_INVITEFRIENDJOIN_REQ", true);
        public static ProtoID CMD_DANCEGROUP_INVITEFRIENDJOIN_RSP                           = new ProtoID((78 << 8) + 70, typeof(InviteFriendJoinDanceGroupRsp), "CMD_DANCEGROUP_INVITEFRIENDJOIN_RSP");

        /// <summary>
        /// 响应好友加入舞团
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_CONFIRMFRIENDJOIN_REQ                          = new ProtoID((78 << 8) + 71, typeof(ConfirmFriendJoinDanceGroupInvitingReq), "CMD_DANCEGROUP_CONFIRMFRIENDJOIN_REQ", true);
        public static ProtoID CMD_DANCEGROUP_CONFIRMFRIENDJOIN_RSP                          = new ProtoID((78 << 8) + 72, typeof(ConfirmFriendJoinDanceGroupInvitingRsp), "CMD_DANCEGROUP_CONFIRMFRIENDJOIN_RSP");
        public static ProtoID CMD_DANCEGROUP_CONFIRMFRIENDJOIN_NTF                          = new ProtoID((78 << 8) + 73, typeof(ConfirmFriendJoinDanceGroupInvitingNtf), "CMD_DANCEGROUP_CONFIRMFRIENDJOIN_NTF");
        public static ProtoID CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_NTF                      = new ProtoID((78 << 8) + 74, typeof(PlayerKickDanceGroupMemberNtf), "CMD_DANCEGROUP_PLAYER_KICK_DG_MEMBER_NTF");
        /// <summary>
        /// 舞团涂鸦
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYDOODLEINFO_REQ                      = new ProtoID((78 << 8) + 75, typeof(GetDGActivityDoodleInfoReq), "CMD_DANCEGROUP_GETACTIVITYDOODLEINFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETACTIVITYDOODLEINFO_RSP                      = new ProtoID((78 << 8) + 76, typeof(GetDGActivityDoodlenInfoRsp), "CMD_DANCEGROUP_GETACTIVITYDOODLEINFO_RSP");
        public static ProtoID CMD_DANCEGROUP_DOODLEACTIVITYDOODLE_REQ                       = new ProtoID((78 << 8) + 77, typeof(DoodleDGActivityDoodleReq), "CMD_DANCEGROUP_DOODLEACTIVITYDOODLE_REQ", true);
        public static ProtoID CMD_DANCEGROUP_DOODLEACTIVITYDOODLE_RSP                       = new ProtoID((78 << 8) + 78, typeof(DoodleDGActivityDoodleRsp), "CMD_DANCEGROUP_DOODLEACTIVITYDOODLE_RSP");
        /// <summary>
        /// (78 &lt;&lt; 8) + 79 = 20047, flag true. The entries at low bytes 80 and 81 follow below
        /// it.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYDOODLEFINISHREWARD_REQ             = new ProtoID((78 << 8) + 79, typeof(DrawDGActivityDoodleFinishRewardReq), "CMD_DANCEGROUP_DRAWACTIVITYDOODLEFINISHREWARD_REQ", true);
        
        //!--- 广播
        public static ProtoID CMD_DANCEGROUP_BROADCAST_REQ                                  = new ProtoID((78 << 8) + 80, typeof(DanceGroupBroadcastReq), "CMD_DANCEGROUP_BROADCAST_REQ");
        
        /// <summary>
        /// (78 &lt;&lt; 8) + 81 = 20049, declared after the broadcast entry at 80. Registration
        /// follows the text, which matters only when two fields share a value or a body type.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_DRAWACTIVITYDOODLEFINISHREWARD_RSP             = new ProtoID((78 << 8) + 81, typeof(DrawDGActivityDoodleFinishRewardRsp), "CMD_DANCEGROUP_DRAWACTIVITYDOODLEFINISHREWARD_RSP");
        //!--- 舞团商店
        public static ProtoID CMD_DANCEGROUP_GETSTOREINFO_REQ                               = new ProtoID((78 << 8) + 82, typeof(GetDanceGroupStoreInfoReq), "CMD_DANCEGROUP_GETSTOREINFO_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GETSTOREINFO_RSP                               = new ProtoID((78 << 8) + 83, typeof(GetDanceGroupStoreInfoRsp), "CMD_DANCEGROUP_GETSTOREINFO_RSP");
        public static ProtoID CMD_DANCEGROUP_SUBMITSTOREPURCHASE_REQ                        = new ProtoID((78 << 8) + 84, typeof(SubmitDanceGroupStorePurchaseReq), "CMD_DANCEGROUP_SUBMITSTOREPURCHASE_REQ", true);
        public static ProtoID CMD_DANCEGROUP_SUBMITSTOREPURCHASE_RSP                        = new ProtoID((78 << 8) + 85, typeof(SubmitDanceGroupStorePurchaseRsp), "CMD_DANCEGROUP_SUBMITSTOREPURCHASE_RSP");
        public static ProtoID CMD_DANCEGROUP_ROLEMEMBERCHANGE_NTF                           = new ProtoID((78 << 8) + 86, typeof(RoleMemberChangedNtf), "CMD_DANCEGROUP_ROLEMEMBERCHANGE_NTF");
        
        //!--- 舞团成长值变化
        public static ProtoID CMD_DANCEGROUP_REACHITEMCHANGING_NTF                          = new ProtoID((78 << 8) + 87, typeof(DanceGroupReachItemChangingNtf), "CMD_DANCEGROUP_REACHITEMCHANGING_NTF");
        /// <summary>
        /// (78 &lt;&lt; 8) + 88 = 20056.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_MEMBERAUTHORITYCHANGED_NTF                     = new ProtoID((78 << 8) + 88, typeof(MemberAuthorityChangedNtf), "CMD_DANCEGROUP_MEMBERAUTHORITYCHANGED_NTF");
        public static ProtoID CMD_DANCEGROUP_GET_INVITEE_LIST_OF_DGMEMBERS_REQ              = new ProtoID((78 << 8) + 89, typeof(GetInviteeListOfDGMembersReq), "CMD_DANCEGROUP_GET_INVITEE_LIST_OF_DGMEMBERS_REQ", true);
        public static ProtoID CMD_DANCEGROUP_GET_INVITEE_LIST_OF_DGMEMBERS_RSP              = new ProtoID((78 << 8) + 90, typeof(GetInviteeListOfDGMembersRsp), "CMD_DANCEGROUP_GET_INVITEE_LIST_OF_DGMEMBERS_RSP");
        public static ProtoID CMD_CHANGE_DANCEGROUP_EXTRA_NTF                               = new ProtoID((78 << 8) + 91, typeof(ChangeDanceGroupExtraNtf), "CMD_CHANGE_DANCEGROUP_EXTRA_NTF");

        /// <summary>
        /// 被拒绝加入舞团
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_NTF                  = new ProtoID((78 << 8) + 92, typeof(RejectJoinDanceGroupApplyNtf), "CMD_DANCEGROUP_REJECTJOINDANCEGROUPAPPLY_NTF");
        public static ProtoID CMD_DANCEGROUP_APPLYJOINDANCEGROUP_NTF                        = new ProtoID((78 << 8) + 93, typeof(PlayerApplyJoinDanceGroupNtf), "CMD_DANCEGROUP_APPLYJOINDANCEGROUP_NTF");
        public static ProtoID CMD_DANCEGROUP_COMMONCONFIG_NTF                               = new ProtoID((78 << 8) + 94, typeof(DanceGroupCommonConfigInfoNtf), "CMD_DANCEGROUP_COMMONCONFIG_NTF");
        /// <summary>
        /// (78 &lt;&lt; 8) + 95 = 20063. The name has no Req, Rsp or Ntf suffix, and the flag stays
        /// false.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_AddBoomPoints                                  = new ProtoID((78 << 8) + 95, typeof(DanceGroupAddBoomPoints), "CMD_DANCEGROUP_AddBoomPoints");
        public static ProtoID CMD_DANCEGROUP_AddContributionPoints                          = new ProtoID((78 << 8) + 96, typeof(DanceGroupAddContributionPoints), "CMD_DANCEGROUP_AddContributionPoints");

        /// <summary>
        /// (78 &lt;&lt; 8) + 97 = 20065. It passes no true, so AllowdClientSend returns false for
        /// it even though the name ends in Req.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_ConsumeExploit_Req                             = new ProtoID((78 << 8) + 97, typeof(DanceConsumeExploitReq), "CMD_DANCEGROUP_ConsumeExploit_Req");
        public static ProtoID CMD_DANCEGROUP_ConsumeExploit_Rsp                             = new ProtoID((78 << 8) + 98, typeof(DanceConsumeExploitRsp), "CMD_DANCEGROUP_ConsumeExploit_Rsp");

        /// <summary>
        /// (78 &lt;&lt; 8) + 99 = 20067. Values 99 to 105 run consecutively below.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_RedEnvelopeListNtf                             = new ProtoID((78 << 8) + 99, typeof(DanceGroupRedEnvelopListNtf), "CMD_DANCEGROUP_RedEnvelopeListNtf");
        public static ProtoID CMD_DANCEGROUP_OpenRedEnvelopeReq                             = new ProtoID((78 << 8) + 100, typeof(DanceGroupOpenRedEnvelopeReq), "CMD_DANCEGROUP_OpenRedEnvelopeReq", true);
        public static ProtoID CMD_DANCEGROUP_OpenRedEnvelopeRsp                             = new ProtoID((78 << 8) + 101, typeof(DanceGroupOpenRedEnvelopeRsp), "CMD_DANCEGROUP_OpenRedEnvelopeRsp");
        public static ProtoID CMD_DANCEGROUP_CreateRedEnvelopeReq                           = new ProtoID((78 << 8) + 102, typeof(DanceGroupCreateRedEnvelopeReq), "CMD_DANCEGROUP_CreateRedEnvelopeReq", true);
        public static ProtoID CMD_DANCEGROUP_CreateRedEnvelopeRsp                           = new ProtoID((78 << 8) + 103, typeof(DanceGroupCreateRedEnvelopeRsp), "CMD_DANCEGROUP_CreateRedEnvelopeRsp");
        public static ProtoID CMD_DANCEGROUP_GetDanceGroupMemberReq                         = new ProtoID((78 << 8) + 104, typeof(DanceGroupGetDanceGroupMemberReq), "CMD_DANCEGROUP_GetDanceGroupMemberReq", true);
        public static ProtoID CMD_DANCEGROUP_GetDanceGroupMemberRsp                         = new ProtoID((78 << 8) + 105, typeof(DanceGroupGetDanceGroupMemberRsp), "CMD_DANCEGROUP_GetDanceGroupMemberRsp");
        
        /// <summary>
        /// (78 &lt;&lt; 8) + 113 = 20081. Nothing in this class uses low bytes 106 to 112 of module
        /// 78.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_WarPhaseStateNtf                               = new ProtoID((78 << 8) + 113, typeof(DanceGroupWarPhaseNtf), "CMD_DANCEGROUP_WarPhaseStateNtf");
        public static ProtoID CMD_DANCEGROUP_WarOpenEnrollUIReq                            = new ProtoID((78 << 8) + 114, typeof(DanceGroupWarOpenEnrollUIReq), "CMD_DANCEGROUP_WarOpenEnrollUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarOpenEnrollUIRsp                            = new ProtoID((78 << 8) + 115, typeof(DanceGroupWarOpenEnrollUIRsp), "CMD_DANCEGROUP_WarOpenEnrollUIRsp");
        public static ProtoID CMD_DANCEGROUP_WarEnrollReq                                  = new ProtoID((78 << 8) + 116, typeof(DanceGroupWarEnrollReq), "CMD_DANCEGROUP_WarEnrollReq", true);
        public static ProtoID CMD_DANCEGROUP_WarEnrollRsp                                  = new ProtoID((78 << 8) + 117, typeof(DanceGroupWarEnrollRsp), "CMD_DANCEGROUP_WarEnrollRsp");
        public static ProtoID CMD_DANCEGROUP_WarPushPresidentReq                           = new ProtoID((78 << 8) + 118, typeof(DanceGroupWarPushPresidentReq), "CMD_DANCEGROUP_WarPushPresidentReq", true);
        public static ProtoID CMD_DANCEGROUP_WarPushPresidentRsp                           = new ProtoID((78 << 8) + 119, typeof(DanceGroupWarPushPresidentRsp), "CMD_DANCEGROUP_WarPushPresidentRsp");
        public static ProtoID CMD_DANCEGROUP_WarParticipateMemberListReq                   = new ProtoID((78 << 8) + 120, typeof(DanceGroupWarParticipateMemberListReq), "CMD_DANCEGROUP_WarParticipateMemberListReq", true);
        public static ProtoID CMD_DANCEGROUP_WarParticipateMemberListStateNtf              = new ProtoID((78 << 8) + 121, typeof(DanceGroupWarParticipateMemberListStateNtf), "CMD_DANCEGROUP_WarParticipateMemberListStateNtf");
        /// <summary>
        /// (78 &lt;&lt; 8) + 128 = 20096, hex 0x4E80. Low bytes 122 to 127 are unused by this
        /// class.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_WarOpenPrepareUIReq                           = new ProtoID((78 << 8) + 128, typeof(DanceGroupWarOpenPrepareUIReq), "CMD_DANCEGROUP_WarOpenPrepareUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarPrepareUIStateNtf                          = new ProtoID((78 << 8) + 129, typeof(DanceGroupWarPrepareUIStateNtf), "CMD_DANCEGROUP_WarPrepareUIStateNtf");
        public static ProtoID CMD_DANCEGROUP_WarOpenRewardUIReq                            = new ProtoID((78 << 8) + 130, typeof(DanceGroupWarOpenRewardUIReq), "CMD_DANCEGROUP_WarOpenRewardUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarOpenRewardUIRsp                            = new ProtoID((78 << 8) + 131, typeof(DanceGroupWarOpenRewardUIRsp), "CMD_DANCEGROUP_WarOpenRewardUIRsp");
        public static ProtoID CMD_DANCEGROUP_WarOpenMainUIReq                              = new ProtoID((78 << 8) + 132, typeof(DanceGroupWarMainUIReq), "CMD_DANCEGROUP_WarOpenMainUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarMainUIStateNtf                             = new ProtoID((78 << 8) + 133, typeof(DanceGroupWarMainUIStateNtf), "CMD_DANCEGROUP_WarMainUIStateNtf");
        public static ProtoID CMD_DANCEGROUP_WarOpenStageInfoUIReq                         = new ProtoID((78 << 8) + 134, typeof(DanceGroupWarOpenStageInfoUIReq), "CMD_DANCEGROUP_WarOpenStageInfoUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarStageInfoUIStateNtf                        = new ProtoID((78 << 8) + 135, typeof(DanceGroupWarStageInfoUIStateNtf), "CMD_DANCEGROUP_WarStageInfoUIStateNtf");
        public static ProtoID CMD_DANCEGROUP_WarChallengeReq                               = new ProtoID((78 << 8) + 136, typeof(DanceGroupWarChallengeReq), "CMD_DANCEGROUP_WarChallengeReq", true);
        public static ProtoID CMD_DANCEGROUP_WarChallengeRsp                               = new ProtoID((78 << 8) + 137, typeof(DanceGroupWarChallengeRsp), "CMD_DANCEGROUP_WarChallengeRsp");
        /// <summary>
        /// (78 &lt;&lt; 8) + 144 = 20112, hex 0x4E90, flag true. Low bytes 138 to 143 are unused
        /// here.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_WarStartChallengeReq                          = new ProtoID((78 << 8) + 144, typeof(DanceGroupWarStartChallengeReq), "CMD_DANCEGROUP_WarStartChallengeReq", true);
        public static ProtoID CMD_DANCEGROUP_WarStartChallengeRsp                          = new ProtoID((78 << 8) + 145, typeof(DanceGroupWarStartChallengeRsp), "CMD_DANCEGROUP_WarStartChallengeRsp");
        public static ProtoID CMD_DANCEGROUP_WarOpenRankingListUIReq                       = new ProtoID((78 << 8) + 146, typeof(DanceGroupWarOpenRankingListUIReq), "CMD_DANCEGROUP_WarOpenRankingListUIReq", true);
        public static ProtoID CMD_DANCEGROUP_WarRankingListUIStateNtf                      = new ProtoID((78 << 8) + 147, typeof(DanceGroupWarRankingListUIStateNtf), "CMD_DANCEGROUP_WarRankingListUIStateNtf");
        public static ProtoID CMD_DANCEGROUP_WarEditParticipateMemberReq                   = new ProtoID((78 << 8) + 148, typeof(DanceGroupWarEditParticipateMemberReq), "CMD_DANCEGROUP_WarEditParticipateMemberReq", true);
        public static ProtoID CMD_DANCEGROUP_WarEditParticipateMemberRsp                   = new ProtoID((78 << 8) + 149, typeof(DanceGroupWarEditParticipateMemberRsp), "CMD_DANCEGROUP_WarEditParticipateMemberRsp");

        /// <summary>
        /// (78 &lt;&lt; 8) + 150 = 20118, with no client flag, so AllowdClientSend returns false
        /// even though the name ends in REQ.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_WAR_PLAYER_ENTER_STAGE_REQ                     = new ProtoID((78 << 8) + 150, typeof(DanceGroupWarPlayerEnterStageReq), "CMD_DANCEGROUP_WAR_PLAYER_ENTER_STAGE_REQ");
        public static ProtoID CMD_DANCEGROUP_WAR_PLAYER_ENTER_STAGE_RSP                     = new ProtoID((78 << 8) + 151, typeof(DanceGroupWarPlayerEnterStageRsp), "CMD_DANCEGROUP_WAR_PLAYER_ENTER_STAGE_RSP");
        public static ProtoID CMD_DANCEGROUP_WAR_CHALLENGE_RESULT_NTF                       = new ProtoID((78 << 8) + 152, typeof(DanceGroupWarChallengeResultNtf), "CMD_DANCEGROUP_WAR_CHALLENGE_RESULT_NTF");
        public static ProtoID CMD_DANCEGROUP_WAR_PLAYER_CHANLLENGE_STAGE_SCORE_NTF          = new ProtoID((78 << 8) + 153, typeof(DanceGroupWarScoreNtf), "CMD_DANCEGROUP_WAR_PLAYER_CHANLLENGE_STAGE_SCORE_NTF");

        /// <summary>
        /// (78 &lt;&lt; 8) + 154 = 20122, the highest low byte this class uses in module 78. The
        /// low byte must stay below 256: (78 &lt;&lt; 8) + 256 = 20224, which equals (79 &lt;&lt;
        /// 8) + 0 and would fall into module 79.
        /// </summary>
        public static ProtoID CMD_DANCEGROUP_WarOpenMainUIRsp                              = new ProtoID((78 << 8) + 154, typeof(DanceGroupWarMainUIRsp), "CMD_DANCEGROUP_WarOpenMainUIRsp");

        //!--- dance - Stage CMD_DANCESTAGE_MODULE_ID = 0x4c = 76
        public static ProtoID CMD_DANCESTAGE_START_STAGE_NTF                        = new ProtoID((76 << 8) + 1, typeof(StartStageNtf), "CMD_DANCESTAGE_START_STAGE_NTF");
        /// <summary>
        /// (76 &lt;&lt; 8) + 2 = 19458, hex 0x4C02.
        /// </summary>
        public static ProtoID CMD_DANCESTAGE_END_STAGE_NTF                          = new ProtoID((76 << 8) + 2, typeof(EndStageNtf), "CMD_DANCESTAGE_END_STAGE_NTF");
        /// <summary>
        /// (76 &lt;&lt; 8) + 3 = 19459, with the default flag.
        /// </summary>
        public static ProtoID CMD_DANCESTAGE_START_STAGE_TO_STAGESVR_NTF            = new ProtoID((76 << 8) + 3, typeof(StartStageToStageSvrNtf), "CMD_DANCESTAGE_START_STAGE_TO_STAGESVR_NTF");
        public static ProtoID CMD_DANCESTAGE_END_STAGE_TO_STAGESVR_NTF              = new ProtoID((76 << 8) + 4, typeof(EndStageToStageSvrNtf), "CMD_DANCESTAGE_END_STAGE_TO_STAGESVR_NTF");
        //!--- dance - Stage CMD_DANCESTAGE_MODULE_ID = 0x4c = 76



        //!--- exec模块 ------------------------------------------
        //!--- exec - Pay = 0x62 = 98
        public static ProtoID CMD_PAY_GETATTR_REQ                                   = new ProtoID((98 << 8) + 1, typeof(GetAttrReq), "CMD_PAY_GETATTR_REQ", true);
        /// <summary>
        /// (98 &lt;&lt; 8) + 2 = 25090, hex 0x6202.
        /// </summary>
        public static ProtoID CMD_PAY_GETATTR_RSP                                   = new ProtoID((98 << 8) + 2, typeof(GetAttrRsp), "CMD_PAY_GETATTR_RSP");
        /// <summary>
        /// (98 &lt;&lt; 8) + 3 = 25091. Its module byte is 98, while CMD_PAY_DISTRIBUTE_REQ further
        /// down is (97 &lt;&lt; 8) + 5 = 24837. GetModuleID therefore returns 98 and 97 for the
        /// two.
        /// </summary>
        public static ProtoID CMD_PAY_DISTRIBUTE_RSP                                = new ProtoID((98 << 8) + 3, typeof(DistributeRsp), "CMD_PAY_DISTRIBUTE_RSP");
        //!--- exec - Pay = 0x62 = 98 


        //!--- extra模块 ------------------------------------------
        //!--- extra - Player - CMD_PLAYER_EXTRA_MODULE_ID = 0x5C = 92
        public static ProtoID CMD_PLAYER_EXPAND_ERRORCODE_NTF                       = new ProtoID((92 << 8) + 1, typeof(PlayerExpandErrorCodeNtf), "CMD_PLAYER_EXPAND_ERRORCODE_NTF");
        /// <summary>
        /// (92 &lt;&lt; 8) + 2 = 23554, hex 0x5C02.
        /// </summary>
        public static ProtoID CMD_PLAYER_EXPAND_STATIC_DATA_NTF                     = new ProtoID((92 << 8) + 2, typeof(PlayerExpandStaticDataNtf), "CMD_PLAYER_EXPAND_STATIC_DATA_NTF");
        /// <summary>
        /// (94 &lt;&lt; 8) + 1 = 24065, hex 0x5E01. It sits under the module 92 heading, but
        /// GetModuleID returns 94, because only the shifted number counts.
        /// </summary>
        public static ProtoID CMD_PLAYER_GIFT_REWARD_REQ                            = new ProtoID((94 << 8) + 1, typeof(PlayerGiftRewardReq), "CMD_PLAYER_GIFT_REWARD_REQ", true);
        public static ProtoID CMD_PLAYER_GIFT_REWARD_RSP                            = new ProtoID((94 << 8) + 2, typeof(PlayerGiftRewardRsp), "CMD_PLAYER_GIFT_REWARD_RSP");
        //!--- extra - Player - CMD_PLAYER_EXTRA_MODULE_ID = 0x5C = 92


        //!--- item模块 ------------------------------------------
        //!--- item - CMD_ITEM_MODULE_ID = 0x47 = 71
        public static ProtoID CMD_ITEM_LIST_REQ                                     = new ProtoID((71 << 8) + 1, typeof(ItemListReq), "CMD_ITEM_LIST_REQ", true);
        /// <summary>
        /// (71 &lt;&lt; 8) + 2 = 18178, hex 0x4702.
        /// </summary>
        public static ProtoID CMD_ITEM_LIST_RSP                                     = new ProtoID((71 << 8) + 2, typeof(ItemListRsp), "CMD_ITEM_LIST_RSP");
        public static ProtoID CMD_ITEM_GET_REQ                                      = new ProtoID((71 << 8) + 3, typeof(ItemGetReq), "CMD_ITEM_GET_REQ", true);
        public static ProtoID CMD_ITEM_GET_RSP                                      = new ProtoID((71 << 8) + 4, typeof(ItemGetRsp), "CMD_ITEM_GET_RSP");
        /// <summary>
        /// (71 &lt;&lt; 8) + 5 = 18181, declared without the true flag, so AllowdClientSend returns
        /// false.
        /// </summary>
        public static ProtoID CMD_ITEM_REMOVE_REQ                                   = new ProtoID((71 << 8) + 5, typeof(ItemRemoveReq), "CMD_ITEM_REMOVE_REQ");
        public static ProtoID CMD_ITEM_REMOVE_RSP                                   = new ProtoID((71 << 8) + 6, typeof(ItemRemoveRsp), "CMD_ITEM_REMOVE_RSP");
        public static ProtoID CMD_ITEM_USE_REQ                                      = new ProtoID((71 << 8) + 7, typeof(ItemUseReq), "CMD_ITEM_USE_REQ", true);
        public static ProtoID CMD_ITEM_USE_RSP                                      = new ProtoID((71 << 8) + 8, typeof(ItemUseRsp), "CMD_ITEM_USE_RSP");
        public static ProtoID CMD_ITEM_UPDATE_NTF                                   = new ProtoID((71 << 8) + 9, typeof(ItemUpdateNtf), "CMD_ITEM_UPDATE_NTF");
        public static ProtoID CMD_ITEM_EQUIP_REQ                                    = new ProtoID((71 << 8) + 10, typeof(ItemEquipReq), "CMD_ITEM_EQUIP_REQ", true);
        public static ProtoID CMD_ITEM_EQUIP_RSP                                    = new ProtoID((71 << 8) + 11, typeof(ItemEquipRsp), "CMD_ITEM_EQUIP_RSP");
        /// <summary>
        /// (71 &lt;&lt; 8) + 12 = 18188, also without the flag.
        /// </summary>
        public static ProtoID CMD_ITEM_ADD_REQ                                      = new ProtoID((71 << 8) + 12, typeof(ItemAddReq), "CMD_ITEM_ADD_REQ");
        public static ProtoID CMD_ITEM_EQUIP_MULTI_REQ                              = new ProtoID((71 << 8) + 13, typeof(ItemEquipMultiReq), "CMD_ITEM_EQUIP_MULTI_REQ", true);
        public static ProtoID CMD_ITEM_EQUIP_MULTI_RSP                              = new ProtoID((71 << 8) + 14, typeof(ItemEquipMultiRsp), "CMD_ITEM_EQUIP_MULTI_RSP");
        public static ProtoID CMD_ITEM_EXPIRED_NTF                                  = new ProtoID((71 << 8) + 15, typeof(ItemExpiredNtf), "CMD_ITEM_EXPIRED_NTF");
        public static ProtoID CMD_ITEM_ADD_NTF                                      = new ProtoID((71 << 8) + 16, typeof(ItemAddNtf), "CMD_ITEM_ADD_NTF");

        /// <summary>
        /// 预设套装
        /// </summary>
        public static ProtoID CMD_ITEM_GET_CLOTHES_GROUP_REQ                        = new ProtoID((71 << 8) + 17, typeof(GetClothesGroupReq), "CMD_ITEM_GET_CLOTHES_GROUP_REQ", true);
        public static ProtoID CMD_ITEM_GET_CLOTHES_GROUP_RSP                        = new ProtoID((71 << 8) + 18, typeof(GetClothesGroupRsp), "CMD_ITEM_GET_CLOTHES_GROUP_RSP");
        /// <summary>
        /// 保存套装
        /// </summary>
        public static ProtoID CMD_ITEM_SAVE_CLOTHES_GROUP_REQ                       = new ProtoID((71 << 8) + 19, typeof(SaveClothesGroupReq), "CMD_ITEM_SAVE_CLOTHES_GROUP_REQ", true);
        public static ProtoID CMD_ITEM_SAVE_CLOTHES_GROUP_RSP                       = new ProtoID((71 << 8) + 20, typeof(SaveClothesGroupRsp), "CMD_ITEM_SAVE_CLOTHES_GROUP_RSP");

        /// <summary>
        /// (71 &lt;&lt; 8) + 22 = 18198. No field in this class uses low byte 21 of module 71.
        /// </summary>
        public static ProtoID CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_REQ                = new ProtoID((71 << 8) + 22, typeof(ChangeClothesGroupNameReq), "CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_REQ", true);
        public static ProtoID CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_RSP                = new ProtoID((71 << 8) + 23, typeof(ChangeClothesGroupNameRsp), "CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_RSP");
        //!--- item - CMD_ITEM_MODULE_ID = 0x47 = 71


        //!--- login模块 -----------------------------------------
        //!--- login - Login CMD_LOGIN_MODULE_ID = 0x43 = 67 -----
        public static ProtoID CMD_LOGIN_USERLOGIN_REQ                               = new ProtoID((67 << 8) + 1, typeof(UserLoginReq), "CMD_LOGIN_USERLOGIN_REQ", true);
        /// <summary>
        /// (67 &lt;&lt; 8) + 2 = 17154, hex 0x4302.
        /// </summary>
        public static ProtoID CMD_LOGIN_USERLOGIN_RSP                               = new ProtoID((67 << 8) + 2, typeof(UserLoginRsp), "CMD_LOGIN_USERLOGIN_RSP");
        /// <summary>
        /// (67 &lt;&lt; 8) + 3 = 17155. It passes true even though its name ends in NTF, so
        /// AllowdClientSend returns true.
        /// </summary>
        public static ProtoID CMD_LOGIN_ROLE_LIST_NTF                               = new ProtoID((67 << 8) + 3, typeof(RoleListNtf), "CMD_LOGIN_ROLE_LIST_NTF", true);
        public static ProtoID CMD_LOGIN_CREATE_ROLE_REQ                             = new ProtoID((67 << 8) + 4, typeof(CreateRoleReq), "CMD_LOGIN_CREATE_ROLE_REQ", true);
        public static ProtoID CMD_LOGIN_CREATE_ROLE_RSP                             = new ProtoID((67 << 8) + 5, typeof(CreateRoleRsp), "CMD_LOGIN_CREATE_ROLE_RSP");
        public static ProtoID CMD_LOGIN_SELECT_ROLE_REQ                             = new ProtoID((67 << 8) + 6, typeof(SelectRoleReq), "CMD_LOGIN_SELECT_ROLE_REQ", true);
        public static ProtoID CMD_LOGIN_SELECT_ROLE_RSP                             = new ProtoID((67 << 8) + 7, typeof(SelectRoleRsp), "CMD_LOGIN_SELECT_ROLE_RSP");
        public static ProtoID CMD_LOGIN_ROLE_LIST_REQ                               = new ProtoID((67 << 8) + 8, typeof(RoleListReq), "CMD_LOGIN_ROLE_LIST_REQ", true);
        public static ProtoID CMD_LOGIN_ROLE_LIST_RSP                               = new ProtoID((67 << 8) + 9, typeof(RoleListRsp), "CMD_LOGIN_ROLE_LIST_RSP");
        /// <summary>
        /// (67 &lt;&lt; 8) + 10 = 17162, flag true.
        /// </summary>
        public static ProtoID CMD_LOGIN_CREATE_ACCOUNT_REQ                          = new ProtoID((67 << 8) + 10, typeof(CreateAccountReq), "CMD_LOGIN_CREATE_ACCOUNT_REQ", true);
        public static ProtoID CMD_LOGIN_CREATE_ACCOUNT_RSP                          = new ProtoID((67 << 8) + 11, typeof(CreateAccountRsp), "CMD_LOGIN_CREATE_ACCOUNT_RSP");
        public static ProtoID CMD_LOGIN_ROLE_LOGIN_NTF                              = new ProtoID((67 << 8) + 12, typeof(RoleLoginNtf), "CMD_LOGIN_ROLE_LOGIN_NTF");
        public static ProtoID CMD_LOGIN_RECOMMEND_LINE_ID_NTF                       = new ProtoID((67 << 8) + 13, typeof(RecommendLineIdNtf), "CMD_LOGIN_RECOMMEND_LINE_ID_NTF");
        /// <summary>
        /// (67 &lt;&lt; 8) + 14 = 17166, with the default flag false.
        /// </summary>
        public static ProtoID CMD_LOGIN_USERLOGIN_DUPLICATE_NTF                     = new ProtoID((67 << 8) + 14, typeof(UserLoginDuplicateNtf), "CMD_LOGIN_USERLOGIN_DUPLICATE_NTF");
        public static ProtoID CMD_NEARBY_ROLEINFO_REQ                               = new ProtoID((67 << 8) + 15, typeof(NearbyRoleInfoReq), "CMD_NEARBY_ROLEINFO_REQ", true);
        public static ProtoID CMD_NEARBY_ROLEINFO_RSP                               = new ProtoID((67 << 8) + 16, typeof(NearbyRoleInfoRsp), "CMD_NEARBY_ROLEINFO_RSP");
        public static ProtoID CMD_LOGIN_PLAYER_SWITCH_LINE_NTF                      = new ProtoID((67 << 8) + 17, typeof(PlayerSwitchLineNtf), "CMD_LOGIN_PLAYER_SWITCH_LINE_NTF");

        /// <summary>
        /// 游客登入
        /// </summary>
        public static ProtoID CMD_LOGIN_GUEST_LOGIN_REQ                             = new ProtoID((67 << 8) + 18, typeof(GuestLoginReq), "CMD_LOGIN_GUEST_LOGIN_REQ", true);
        //!--- Login CMD_LOGIN_MODULE_ID = 0x43 = 67 -------------

        //!--- mail模块 ------------------------------------------
        //!--- mail - CMD_MAIL_MODULE_ID = 0x4b = 75
        public static ProtoID CMD_MAIL_GETLIST_REQ                                  = new ProtoID((75 << 8) + 1, typeof(GetRoleMailListReq), "CMD_MAIL_GETLIST_REQ", true);
        /// <summary>
        /// (75 &lt;&lt; 8) + 2 = 19202, hex 0x4B02.
        /// </summary>
        public static ProtoID CMD_MAIL_GETLIST_RSP                                  = new ProtoID((75 << 8) + 2, typeof(GetRoleMailListRsp), "CMD_MAIL_GETLIST_RSP");
        public static ProtoID CMD_MAIL_READMAIL_REQ                                 = new ProtoID((75 << 8) + 3, typeof(ReadMailReq), "CMD_MAIL_READMAIL_REQ", true);
        public static ProtoID CMD_MAIL_READMAIL_RSP                                 = new ProtoID((75 << 8) + 4, typeof(ReadMailRsp), "CMD_MAIL_READMAIL_RSP");
        public static ProtoID CMD_MAIL_DELETEMAIL_REQ                               = new ProtoID((75 << 8) + 5, typeof(DeleteMailReq), "CMD_MAIL_DELETEMAIL_REQ", true);
        public static ProtoID CMD_MAIL_DELETEMAIL_RSP                               = new ProtoID((75 << 8) + 6, typeof(DeleteMailRsp), "CMD_MAIL_DELETEMAIL_RSP");
        public static ProtoID CMD_MAIL_DRAWATTACHER_REQ                             = new ProtoID((75 << 8) + 7, typeof(DrawMailAttacherReq), "CMD_MAIL_DRAWATTACHER_REQ", true);
        public static ProtoID CMD_MAIL_DRAWATTACHER_RSP                             = new ProtoID((75 << 8) + 8, typeof(DrawMailAttacherRsp), "CMD_MAIL_DRAWATTACHER_RSP");
        public static ProtoID CMD_MAIL_SENDMAIL_REQ                                 = new ProtoID((75 << 8) + 9, typeof(SendMailReq), "CMD_MAIL_SENDMAIL_REQ", true);
        public static ProtoID CMD_MAIL_SENDMAIL_RSP                                 = new ProtoID((75 << 8) + 10, typeof(SendMailRsp), "CMD_MAIL_SENDMAIL_RSP");
        public static ProtoID CMD_MAIL_RECEIVING_NTF                                = new ProtoID((75 << 8) + 11, typeof(MailReceivingNtf), "CMD_MAIL_RECEIVING_NTF");
        public static ProtoID CMD_MAIL_REMOVING_NTF                                 = new ProtoID((75 << 8) + 12, typeof(MailRemovingNtf), "CMD_MAIL_REMOVING_NTF");
        /// <summary>
        /// (75 &lt;&lt; 8) + 13 = 19213, the last module 75 value in this class.
        /// </summary>
        public static ProtoID CMD_MAIL_MAILLISTBRIEFINFO_NTF                        = new ProtoID((75 << 8) + 13, typeof(MailListBriefInfoNtf), "CMD_MAIL_MAILLISTBRIEFINFO_NTF");
        //!--- mail - CMD_MAIL_MODULE_ID = 0x4b = 75
        //!--- mall模块 ------------------------------------------
        //!--- mall - CMD_MALL_MODULE_ID = 0x4a = 74
        public static ProtoID CMD_MALL_GOODS_LIST_REQ                               = new ProtoID((74 << 8) + 1, typeof(GoodsListReq), "CMD_MALL_GOODS_LIST_REQ", true);
        /// <summary>
        /// (74 &lt;&lt; 8) + 2 = 18946, hex 0x4A02.
        /// </summary>
        public static ProtoID CMD_MALL_GOODS_LIST_RSP                               = new ProtoID((74 << 8) + 2, typeof(GoodsListRsp), "CMD_MALL_GOODS_LIST_RSP");
        public static ProtoID CMD_MALL_QUERY_GOODS_REQ                              = new ProtoID((74 << 8) + 3, typeof(QueryGoodsReq), "CMD_MALL_QUERY_GOODS_REQ", true);
        public static ProtoID CMD_MALL_QUERY_GOODS_RSP                              = new ProtoID((74 << 8) + 4, typeof(QueryGoodsRsp), "CMD_MALL_QUERY_GOODS_RSP");
        public static ProtoID CMD_MALL_PUT_ON_SALE_REQ                              = new ProtoID((74 << 8) + 5, typeof(PutOnSaleReq), "CMD_MALL_PUT_ON_SALE_REQ", true);
        public static ProtoID CMD_MALL_PUT_ON_SALE_RSP                              = new ProtoID((74 << 8) + 6, typeof(PutOnSaleRsp), "CMD_MALL_PUT_ON_SALE_RSP");
        public static ProtoID CMD_MALL_PULL_OFF_SALE_REQ                            = new ProtoID((74 << 8) + 7, typeof(PullOffSaleReq), "CMD_MALL_PULL_OFF_SALE_REQ", true);
        public static ProtoID CMD_MALL_PULL_OFF_SALE_RSP                            = new ProtoID((74 << 8) + 8, typeof(PullOffSaleRsp), "CMD_MALL_PULL_OFF_SALE_RSP");
        public static ProtoID CMD_MALL_PLAYER_BUY_GOODS_REQ                         = new ProtoID((74 << 8) + 9, typeof(PlayerBuyGoodsReq), "CMD_MALL_PLAYER_BUY_GOODS_REQ", true);
        public static ProtoID CMD_MALL_PLAYER_BUY_GOODS_RSP                         = new ProtoID((74 << 8) + 10, typeof(PlayerBuyGoodsRsp), "CMD_MALL_PLAYER_BUY_GOODS_RSP");
        public static ProtoID CMD_MALL_PLAYER_GIVE_ITEM_REQ                         = new ProtoID((74 << 8) + 11, typeof(PlayerGiveGoodsReq), "CMD_MALL_PLAYER_GIVE_ITEM_REQ", true);
        public static ProtoID CMD_MALL_PLAYER_GIVE_ITEM_RSP                         = new ProtoID((74 << 8) + 12, typeof(PlayerGiveGoodsRsp), "CMD_MALL_PLAYER_GIVE_ITEM_RSP");
        public static ProtoID CMD_MALL_SYSTEM_GIVE_ITEM_REQ                         = new ProtoID((74 << 8) + 13, typeof(SystemGiveGoodsReq), "CMD_MALL_SYSTEM_GIVE_ITEM_REQ", true);
        public static ProtoID CMD_MALL_SYSTEM_GIVE_ITEM_RSP                         = new ProtoID((74 << 8) + 14, typeof(SystemGiveGoodsRsp), "CMD_MALL_SYSTEM_GIVE_ITEM_RSP");
        public static ProtoID CMD_MALL_PLAYER_ASKFOR_GOODS_REQ                      = new ProtoID((74 << 8) + 15, typeof(PlayerAskForGoodsReq), "CMD_MALL_PLAYER_ASKFOR_GOODS_REQ", true);
        /// <summary>
        /// (74 &lt;&lt; 8) + 16 = 18960, declared between the entries at 15 and 17. The maps key
        /// only on numbers and types, not on this order.
        /// </summary>
        public static ProtoID CMD_MALL_PLAYER_ANSWER_ASKFOR_GOODS_RSP               = new ProtoID((74 << 8) + 16, typeof(PlayerAnswerAskForGoodsRsp), "CMD_MALL_PLAYER_ANSWER_ASKFOR_GOODS_RSP");
        public static ProtoID CMD_MALL_PLAYER_ASKFOR_GOODS_RSP                      = new ProtoID((74 << 8) + 17, typeof(PlayerAskForGoodsRsp), "CMD_MALL_PLAYER_ASKFOR_GOODS_RSP");
        /// <summary>
        /// (74 &lt;&lt; 8) + 18 = 18962, with no client flag.
        /// </summary>
        public static ProtoID CMD_MALL_OPEN_MALL_REQ                                = new ProtoID((74 << 8) + 18, typeof(OpenMallReq), "CMD_MALL_OPEN_MALL_REQ");
        public static ProtoID CMD_MALL_OPEN_MALL_RSP                                = new ProtoID((74 << 8) + 19, typeof(OpenMallRsp), "CMD_MALL_OPEN_MALL_RSP");
        public static ProtoID CMD_MALL_CLOSE_MALL_REQ                               = new ProtoID((74 << 8) + 20, typeof(CloseMallReq), "CMD_MALL_CLOSE_MALL_REQ");
        public static ProtoID CMD_MALL_CLOSE_MALL_RSP                               = new ProtoID((74 << 8) + 21, typeof(CloseMallRsp), "CMD_MALL_CLOSE_MALL_RSP");
        /// <summary>
        /// (74 &lt;&lt; 8) + 22 = 18966, with no client flag.
        /// </summary>
        public static ProtoID CMD_MALL_CHANGE_MONEY_REQ                             = new ProtoID((74 << 8) + 22, typeof(ChangeMoneyReq), "CMD_MALL_CHANGE_MONEY_REQ");
        public static ProtoID CMD_MALL_CHANGE_MONEY_RSP                             = new ProtoID((74 << 8) + 23, typeof(ChangeMoneyRsp), "CMD_MALL_CHANGE_MONEY_RSP");
        public static ProtoID CMD_MALL_PLAYER_BUY_MERCHANDISE_REQ                   = new ProtoID((74 << 8) + 24, typeof(PlayerBuyMerchandiseReq), "CMD_MALL_PLAYER_BUY_MERCHANDISE_REQ", true);
        public static ProtoID CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP                   = new ProtoID((74 << 8) + 25, typeof(PlayerBuyMerchandiseRsp), "CMD_MALL_PLAYER_BUY_MERCHANDISE_RSP");

        /// <summary>
        /// (74 &lt;&lt; 8) + 26 = 18970, flag true.
        /// </summary>
        public static ProtoID CMD_MALL_GET_ALL_GOODS_LIST_REQ                       = new ProtoID((74 << 8) + 26, typeof(GetAllGoodsListReq), "CMD_MALL_GET_ALL_GOODS_LIST_REQ", true);
        public static ProtoID CMD_MALL_GET_ALL_GOODS_LIST_RSP                       = new ProtoID((74 << 8) + 27, typeof(GetAllGoodsListRsp), "CMD_MALL_GET_ALL_GOODS_LIST_RSP");
        public static ProtoID CMD_CHANGE_MALL_EXTRA_NTF                             = new ProtoID((74 << 8) + 28, typeof(ChangeMallExtraNtf), "CMD_CHANGE_MALL_EXTRA_NTF");

        /// <summary>
        /// 新一代换装系统 推荐 红点 根据 时装 标记 获取
        /// </summary>
        public static ProtoID CMD_MALL_GET_RECOMMENDCLOTH_LIST_REQ                  = new ProtoID((74 << 8) + 29, typeof(GetRecommendClothListReq), "CMD_MALL_GET_RECOMMENDCLOTH_LIST_REQ", true);
        public static ProtoID CMD_MALL_GET_RECOMMENDCLOTH_LIST_RSP                  = new ProtoID((74 << 8) + 30, typeof(GetRecommendClothListRsp), "CMD_MALL_GET_RECOMMENDCLOTH_LIST_RSP");

        public static ProtoID CMD_MALL_PLAYER_QUICK_BUY_GOODS_REQ                   = new ProtoID((74 << 8) + 31, typeof(PlayerQuickBuyGoodsReq), "CMD_MALL_PLAYER_QUICK_BUY_GOODS_REQ", true);
        public static ProtoID CMD_MALL_PLAYER_QUICK_BUY_GOODS_RSP                   = new ProtoID((74 << 8) + 32, typeof(PlayerQuickBuyGoodsRsp), "CMD_MALL_PLAYER_QUICK_BUY_GOODS_RSP");
        //!--- mall - CMD_MALL_MODULE_ID = 0x4a = 74 



        #region //!--- momo会员
        //!--- momo - Reward CMD_MOMO_MODULE_ID = 0x66 = 102
        public static ProtoID CMD_MOMO_MEMBER_REWARD_REQ                            = new ProtoID((102 << 8) + 1, typeof(MomoMemberRewardReq), "CMD_MOMO_MEMBER_REWARD_REQ", true);
        /// <summary>
        /// (102 &lt;&lt; 8) + 2 = 26114, hex 0x6602, module byte 102.
        /// </summary>
        public static ProtoID CMD_MOMO_MEMBER_REWARD_RSP                            = new ProtoID((102 << 8) + 2, typeof(MomoMemberRewardRsp), "CMD_MOMO_MEMBER_REWARD_RSP");
        public static ProtoID CMD_GET_MOMO_MEMBER_STATE_REQ                         = new ProtoID((102 << 8) + 3, typeof(GetMomoMemberStateReq), "CMD_GET_MOMO_MEMBER_STATE_REQ", true);
        public static ProtoID CMD_GET_MOMO_MEMBER_STATE_RSP                         = new ProtoID((102 << 8) + 4, typeof(GetMomoMemberStateRsp), "CMD_GET_MOMO_MEMBER_STATE_RSP");
        //!--- momo - Reward CMD_MOMO_MODULE_ID = 0x66 = 102
        #endregion 


        //!--- music模块 -----------------------------------------
        //!--- music - CMD_MUSIC_MODULE_ID = 0x5B = 91
        public static ProtoID CMD_MUSIC_GET_COLLECTED_SONG_LIST_REQ                 = new ProtoID((91 << 8) + 1, typeof(GetCollectedSongListReq), "CMD_MUSIC_GET_COLLECTED_SONG_LIST_REQ", true);
        /// <summary>
        /// (91 &lt;&lt; 8) + 2 = 23298, hex 0x5B02.
        /// </summary>
        public static ProtoID CMD_MUSIC_GET_COLLECTED_SONG_LIST_RSP                 = new ProtoID((91 << 8) + 2, typeof(GetCollectedSongListRsp), "CMD_MUSIC_GET_COLLECTED_SONG_LIST_RSP");
        public static ProtoID CMD_MUSIC_COLLECT_SONG_REQ                            = new ProtoID((91 << 8) + 3, typeof(CollectSongReq), "CMD_MUSIC_COLLECT_SONG_REQ", true);
        public static ProtoID CMD_MUSIC_COLLECT_SONG_RSP                            = new ProtoID((91 << 8) + 4, typeof(CollectSongRsp), "CMD_MUSIC_COLLECT_SONG_RSP");
        public static ProtoID CMD_MUSIC_UN_COLLECT_SONG_REQ                         = new ProtoID((91 << 8) + 5, typeof(UnCollectSongReq), "CMD_MUSIC_UN_COLLECT_SONG_REQ", true);
        public static ProtoID CMD_MUSIC_UN_COLLECT_SONG_RSP                         = new ProtoID((91 << 8) + 6, typeof(UnCollectSongRsp), "CMD_MUSIC_UN_COLLECT_SONG_RSP");
        public static ProtoID CMD_MUSIC_GET_NEWBIE_TEACH_REQ                        = new ProtoID((91 << 8) + 7, typeof(GetNewbieTeachReq), "CMD_MUSIC_GET_NEWBIE_TEACH_REQ", true);
        public static ProtoID CMD_MUSIC_GET_NEWBIE_TEACH_RSP                        = new ProtoID((91 << 8) + 8, typeof(GetNewbieTeachRsp), "CMD_MUSIC_GET_NEWBIE_TEACH_RSP");
        public static ProtoID CMD_MUSIC_BEGIN_NEWBIE_TEACH_NTF                      = new ProtoID((91 << 8) + 9, typeof(BeginNewbieTeachNtf), "CMD_MUSIC_BEGIN_NEWBIE_TEACH_NTF");
        //!--- music - CMD_MUSIC_MODULE_ID = 0x5B = 91

        //!--- musicRank CMD_MUSICRANK_MODULE_ID = 0x65 = 101
        public static ProtoID CMD_GET_SONGSCORE_RANK_LIST_REQ                       = new ProtoID((101 << 8) + 1, typeof(GetSongScoreRankListReq), "CMD_GET_SONGSCORE_RANK_LIST_REQ", true);
        /// <summary>
        /// (101 &lt;&lt; 8) + 2 = 25858, hex 0x6502.
        /// </summary>
        public static ProtoID CMD_GET_SONGSCORE_RANK_LIST_RSP                       = new ProtoID((101 << 8) + 2, typeof(GetSongScoreRankListRsp), "CMD_GET_SONGSCORE_RANK_LIST_RSP");
        public static ProtoID CMD_GET_MY_SONGSCORE_RANK_LIST_REQ                    = new ProtoID((101 << 8) + 3, typeof(GetMySongScoreRankListReq), "CMD_GET_MY_SONGSCORE_RANK_LIST_REQ", true);
        public static ProtoID CMD_GET_MY_SONGSCORE_RANK_LIST_RSP                    = new ProtoID((101 << 8) + 4, typeof(GetMySongScoreRankListRsp), "CMD_GET_MY_SONGSCORE_RANK_LIST_RSP");
        public static ProtoID CMD_PLAYER_SONGSCORE_NTF                              = new ProtoID((101 << 8) + 5, typeof(PlayerSongScoreNtf), "CMD_PLAYER_SONGSCORE_NTF");
        //!--- musicRank CMD_MUSICRANK_MODULE_ID = 0x65 = 101



        //!--- out模块 -------------------------------------------
        //!--- out - player - CMD_PLAYER_OUT_MODULE_ID = 0x54 = 84
        public static ProtoID CMD_PLAYER_GET_ATTR_REQ                               = new ProtoID((84 << 8) + 1, typeof(GetPlayerAttrReq), "CMD_PLAYER_GET_ATTR_REQ", true);
        /// <summary>
        /// (84 &lt;&lt; 8) + 2 = 21506, hex 0x5402.
        /// </summary>
        public static ProtoID CMD_PLAYER_GET_ATTR_RSP                               = new ProtoID((84 << 8) + 2, typeof(GetPlayerAttrRsp), "CMD_PLAYER_GET_ATTR_RSP");
        public static ProtoID CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_REQ             = new ProtoID((84 << 8) + 3, typeof(PlayerAddPopularityForSomeoneReq), "CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_REQ", true);
        public static ProtoID CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_RSP             = new ProtoID((84 << 8) + 4, typeof(PlayerAddPopularityForSomeoneRsp), "CMD_PLAYER_ADD_POPULARITY_FOR_SOMEONE_RSP");
        public static ProtoID CMD_PLAYER_GET_OP_PANEL_ATTR_REQ                      = new ProtoID((84 << 8) + 5, typeof(GetPlayerOpPanelAttrReq), "CMD_PLAYER_GET_OP_PANEL_ATTR_REQ", true);
        public static ProtoID CMD_PLAYER_GET_OP_PANEL_ATTR_RSP                      = new ProtoID((84 << 8) + 6, typeof(GetPlayerOpPanelAttrRsp), "CMD_PLAYER_GET_OP_PANEL_ATTR_RSP");
        public static ProtoID CMD_PLAYER_GET_MULTI_ATTR_REQ                         = new ProtoID((84 << 8) + 7, typeof(GetMultiPlayerAttrReq), "CMD_PLAYER_GET_MULTI_ATTR_REQ", true);
        public static ProtoID CMD_PLAYER_GET_MULTI_ATTR_RSP                         = new ProtoID((84 << 8) + 8, typeof(GetMultiPlayerAttrRsp), "CMD_PLAYER_GET_MULTI_ATTR_RSP");
        public static ProtoID CMD_PLAYER_GET_BASEINFO_REQ                           = new ProtoID((84 << 8) + 9, typeof(GetPlayerBaseInfoReq), "CMD_PLAYER_GET_BASEINFO_REQ", true);
        public static ProtoID CMD_PLAYER_GET_BASEINFO_RSP                           = new ProtoID((84 << 8) + 10, typeof(GetPlayerBaseInfoRsp), "CMD_PLAYER_GET_BASEINFO_RSP");
        //!--- out - player - CMD_PLAYER_OUT_MODULE_ID = 0x54 = 84 


        //!--- pay模块 -------------------------------------------
        //!--- pay - CMD_PAY_MODULE_ID = 0x61 = 97
        public static ProtoID CMD_PAY_TRADE_REQ                                     = new ProtoID((97 << 8) + 1, typeof(TradeReq), "CMD_PAY_TRADE_REQ", true);
        /// <summary>
        /// (97 &lt;&lt; 8) + 2 = 24834. This response passes true, so AllowdClientSend returns true
        /// for it.
        /// </summary>
        public static ProtoID CMD_PAY_TRADE_RSP                                     = new ProtoID((97 << 8) + 2, typeof(TradeRsp), "CMD_PAY_TRADE_RSP", true);
        /// <summary>
        /// (97 &lt;&lt; 8) + 3 = 24835, flag true.
        /// </summary>
        public static ProtoID CMD_PAY_GETNODRAWATTRID_REQ                           = new ProtoID((97 << 8) + 3, typeof(GetNoDrawAttrIDReq), "CMD_PAY_GETNODRAWATTRID_REQ", true);
        public static ProtoID CMD_PAY_GETNODRAWATTRID_RSP                           = new ProtoID((97 << 8) + 4, typeof(GetNoDrawAttrIDRsp), "CMD_PAY_GETNODRAWATTRID_RSP", true);
        /// <summary>
        /// (97 &lt;&lt; 8) + 5 = 24837, with the default flag false.
        /// </summary>
        public static ProtoID CMD_PAY_DISTRIBUTE_REQ                                = new ProtoID((97 << 8) + 5, typeof(DistributeReq), "CMD_PAY_DISTRIBUTE_REQ");
        public static ProtoID CMD_PAY_DISTRIBUTED_NTF                               = new ProtoID((97 << 8) + 6, typeof(DistributedNtf), "CMD_PAY_DISTRIBUTED_NTF");
        public static ProtoID CMD_PAY_GET_ORDER_ID_REQ                              = new ProtoID((97 << 8) + 7, typeof(GetOrderIdReq), "CMD_PAY_GET_ORDER_ID_REQ", true);
        public static ProtoID CMD_PAY_GET_ORDER_ID_RSP                              = new ProtoID((97 << 8) + 8, typeof(GetOrderIdRsp), "CMD_PAY_GET_ORDER_ID_RSP");
        //!--- pay - CMD_PAY_MODULE_ID = 0x61 = 97 

        
        //!--- player settings模块
        //!--- player - Player CMD_PLAYER_MODULE_ID = 0x60 = 96
        public static ProtoID CMD_PLAYER_SETTING_REQ                                = new ProtoID((96 << 8) + 1, typeof(PlayerSettingReq), "CMD_PLAYER_SETTING_REQ", true);
        /// <summary>
        /// (96 &lt;&lt; 8) + 2 = 24578, hex 0x6002.
        /// </summary>
        public static ProtoID CMD_PLAYER_SETTING_RSP                                = new ProtoID((96 << 8) + 2, typeof(PlayerSettingRsp), "CMD_PLAYER_SETTING_RSP");
        public static ProtoID CMD_PLAYER_SETTING_NTF                                = new ProtoID((96 << 8) + 3, typeof(PlayerSettingNtf), "CMD_PLAYER_SETTING_NTF");
        //!--- player - Player CMD_PLAYER_MODULE_ID = 0x60 = 96 
        



        //!--- quest模块 -----------------------------------------
        //!--- quest - Client recv CMD_QUEST_MODULE_ID = 0x4d = 77
        public static ProtoID CMD_QUEST_REFRESHQUESTINFO_RSP                        = new ProtoID((77 << 8) + 1, typeof(RefreshQuestInfoRsp), "CMD_QUEST_REFRESHQUESTINFO_RSP");
        //!--- quest - Server recv CMD_QUEST_MODULE_ID = 0x4d = 77
        public static ProtoID CMD_QUEST_GETQUESTTEMPLATEINFO_REQ                    = new ProtoID((77 << 8) + 2, typeof(GetQuestTemplateInfoReq), "CMD_QUEST_GETQUESTTEMPLATEINFO_REQ", true);
        /// <summary>
        /// (77 &lt;&lt; 8) + 3 = 19715, hex 0x4D03.
        /// </summary>
        public static ProtoID CMD_QUEST_GETQUESTTEMPLATEINFO_RSP                    = new ProtoID((77 << 8) + 3, typeof(GetQuestTemplateInfoRsp), "CMD_QUEST_GETQUESTTEMPLATEINFO_RSP");
        public static ProtoID CMD_QUEST_SYNCQUESTINFO_RSP                           = new ProtoID((77 << 8) + 4, typeof(SyncQuestInfoRsp), "CMD_QUEST_SYNCQUESTINFO_RSP");
        public static ProtoID CMD_QUEST_SYNCQUESTSTATUS_RSP                         = new ProtoID((77 << 8) + 5, typeof(SyncQuestStatusRsp), "CMD_QUEST_SYNCQUESTSTATUS_RSP");
        public static ProtoID CMD_QUEST_ACCEPTQUEST_REQ                             = new ProtoID((77 << 8) + 6, typeof(AcceptQuestReq), "CMD_QUEST_ACCEPTQUEST_REQ", true);
        public static ProtoID CMD_QUEST_ACCEPTQUEST_RSP                             = new ProtoID((77 << 8) + 7, typeof(AcceptQuestRsp), "CMD_QUEST_ACCEPTQUEST_RSP");
        public static ProtoID CMD_QUEST_SUBMITQUEST_REQ                             = new ProtoID((77 << 8) + 8, typeof(SubmitQuestReq), "CMD_QUEST_SUBMITQUEST_REQ", true);
        public static ProtoID CMD_QUEST_SUBMITQUEST_RSP                             = new ProtoID((77 << 8) + 9, typeof(SubmitQuestRsp), "CMD_QUEST_SUBMITQUEST_RSP");
        public static ProtoID CMD_QUEST_RESETQUEST_REQ                              = new ProtoID((77 << 8) + 10, typeof(ResetQuestReq), "CMD_QUEST_RESETQUEST_REQ", true);
        public static ProtoID CMD_QUEST_READQUEST_REQ                               = new ProtoID((77 << 8) + 11, typeof(ReadQuestReq), "CMD_QUEST_READQUEST_REQ", true);
        /// <summary>
        /// (77 &lt;&lt; 8) + 16 = 19728, declared after the entry at 11. Low bytes 12 to 15 of
        /// module 77 are unused by this class.
        /// </summary>
        public static ProtoID CMD_QUEST_RESETQUEST_RSP                              = new ProtoID((77 << 8) + 16, typeof(ResetQuestRsp), "CMD_QUEST_RESETQUEST_RSP");
        public static ProtoID CMD_QUEST_READQUEST_RSP                               = new ProtoID((77 << 8) + 17, typeof(ReadQuestRsp), "CMD_QUEST_READQUEST_RSP");
        //!--- quest - CMD_QUEST_MODULE_ID = 0x4d = 77


        //!--- rank - CMD_RANK_MODULE_ID = 0x59 = 89
        public static ProtoID CMD_GET_RANK_REQ                                      = new ProtoID((89 << 8) + 1, typeof(GetRankListReq), "CMD_GET_RANK_REQ", true);
        /// <summary>
        /// (89 &lt;&lt; 8) + 2 = 22786, hex 0x5902.
        /// </summary>
        public static ProtoID CMD_GET_RANK_RSP                                      = new ProtoID((89 << 8) + 2, typeof(GetRankListRsp), "CMD_GET_RANK_RSP");
        public static ProtoID CMD_RANK_ATTR_CHANGE_NTF                              = new ProtoID((89 << 8) + 3, typeof(GetRankAttrChangeNtf), "CMD_RANK_ATTR_CHANGE_NTF");
        //!--- rank - CMD_RANK_MODULE_ID = 0x59 = 89


        //!--- scene模块 -----------------------------------------
        //!--- scene - CMD_SCENE_MODULE_ID = 0x42 = 66
        public static ProtoID CMD_SCENE_CREATESCENE_REQ                             = new ProtoID((66 << 8) + 1, typeof(PlayerCreateSceneReq), "CMD_SCENE_CREATESCENE_REQ", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 2 = 16898, hex 0x4202. Module 66 holds the largest spread of values in
        /// this class, running up to low byte 131.
        /// </summary>
        public static ProtoID CMD_SCENE_CREATESCENE_RSP                             = new ProtoID((66 << 8) + 2, typeof(PlayerCreateSceneRsp), "CMD_SCENE_CREATESCENE_RSP");
        public static ProtoID CMD_SCENE_JOINSCENE_REQ                               = new ProtoID((66 << 8) + 3, typeof(PlayerJoinSceneReq), "CMD_SCENE_JOINSCENE_REQ", true);
        public static ProtoID CMD_SCENE_JOINSCENE_REQ_FAIL_RSP                      = new ProtoID((66 << 8) + 4, typeof(PlayerJoinSceneReqFailRsp), "CMD_SCENE_JOINSCENE_REQ_FAIL_RSP");
        public static ProtoID CMD_SCENE_JOINSCENE_REQ_NTF                           = new ProtoID((66 << 8) + 5, typeof(PlayerJoinSceneReqNtf), "CMD_SCENE_JOINSCENE_REQ_NTF");
        public static ProtoID CMD_SCENE_JOINSCENE_REQ_NTF_RSP                       = new ProtoID((66 << 8) + 6, typeof(PlayerJoinSceneReqNtfRsp), "CMD_SCENE_JOINSCENE_REQ_NTF_RSP");
        public static ProtoID CMD_SCENE_AGREE_JOINSCENE_REQ_FAIL_RSP                = new ProtoID((66 << 8) + 7, typeof(PlayerAgreeJoinSceneReqFailRsp), "CMD_SCENE_AGREE_JOINSCENE_REQ_FAIL_RSP");
        public static ProtoID CMD_SCENE_REFUSE_JOINSCENE_REQ_RSP                    = new ProtoID((66 << 8) + 8, typeof(PlayerRefuseJoinSceneReqRsp), "CMD_SCENE_REFUSE_JOINSCENE_REQ_RSP");
        /// <summary>
        /// (66 &lt;&lt; 8) + 9 = 16905.
        /// </summary>
        public static ProtoID CMD_SCENE_PLAYER_JOINSCENE_NTF                        = new ProtoID((66 << 8) + 9, typeof(PlayerJoinSceneNtf), "CMD_SCENE_PLAYER_JOINSCENE_NTF");
        public static ProtoID CMD_SCENE_LEAVESCENE_REQ                              = new ProtoID((66 << 8) + 10, typeof(PlayerLeaveSceneReq), "CMD_SCENE_LEAVESCENE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_LEAVESCENE_NTF                       = new ProtoID((66 << 8) + 11, typeof(PlayerLeaveSceneNtf), "CMD_SCENE_PLAYER_LEAVESCENE_NTF");
        public static ProtoID CMD_SCENE_KICKPLAYER_INSCENE_REQ                      = new ProtoID((66 << 8) + 12, typeof(PlayerKickPlayerInSceneReq), "CMD_SCENE_KICKPLAYER_INSCENE_REQ", true);
        public static ProtoID CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP                 = new ProtoID((66 << 8) + 13, typeof(PlayerKickPlayerInSceneFailRsp), "CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP");
        public static ProtoID CMD_SCENE_PLAYER_ISKICKED_INSCENE_NTF                 = new ProtoID((66 << 8) + 14, typeof(PlayerIsKickedInSceneNtf), "CMD_SCENE_PLAYER_ISKICKED_INSCENE_NTF");
        public static ProtoID CMD_SCENE_INVITE_PLAYER_JOINSCENE_REQ                 = new ProtoID((66 << 8) + 15, typeof(PlayerInvitePlayerJoinSceneReq), "CMD_SCENE_INVITE_PLAYER_JOINSCENE_REQ", true);
        public static ProtoID CMD_SCENE_INVITE_PLAYER_JOINSCENE_FAIL_RSP            = new ProtoID((66 << 8) + 16, typeof(PlayerInvitePlayerJoinSceneFailRsp), "CMD_SCENE_INVITE_PLAYER_JOINSCENE_FAIL_RSP");
        public static ProtoID CMD_SCENE_INVITE_PLAYER_JOINSCENE_REQ_NTF             = new ProtoID((66 << 8) + 17, typeof(PlayerInvitePlayerJoinSceneReqNtf), "CMD_SCENE_INVITE_PLAYER_JOINSCENE_REQ_NTF");
        /// <summary>
        /// 同意他人邀请入场景
        /// </summary>
        public static ProtoID CMD_SCENE_INVITED_JOINSCENE_REQ_NTF_RSP               = new ProtoID((66 << 8) + 18, typeof(PlayerIsInvitedJoinSceneReqNtfRsp), "CMD_SCENE_INVITED_JOINSCENE_REQ_NTF_RSP", true);
        /// <summary>
        /// 拒绝他人邀请入场景
        /// </summary>
        public static ProtoID CMD_SCENE_REFUSE_INVITED_JOINSCENE_REQ_RSP            = new ProtoID((66 << 8) + 19, typeof(PlayerRefuseInvitedJoinSceneReqRsp), "CMD_SCENE_REFUSE_INVITED_JOINSCENE_REQ_RSP");
        /// <summary>
        /// (66 &lt;&lt; 8) + 20 = 16916, with the default flag false.
        /// </summary>
        public static ProtoID CMD_SCENE_AGREE_INVITED_JOINSCENE_FAIL_RSP            = new ProtoID((66 << 8) + 20, typeof(PlayerAgreeInvitedJoinSceneFailRsp), "CMD_SCENE_AGREE_INVITED_JOINSCENE_FAIL_RSP");
        public static ProtoID CMD_SCENE_CHANGE_STATUS_NTF                           = new ProtoID((66 << 8) + 21, typeof(PlayerChangeStatusNtf), "CMD_SCENE_CHANGE_STATUS_NTF");
        public static ProtoID CMD_SCENE_SCENEBRIEFINFO_NTF                          = new ProtoID((66 << 8) + 22, typeof(SceneBriefInfoNtf), "CMD_SCENE_SCENEBRIEFINFO_NTF");
        public static ProtoID CMD_SCENE_SCENEDETAILINFO_NTF                         = new ProtoID((66 << 8) + 23, typeof(SceneDetailInfoNtf), "CMD_SCENE_SCENEDETAILINFO_NTF");
        public static ProtoID CMD_SCENE_DESTROIED_NTF                               = new ProtoID((66 << 8) + 24, typeof(SceneDestroiedNtf), "CMD_SCENE_DESTROIED_NTF");
        public static ProtoID CMD_SCENE_SCENEBRIEFINFO_LIST_REQ                     = new ProtoID((66 << 8) + 25, typeof(SceneBriefInfoListReq), "CMD_SCENE_SCENEBRIEFINFO_LIST_REQ", true);
        public static ProtoID CMD_SCENE_SCENEBRIEFINFO_LIST_RSP                     = new ProtoID((66 << 8) + 26, typeof(SceneBriefInfoListRsp), "CMD_SCENE_SCENEBRIEFINFO_LIST_RSP");
        public static ProtoID CMD_SCENE_PLAYERLIST_OUTOFSCENE_REQ                   = new ProtoID((66 << 8) + 27, typeof(PlayerListOutOfSceneReq), "CMD_SCENE_PLAYERLIST_OUTOFSCENE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYERLIST_OUTOFSCENE_RSP                   = new ProtoID((66 << 8) + 28, typeof(PlayerListOutOfSceneRsp), "CMD_SCENE_PLAYERLIST_OUTOFSCENE_RSP");
        public static ProtoID CMD_SCENE_PLAYER_QUERY_SCENE_REQ                      = new ProtoID((66 << 8) + 29, typeof(PlayerQuerySceneReq), "CMD_SCENE_PLAYER_QUERY_SCENE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_QUERY_SCENE_RSP                      = new ProtoID((66 << 8) + 30, typeof(PlayerQuerySceneRsp), "CMD_SCENE_PLAYER_QUERY_SCENE_RSP");
        public static ProtoID CMD_SCENE_PLAYER_QUICK_JOIN_SCENE_REQ                 = new ProtoID((66 << 8) + 31, typeof(PlayerQuickJoinSceneReq), "CMD_SCENE_PLAYER_QUICK_JOIN_SCENE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_QUICK_JOIN_SCENE_FAIL_RSP            = new ProtoID((66 << 8) + 32, typeof(PlayerQuickJoinSceneFailRsp), "CMD_SCENE_PLAYER_QUICK_JOIN_SCENE_FAIL_RSP");
        public static ProtoID CMD_SCENE_TRY_JOIN_SCENE_REQ                          = new ProtoID((66 << 8) + 33, typeof(PlayerTryJoinSceneReq), "CMD_SCENE_TRY_JOIN_SCENE_REQ", true);
        public static ProtoID CMD_SCENE_TRY_JOIN_SCENE_RSP                          = new ProtoID((66 << 8) + 34, typeof(PlayerTryJoinSceneRsp), "CMD_SCENE_TRY_JOIN_SCENE_RSP");
        public static ProtoID CMD_SCENE_REQUIRE_PWD_NTF                             = new ProtoID((66 << 8) + 35, typeof(RequirePwdNtf), "CMD_SCENE_REQUIRE_PWD_NTF");
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_REQ          = new ProtoID((66 << 8) + 36, typeof(PlayerChangeSceneBriefInfoReq), "CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_FAIL_RSP     = new ProtoID((66 << 8) + 37, typeof(PlayerChangeSceneBriefInfoFailRsp), "CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_FAIL_RSP");
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF          = new ProtoID((66 << 8) + 38, typeof(PlayerChangeSceneBriefInfoNtf), "CMD_SCENE_PLAYER_CHANGE_SCENE_BRIEF_INFO_NTF");
        /// <summary>
        /// (66 &lt;&lt; 8) + 39 = 16935.
        /// </summary>
        public static ProtoID CMD_SCENE_PLAYER_JOIN_SCENE_RSP                       = new ProtoID((66 << 8) + 39, typeof(PlayerJoinSceneRsp), "CMD_SCENE_PLAYER_JOIN_SCENE_RSP");
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_STATUS_REQ                    = new ProtoID((66 << 8) + 40, typeof(PlayerChangeStatusReq), "CMD_SCENE_PLAYER_CHANGE_STATUS_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_STATUS_FAIL_RSP               = new ProtoID((66 << 8) + 41, typeof(PlayerChangeStatusFailRsp), "CMD_SCENE_PLAYER_CHANGE_STATUS_FAIL_RSP");
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_REQ            = new ProtoID((66 << 8) + 42, typeof(PlayerChangeStateInSceneReq), "CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_FAIL_RSP       = new ProtoID((66 << 8) + 43, typeof(PlayerChangeStateInSceneFailRsp), "CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_FAIL_RSP");
        public static ProtoID CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_NTF            = new ProtoID((66 << 8) + 44, typeof(PlayerChangeStateInSceneNtf), "CMD_SCENE_PLAYER_CHANGE_STATE_IN_SCENE_NTF");
        /// <summary>
        /// 场景内广播消息
        /// </summary>
        public static ProtoID CMD_SCENE_BROADCAST_REQ                               = new ProtoID((66 << 8) + 45, typeof(SceneBroadcastReq), "CMD_SCENE_BROADCAST_REQ", false);
        /// <summary>
        /// 场景内玩家移动
        /// </summary>
        public static ProtoID CMD_SCENE_PLAYER_MOVE_REQ                             = new ProtoID((66 << 8) + 46, typeof(ScenePlayerMoveReq), "CMD_SCENE_PLAYER_MOVE_REQ", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 47 = 16943.
        /// </summary>
        public static ProtoID CMD_SCENE_PLAYER_MOVE_NTF                             = new ProtoID((66 << 8) + 47, typeof(ScenePlayerMoveNtf), "CMD_SCENE_PLAYER_MOVE_NTF");
        public static ProtoID CMD_SCENE_PLAYER_GET_LINE_LIST_REQ                    = new ProtoID((66 << 8) + 48, typeof(PlayerGetLineListReq), "CMD_SCENE_PLAYER_GET_LINE_LIST_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_GET_LINE_LIST_RSP                    = new ProtoID((66 << 8) + 49, typeof(PlayerGetLineListRsp), "CMD_SCENE_PLAYER_GET_LINE_LIST_RSP");
        public static ProtoID CMD_SCENE_PLAYER_SWITCH_LINE_REQ                      = new ProtoID((66 << 8) + 50, typeof(PlayerSwitchLineReq), "CMD_SCENE_PLAYER_SWITCH_LINE_REQ", true);
        public static ProtoID CMD_SCENE_PLAYER_SWITCH_LINE_RSP                      = new ProtoID((66 << 8) + 51, typeof(PlayerSwitchLineRsp), "CMD_SCENE_PLAYER_SWITCH_LINE_RSP");

        /// <summary>
        /// 获取被邀请列表
        /// </summary>
        public static ProtoID CMD_SCENE_GET_INVITEE_LIST_REQ                        = new ProtoID((66 << 8) + 52, typeof(GetInviteeListOfRandomReq), "CMD_SCENE_GET_INVITEE_LIST_REQ", true);
        public static ProtoID CMD_SCENE_GET_INVITEE_LIST_RSP                        = new ProtoID((66 << 8) + 53, typeof(GetInviteeListOfRandomRsp), "CMD_SCENE_GET_INVITEE_LIST_RSP");
        /// <summary>
        /// (66 &lt;&lt; 8) + 54 = 16950, the last of the consecutive run that starts at 1.
        /// </summary>
        public static ProtoID CMD_SCENE_ATTR_CHANGE_NTF                             = new ProtoID((66 << 8) + 54, typeof(SceneAttrChangeNtf), "CMD_SCENE_ATTR_CHANGE_NTF");
        //!--- scene - CMD_SCENE_MODULE_ID = 0x42 = 66 

        //!--- danceScene - module 0x42 = 66
        public static ProtoID CMD_DANCESCENE_SCENEBRIEFINFO_NTF                     = new ProtoID((66 << 8) + 65, typeof(DanceSceneBriefInfoNtf), "CMD_DANCESCENE_SCENEBRIEFINFO_NTF");
        /// <summary>
        /// (66 &lt;&lt; 8) + 65 = 16961, hex 0x4241. Low bytes 55 to 64 of module 66 are unused by
        /// this class.
        /// </summary>
        public static ProtoID CMD_DANCESCENE_CHANGE_MUSIC_REQ                       = new ProtoID((66 << 8) + 66, typeof(PlayerChangeMusicReq), "CMD_DANCESCENE_CHANGE_MUSIC_REQ", true);
        public static ProtoID CMD_DANCESCENE_CHANGE_MUSIC_FAIL_RSP                  = new ProtoID((66 << 8) + 67, typeof(PlayerChangeMusicFailRsp), "CMD_DANCESCENE_CHANGE_MUSIC_FAIL_RSP");
        public static ProtoID CMD_DANCESCENE_CHANGE_MUSIC_NTF                       = new ProtoID((66 << 8) + 68, typeof(PlayerChangeMusicNtf), "CMD_DANCESCENE_CHANGE_MUSIC_NTF");
        public static ProtoID CMD_DANCESCENE_START_REQ                              = new ProtoID((66 << 8) + 69, typeof(PlayerStartReq), "CMD_DANCESCENE_START_REQ", true);
        public static ProtoID CMD_DANCESCENE_START_FAIL_RSP                         = new ProtoID((66 << 8) + 70, typeof(PlayerStartFailRsp), "CMD_DANCESCENE_START_FAIL_RSP");
        public static ProtoID CMD_DANCESCENE_PREPARE_START_NTF                      = new ProtoID((66 << 8) + 71, typeof(PrepareStartNtf), "CMD_DANCESCENE_PREPARE_START_NTF");
        public static ProtoID CMD_DANCESCENE_REPORT_ROUND_INFO_REQ                  = new ProtoID((66 << 8) + 72, typeof(ReportRoundInfoReq), "CMD_DANCESCENE_REPORT_ROUND_INFO_REQ", true);
        public static ProtoID CMD_DANCESCENE_REPORT_ROUND_INFO_FAIL_RSP             = new ProtoID((66 << 8) + 73, typeof(ReportRoundInfoFailRsp), "CMD_DANCESCENE_REPORT_ROUND_INFO_FAIL_RSP");
        public static ProtoID CMD_DANCESCENE_SYNC_ROUND_MARK_NTF                    = new ProtoID((66 << 8) + 74, typeof(SyncRoundMarkNtf), "CMD_DANCESCENE_SYNC_ROUND_MARK_NTF");
        ///<summary>开启舞位</summary>
        public static ProtoID CMD_DANCESCENE_OPEN_DANCE_POSITION_REQ                = new ProtoID((66 << 8) + 75, typeof(OpenDancePositionReq), "CMD_DANCESCENE_OPEN_DANCE_POSITION_REQ", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 76 = 16972.
        /// </summary>
        public static ProtoID CMD_DANCESCENE_OPEN_DANCE_POSITION_RSP                = new ProtoID((66 << 8) + 76, typeof(OpenDancePositionRsp), "CMD_DANCESCENE_OPEN_DANCE_POSITION_RSP");
        public static ProtoID CMD_DANCESCENE_OPEN_DANCE_POSITION_NTF                = new ProtoID((66 << 8) + 77, typeof(OpenDancePositionNtf), "CMD_DANCESCENE_OPEN_DANCE_POSITION_NTF");
        /// <summary>
        /// 关闭舞位
        /// </summary>
        public static ProtoID CMD_DANCESCENE_CLOSE_DANCE_POSITION_REQ               = new ProtoID((66 << 8) + 78, typeof(CloseDancePositionReq), "CMD_DANCESCENE_CLOSE_DANCE_POSITION_REQ", true);
        public static ProtoID CMD_DANCESCENE_CLOSE_DANCE_POSITION_RSP               = new ProtoID((66 << 8) + 79, typeof(CloseDancePositionRsp), "CMD_DANCESCENE_CLOSE_DANCE_POSITION_RSP");
        public static ProtoID CMD_DANCESCENE_CLOSE_DANCE_POSITION_NTF               = new ProtoID((66 << 8) + 80, typeof(CloseDancePositionNtf), "CMD_DANCESCENE_CLOSE_DANCE_POSITION_NTF");
        /// <summary>
        /// 催促准备
        /// </summary>
        public static ProtoID CMD_DANCESCENE_HASTEN_TO_READY_REQ                    = new ProtoID((66 << 8) + 81, typeof(HastenToReadyReq), "CMD_DANCESCENE_HASTEN_TO_READY_REQ", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 82 = 16978.
        /// </summary>
        public static ProtoID CMD_DANCESCENE_HASTEN_TO_READY_NTF                    = new ProtoID((66 << 8) + 82, typeof(HastenToReadyNtf), "CMD_DANCESCENE_HASTEN_TO_READY_NTF");
        /// <summary>
        /// 玩家换舞位
        /// </summary>
        public static ProtoID CMD_DANCESCENE_CHANGE_POSITION_NTF                    = new ProtoID((66 << 8) + 83, typeof(ChangeDancePositionNtf), "CMD_DANCESCENE_CHANGE_POSITION_NTF");
        //!--- danceScene - module 0x42 = 66
        


        //!--- weddingScene - module 0x42 = 66
        public static ProtoID CMD_WEDDINGSCENE_START_CEREMONY_NTF                   = new ProtoID((66 << 8) + 113, typeof(WeddingSceneStartCeremonyNtf), "CMD_WEDDINGSCENE_START_CEREMONY_NTF");
        /// <summary>
        /// (66 &lt;&lt; 8) + 114 = 17010, hex 0x4272. Low bytes 84 to 112 of module 66 are unused
        /// here.
        /// </summary>
        public static ProtoID CMD_WEDDINGSCENE_FAIREWORKS_REQ                       = new ProtoID((66 << 8) + 114, typeof(FireworksReq), "CMD_WEDDINGSCENE_FAIREWORKS_REQ", true);
        public static ProtoID CMD_WEDDINGSCENE_FAIREWORKS_FAIL_RSP                  = new ProtoID((66 << 8) + 115, typeof(FireworksFailRsp), "CMD_WEDDINGSCENE_FAIREWORKS_FAIL_RSP");
        public static ProtoID CMD_WEDDINGSCENE_FAIREWORKS_NTF                       = new ProtoID((66 << 8) + 116, typeof(FireworksNtf), "CMD_WEDDINGSCENE_FAIREWORKS_NTF");
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_REQ            = new ProtoID((66 << 8) + 117, typeof(PlayerApplyForMarryReq), "CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_REQ", true);
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_RSP            = new ProtoID((66 << 8) + 118, typeof(PlayerApplyForMarryRsp), "CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_RSP");
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_NTF            = new ProtoID((66 << 8) + 119, typeof(PlayerApplyForMarryNtf), "CMD_WEDDINGSCENE_PLAYER_APPLYFOR_MARRY_NTF");
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_ANSWER_APPLYFOR_MARRY_REQ     = new ProtoID((66 << 8) + 120, typeof(PlayerAnswerApplyForMarryReq), "CMD_WEDDINGSCENE_PLAYER_ANSWER_APPLYFOR_MARRY_REQ", true);
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_ANSWER_APPLYFOR_MARRY_RSP     = new ProtoID((66 << 8) + 121, typeof(PlayerAnswerApplyForMarryRsp), "CMD_WEDDINGSCENE_PLAYER_ANSWER_APPLYFOR_MARRY_RSP");
        /// <summary>
        /// 进入到自己的婚礼场景
        /// </summary>
        public static ProtoID CMD_WEDDINGSCENE_PLAYER_JOIN_MYWEDDINGSCENE_REQ       = new ProtoID((66 << 8) + 122, typeof(PlayerJoinMyWeddingSceneReq), "CMD_WEDDINGSCENE_PLAYER_JOIN_MYWEDDINGSCENE_REQ", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 123 = 17019, with the default flag.
        /// </summary>
        public static ProtoID CMD_WEDDINGSCENE_BREAKUP_COUPLE_DESTORY_NTF            = new ProtoID((66 << 8) + 123, typeof(WeddingSceneBreakUpCoupleDestoryNtf), "CMD_WEDDINGSCENE_BREAKUP_COUPLE_DESTORY_NTF");
        //!--- weddingScene - module 0x42 = 66
        
        //!--- danceScene - module 0x42 = 66
        //!--- ntf : 组队信息
        /// <summary>
        /// 组队操作请求
        /// </summary>
        public static ProtoID CMD_DANCESCENE_TeamOperationReq                       = new ProtoID((66 << 8) + 129, typeof(TeamOperationReq), "CMD_DANCESCENE_TeamOperationReq", true);
        /// <summary>
        /// (66 &lt;&lt; 8) + 130 = 17026, hex 0x4282.
        /// </summary>
        public static ProtoID CMD_DANCESCENE_TeamOperationRsp                       = new ProtoID((66 << 8) + 130, typeof(TeamOperationRsp), "CMD_DANCESCENE_TeamOperationRsp");
        public static ProtoID CMD_DANCESCENE_TeamStateNtf                           = new ProtoID((66 << 8) + 131, typeof(TeamStateNtf), "CMD_DANCESCENE_TeamStateNtf");
        //!--- danceScene - module 0x42 = 66

        //!--- client - CMD_CLIENT_MODULE_ID = 0x41 = 65
        public static ProtoID CMD_LOGIN_KICK_ACCOUNT                                = new ProtoID((65 << 8) + 1, typeof(KickAccount), "CMD_LOGIN_KICK_ACCOUNT");
        /// <summary>
        /// (65 &lt;&lt; 8) + 2 = 16642, hex 0x4102.
        /// </summary>
        public static ProtoID CMD_GATE_GROUP_SET                                    = new ProtoID((65 << 8) + 2, typeof(GateGroupSet), "CMD_GATE_GROUP_SET");
        public static ProtoID CMD_GATE_GROUP_BROADCAST                              = new ProtoID((65 << 8) + 3, typeof(GateGroupBroadcast), "CMD_GATE_GROUP_BROADCAST");
        public static ProtoID CMD_GATE_GROUP_SET_EX                                 = new ProtoID((65 << 8) + 4, typeof(GateGroupSetEx), "CMD_GATE_GROUP_SET_EX");
        /// <summary>
        /// (65 &lt;&lt; 8) + 5 = 16645, flag true even though the name ends in NTF.
        /// </summary>
        public static ProtoID CMD_GATE_CLIENT_HEART_NTF                             = new ProtoID((65 << 8) + 5, typeof(GateClientHeartNtf), "CMD_GATE_CLIENT_HEART_NTF", true);
        //!--- client - CMD_CLIENT_MODULE_ID = 0x41 = 65


        //!--- player模块 ----------------------------------------
        //!--- player - Player share = 0x64 = 100
        /// <summary>
        /// 玩家分享请求
        /// </summary>
        public static ProtoID CMD_PLAYER_SHARE_REQ                                  = new ProtoID((100 << 8) + 1, typeof(PlayerShareReq), "CMD_PLAYER_SHARE_REQ", true);
        /// <summary>
        /// (100 &lt;&lt; 8) + 2 = 25602, hex 0x6402.
        /// </summary>
        public static ProtoID CMD_PLAYER_SHARE_RSP                                  = new ProtoID((100 << 8) + 2, typeof(PlayerShareRsp), "CMD_PLAYER_SHARE_RSP");
        public static ProtoID CMD_PLAYER_SHARE_Ntf                                  = new ProtoID((100 << 8) + 3, typeof(PlayerShareNtf), "CMD_PLAYER_SHARE_Ntf");
        public static ProtoID CMD_PLAYER_GET_SHARETYPE_STATE_REQ                    = new ProtoID((100 << 8) + 4, typeof(PlayerGetShareTypeStateReq), "CMD_PLAYER_GET_SHARETYPE_STATE_REQ", true);
        public static ProtoID CMD_PLAYER_GET_SHARETYPE_STATE_RSP                    = new ProtoID((100 << 8) + 5, typeof(PlayerGetShareTypeStateRsp), "CMD_PLAYER_GET_SHARETYPE_STATE_RSP");
        //!--- player - Player share = 0x64 = 100



        //!--- signIn模块 ---------
        //!--- signIn - CMD_SIGNIN_MODULE_ID = 0x56 = 86
        public static ProtoID CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_REQ                = new ProtoID((86 << 8) + 1, typeof(GetSignInRewardListReq), "CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_REQ", true);
        /// <summary>
        /// (86 &lt;&lt; 8) + 2 = 22018, hex 0x5602.
        /// </summary>
        public static ProtoID CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_RSP                = new ProtoID((86 << 8) + 2, typeof(GetSignInRewardListRsp), "CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_RSP");
        public static ProtoID CMD_SIGNIN_GET_SIGN_IN_STATE_REQ                      = new ProtoID((86 << 8) + 3, typeof(GetSignInStateReq), "CMD_SIGNIN_GET_SIGN_IN_STATE_REQ", true);
        public static ProtoID CMD_SIGNIN_GET_SIGN_IN_STATE_RSP                      = new ProtoID((86 << 8) + 4, typeof(GetSignInStateRsp), "CMD_SIGNIN_GET_SIGN_IN_STATE_RSP");
        public static ProtoID CMD_SIGNIN_SIGN_IN_REQ                                = new ProtoID((86 << 8) + 5, typeof(SignInReq), "CMD_SIGNIN_SIGN_IN_REQ", true);
        public static ProtoID CMD_SIGNIN_SIGN_IN_RSP                                = new ProtoID((86 << 8) + 6, typeof(SignInRsp), "CMD_SIGNIN_SIGN_IN_RSP");
        public static ProtoID CMD_SIGNIN_SET_SIGN_IN_MOOD_REQ                       = new ProtoID((86 << 8) + 7, typeof(SetSignInMoodReq), "CMD_SIGNIN_SET_SIGN_IN_MOOD_REQ", true);
        public static ProtoID CMD_SIGNIN_SET_SIGN_IN_MOOD_RSP                       = new ProtoID((86 << 8) + 8, typeof(SetSignInMoodRsp), "CMD_SIGNIN_SET_SIGN_IN_MOOD_RSP");
        //!--- signIn - CMD_SIGNIN_MODULE_ID = 0x56 = 86 


        //!--- social模块 ---------
        //!--- social - friend CMD_FRIEND_MODULE_ID = 0x52 = 82
        public static ProtoID CMD_FRIEND_GET_FRIEND_LIST_REQ                        = new ProtoID((82 << 8) + 1, typeof(GetFriendListReq), "CMD_FRIEND_GET_FRIEND_LIST_REQ", true);
        /// <summary>
        /// (82 &lt;&lt; 8) + 2 = 20994, hex 0x5202.
        /// </summary>
        public static ProtoID CMD_FRIEND_GET_FRIEND_LIST_RSP                        = new ProtoID((82 << 8) + 2, typeof(GetFriendListRsp), "CMD_FRIEND_GET_FRIEND_LIST_RSP");
        public static ProtoID CMD_FRIEND_GET_BLACK_LIST_REQ                         = new ProtoID((82 << 8) + 3, typeof(GetBlackListReq), "CMD_FRIEND_GET_BLACK_LIST_REQ", true);
        public static ProtoID CMD_FRIEND_GET_BLACK_LIST_RSP                         = new ProtoID((82 << 8) + 4, typeof(GetBlackListRsp), "CMD_FRIEND_GET_BLACK_LIST_RSP");
        public static ProtoID CMD_FRIEND_FRIEND_INFO_CHANGE_NTF                     = new ProtoID((82 << 8) + 5, typeof(FriendInfoChangeNtf), "CMD_FRIEND_FRIEND_INFO_CHANGE_NTF");
        public static ProtoID CMD_FRIEND_SEARCH_FRIEND_REQ                          = new ProtoID((82 << 8) + 6, typeof(SearchFriendReq), "CMD_FRIEND_SEARCH_FRIEND_REQ", true);
        public static ProtoID CMD_FRIEND_SEARCH_FRIEND_RSP                          = new ProtoID((82 << 8) + 7, typeof(SearchFriendRsp), "CMD_FRIEND_SEARCH_FRIEND_RSP");
        public static ProtoID CMD_FRIEND_APPLY_ADD_FRIEND_REQ                       = new ProtoID((82 << 8) + 8, typeof(ApplyAddFriendReq), "CMD_FRIEND_APPLY_ADD_FRIEND_REQ", true);
        public static ProtoID CMD_FRIEND_APPLY_ADD_FRIEND_FAIL_RSP                  = new ProtoID((82 << 8) + 9, typeof(ApplyAddFriendFailRsp), "CMD_FRIEND_APPLY_ADD_FRIEND_FAIL_RSP");
        public static ProtoID CMD_FRIEND_BE_APPLY_ADD_FRIEND_NTF                    = new ProtoID((82 << 8) + 10, typeof(BeApplyAddFriendNtf), "CMD_FRIEND_BE_APPLY_ADD_FRIEND_NTF");
        public static ProtoID CMD_FRIEND_ANSWER_APPLY_FRIEND_REQ                    = new ProtoID((82 << 8) + 11, typeof(AnswerApplyFriendReq), "CMD_FRIEND_ANSWER_APPLY_FRIEND_REQ", true);
        public static ProtoID CMD_FRIEND_ANSWER_APPLY_FRIEND_FAIL_RSP               = new ProtoID((82 << 8) + 12, typeof(AnswerApplyFriendFailRsp), "CMD_FRIEND_ANSWER_APPLY_FRIEND_FAIL_RSP");
        public static ProtoID CMD_FRIEND_REFUSE_APPLY_FRIEND_NTF                    = new ProtoID((82 << 8) + 13, typeof(RefuseApplyFriendNtf), "CMD_FRIEND_REFUSE_APPLY_FRIEND_NTF");
        public static ProtoID CMD_FRIEND_ADD_FRIEND_NTF                             = new ProtoID((82 << 8) + 14, typeof(AddFriendNtf), "CMD_FRIEND_ADD_FRIEND_NTF");
        public static ProtoID CMD_FRIEND_RECOMMEND_FRIEND_REQ                       = new ProtoID((82 << 8) + 15, typeof(RecommendFriendReq), "CMD_FRIEND_RECOMMEND_FRIEND_REQ", true);
        public static ProtoID CMD_FRIEND_RECOMMEND_FRIEND_RSP                       = new ProtoID((82 << 8) + 16, typeof(RecommendFriendRsp), "CMD_FRIEND_RECOMMEND_FRIEND_RSP");
        public static ProtoID CMD_FRIEND_REMOVE_FRIEND_REQ                          = new ProtoID((82 << 8) + 17, typeof(RemoveFriendReq), "CMD_FRIEND_REMOVE_FRIEND_REQ", true);
        public static ProtoID CMD_FRIEND_REMOVE_FRIEND_FAIL_RSP                     = new ProtoID((82 << 8) + 18, typeof(RemoveFriendFailRsp), "CMD_FRIEND_REMOVE_FRIEND_FAIL_RSP");
        public static ProtoID CMD_FRIEND_REMOVE_FRIEND_NTF                          = new ProtoID((82 << 8) + 19, typeof(RemoveFriendNtf), "CMD_FRIEND_REMOVE_FRIEND_NTF");
        public static ProtoID CMD_FRIEND_ADD_BLACK_REQ                              = new ProtoID((82 << 8) + 20, typeof(AddBlackReq), "CMD_FRIEND_ADD_BLACK_REQ", true);
        public static ProtoID CMD_FRIEND_ADD_BLACK_RSP                              = new ProtoID((82 << 8) + 21, typeof(AddBlackRsp), "CMD_FRIEND_ADD_BLACK_RSP");
        public static ProtoID CMD_FRIEND_REMOVE_BLACK_REQ                           = new ProtoID((82 << 8) + 22, typeof(RemoveBlackReq), "CMD_FRIEND_REMOVE_BLACK_REQ", true);
        public static ProtoID CMD_FRIEND_REMOVE_BLACK_RSP                           = new ProtoID((82 << 8) + 23, typeof(RemoveBlackRsp), "CMD_FRIEND_REMOVE_BLACK_RSP");
        public static ProtoID CMD_FRIEND_CHANGE_REMARK_NAME_REQ                     = new ProtoID((82 << 8) + 24, typeof(ChangeRemarkNameReq), "CMD_FRIEND_CHANGE_REMARK_NAME_REQ", true);
        public static ProtoID CMD_FRIEND_CHANGE_REMARK_NAME_RSP                     = new ProtoID((82 << 8) + 25, typeof(ChangeRemarkNameRsp), "CMD_FRIEND_CHANGE_REMARK_NAME_RSP");
        public static ProtoID CMD_FRIEND_GET_INVITEE_LIST_REQ                       = new ProtoID((82 << 8) + 26, typeof(GetInviteeListOfFriendsReq), "CMD_FRIEND_GET_INVITEE_LIST_REQ", true);
        public static ProtoID CMD_FRIEND_GET_INVITEE_LIST_RSP                       = new ProtoID((82 << 8) + 27, typeof(GetInviteeListOfFriendsRsp), "CMD_FRIEND_GET_INVITEE_LIST_RSP");
        //!--- social - friend CMD_FRIEND_MODULE_ID = 0x52 = 82 

        //!--- social - vip CMD_VIP_MODULE_ID = 0x55 = 85
        public static ProtoID CMD_PLAYER_GET_VIPUPGRADE_REWARD_REQ                  = new ProtoID((85 << 8) + 1, typeof(PlayerGetVipUpGradeRewardReq), "CMD_PLAYER_GET_VIPUPGRADE_REWARD_REQ", true);
        public static ProtoID CMD_PLAYER_GET_VIPUPGRADE_REWARD_RSP                  = new ProtoID((85 << 8) + 2, typeof(PlayerGetVipUpGradeRewardRsp), "CMD_PLAYER_GET_VIPUPGRADE_REWARD_RSP");
        public static ProtoID CMD_PLAYER_GET_VIPEVERYDAY_REWARD_REQ                 = new ProtoID((85 << 8) + 3, typeof(PlayerGetVipEveryDayRewardReq), "CMD_PLAYER_GET_VIPEVERYDAY_REWARD_REQ", true);
        public static ProtoID CMD_PLAYER_GET_VIPEVERYDAY_REWARD_RSP                 = new ProtoID((85 << 8) + 4, typeof(PlayerGetVipEveryDayRewardRsp), "CMD_PLAYER_GET_VIPEVERYDAY_REWARD_RSP");
        public static ProtoID CMD_PLAYER_CHECK_GETREWARD_REQ                        = new ProtoID((85 << 8) + 5, typeof(PlayerCheckGetRewardReq), "CMD_PLAYER_CHECK_GETREWARD_REQ", true);
        public static ProtoID CMD_PLAYER_CHECK_GETREWARD_RSP                        = new ProtoID((85 << 8) + 6, typeof(PlayerCheckGetRewardRsp), "CMD_PLAYER_CHECK_GETREWARD_RSP");
        public static ProtoID CMD_PLAYER_GET_SPECIALFAIRY_REQ                       = new ProtoID((85 << 8) + 7, typeof(PlayerGetSpecialFairyReq), "CMD_PLAYER_GET_SPECIALFAIRY_REQ", true);
        public static ProtoID CMD_PLAYER_GET_SPECIALFAIRY_RSP                       = new ProtoID((85 << 8) + 8, typeof(PlayerGetSpecialFairyRsp), "CMD_PLAYER_GET_SPECIALFAIRY_RSP");
        /// <summary>
        /// (85 &lt;&lt; 8) + 9 = 21769, hex 0x5509.
        /// </summary>
        public static ProtoID CMD_SERVER_OPENORCLOSE_SPECIALFAIRY_NTF               = new ProtoID((85 << 8) + 9, typeof(ServerOpenOrCloseSpecialFairyNtf), "CMD_SERVER_OPENORCLOSE_SPECIALFAIRY_NTF");
        public static ProtoID CMD_SERVER_VIPDUETIME_NTF                             = new ProtoID((85 << 8) + 10, typeof(ServerVipDueTimeNtf), "CMD_SERVER_VIPDUETIME_NTF");
        //!--- social - vip CMD_VIP_MODULE_ID = 0x55 = 85
        

        //!--- wish(心愿)模块 ----------------------------------------
        //!--- wish - Player = 0x57 = 87 
        #region
        public static ProtoID CMD_PLAYER_ADD_WISH_REQ                               = new ProtoID((87 << 8) + 1, typeof(PlayerAddWishReq), "CMD_PLAYER_ADD_WISH_REQ", true);
        /// <summary>
        /// (87 &lt;&lt; 8) + 2 = 22274, hex 0x5702.
        /// </summary>
        public static ProtoID CMD_PLAYER_ADD_WISH_RSP                               = new ProtoID((87 << 8) + 2, typeof(PlayerAddWishRsp), "CMD_PLAYER_ADD_WISH_RSP");
        public static ProtoID CMD_PLAYER_REMOVE_WISH_REQ                            = new ProtoID((87 << 8) + 3, typeof(PlayerRemoveWishReq), "CMD_PLAYER_REMOVE_WISH_REQ", true);
        public static ProtoID CMD_PLAYER_REMOVE_WISH_RSP                            = new ProtoID((87 << 8) + 4, typeof(PlayerRemoveWishRsp), "CMD_PLAYER_REMOVE_WISH_RSP");
        public static ProtoID CMD_PLAYER_GET_WISH_REQ                               = new ProtoID((87 << 8) + 5, typeof(PlayerGetWishReq), "CMD_PLAYER_GET_WISH_REQ", true);
        public static ProtoID CMD_PLAYER_GET_WISH_RSP                               = new ProtoID((87 << 8) + 6, typeof(PlayerGetWishRsp), "CMD_PLAYER_GET_WISH_RSP");
        public static ProtoID CMD_PLAYER_GET_WISH_NTF                               = new ProtoID((87 << 8) + 7, typeof(PlayerGetWishNtf), "CMD_PLAYER_GET_WISH_NTF");
        public static ProtoID CMD_PLAYER_UPDATE_WISHSTAR_NTF                        = new ProtoID((87 << 8) + 8, typeof(PlayerUpdateWishStarNtf), "CMD_PLAYER_UPDATE_WISHSTAR_NTF");
        public static ProtoID CMD_PLAYER_GET_WISHSTAR_RECORD_REQ                    = new ProtoID((87 << 8) + 9, typeof(PlayerGetWishStarRecordReq), "CMD_PLAYER_GET_WISHSTAR_RECORD_REQ", true);
        public static ProtoID CMD_PLAYER_GET_WISHSTAR_RECORD_RSP                    = new ProtoID((87 << 8) + 10, typeof(PlayerGetWishStarRecordRsp), "CMD_PLAYER_GET_WISHSTAR_RECORD_RSP");
        public static ProtoID CMD_PLAYER_GET_WISHSTAR_RANKINGLIST_REQ               = new ProtoID((87 << 8) + 11, typeof(PlayerGetWishStarRankingListReq), "CMD_PLAYER_GET_WISHSTAR_RANKINGLIST_REQ", true);
        public static ProtoID CMD_PLAYER_GET_WISHSTAR_RANKINGLIST_RSP               = new ProtoID((87 << 8) + 12, typeof(PlayerGetWishStarRankingListRsp), "CMD_PLAYER_GET_WISHSTAR_RANKINGLIST_RSP");
        public static ProtoID CMD_PLAYER_USE_WISHSTAR_REQ                           = new ProtoID((87 << 8) + 13, typeof(PlayerUseWishStarReq), "CMD_PLAYER_USE_WISHSTAR_REQ", true);
        public static ProtoID CMD_PLAYER_USE_WISHSTAR_RSP                           = new ProtoID((87 << 8) + 14, typeof(PlayerUseWishStarRsp), "CMD_PLAYER_USE_WISHSTAR_RSP");
        public static ProtoID CMD_PLAYER_GET_WISHITEM_REQ                           = new ProtoID((87 << 8) + 15, typeof(PlayerGetWishItemReq), "CMD_PLAYER_GET_WISHITEM_REQ", true);
        public static ProtoID CMD_PLAYER_GET_WISHITEM_RSP                           = new ProtoID((87 << 8) + 16, typeof(PlayerGetWishItemRsp), "CMD_PLAYER_GET_WISHITEM_RSP");
        #endregion
        //!--- wish - Player = 0x57 = 87 


        private ushort id;
        /// <summary>
        /// Holds the packed number. The constructor takes UInt16, and each (module &lt;&lt; 8) +
        /// index argument above is a constant int. The compiler converts it implicitly only because
        /// the value fits 0 to 65535, so an out-of-range value fails at compile time rather than
        /// wrapping.
        /// </summary>
        private string name;
        /// <summary>
        /// Only Name and ToString read this value. Nothing indexes by it, so the same text on two
        /// entries causes no conflict, and when the argument is omitted the constructor's default
        /// is stored as is.
        /// </summary>
        private Type bodyType;
        /// <summary>
        /// This is the key for typeMap. Two fields with the same body type cannot both be found by
        /// type: only the first one registered is returned.
        /// </summary>
        private bool client;

        /// <summary>
        /// The constructor is protected, so instances come only from this class's static fields and
        /// from subclasses. Each construction registers itself at once, so initializing a field is
        /// enough to make it findable by number and by type.
        /// </summary>
        protected ProtoID(UInt16 protoIDIn, Type bodyTypeIn, String nameIn = "", bool clientIn = false)
        {
            id = protoIDIn;
            name = nameIn;
            bodyType = bodyTypeIn;
            client = clientIn;
            // Registration runs last, after id, name, bodyType and client are set. The maps
            // therefore never hold an instance whose key values are still defaults.
            RegisterToBase(this);
        }

        /// <summary>
        /// Returns the packed number, the same value as ToUInt16 and the implicit ushort
        /// conversion.
        /// </summary>
        public UInt16 ID
        {
            get { return id; }
        }

        /// <summary>
        /// Returns the high byte of the value. For CMD_PLAYER_CHANGE_ATTR_REQ, (83 &lt;&lt; 8) + 3
        /// = 21251 and 21251 &gt;&gt; 8 = 83. The shift drops the low byte, and the cast to byte
        /// loses nothing, because a ushort shifted right by 8 is at most 255.
        /// </summary>
        public byte GetModuleID()
        {
            return (byte)(id >> 8);
        }

        /// <summary>
        /// Returns the text given at construction, for display only.
        /// </summary>
        public String Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns the type passed at construction. RegisterToBase uses it as the typeMap key.
        /// </summary>
        public Type BodyType
        {
            get { return bodyType; }
        }

        /// <summary>
        /// Returns the stored name, so logging an entry prints, for example,
        /// CMD_LOGIN_USERLOGIN_REQ rather than 17153.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Returns the packed number. The implicit ushort operator calls this, so every place that
        /// uses a ProtoID as a ushort, including the idMap key in RegisterToBase, gets the value
        /// through here.
        /// </summary>
        public UInt16 ToUInt16()
        {
            return id;
        }

        /// <summary>
        /// Returns the flag passed as the constructor's fourth argument, false when omitted. The
        /// result depends only on that argument, never on the name or the suffix of the body type.
        /// </summary>
        public bool AllowdClientSend()
        {
            return client;
        }

        /// <summary>
        /// Static field initializers run in textual order, and this field is declared after most
        /// ProtoID fields. An initializer here would run only after those fields had registered and
        /// would replace the map holding them. It is created on first use instead.
        /// </summary>
        private static Dictionary<UInt16, ProtoID> m_idMap;

        /// <summary>
        /// The first RegisterToBase call reaches this getter while the earliest field above is
        /// still initializing, and it creates the map then. Later calls get the same instance.
        /// </summary>
        private static Dictionary<UInt16, ProtoID> idMap
        {
            // When m_idMap is null, the ?? operator assigns a new dictionary and returns it.
            // Otherwise it returns the existing one. Either way, callers never see null.
            get { return m_idMap ?? (m_idMap = new Dictionary<UInt16, ProtoID>()); }
        }

        /// <summary>
        /// Lazily created for the same textual-order reason as m_idMap. It maps each body type to
        /// the first ProtoID registered with it.
        /// </summary>
        private static Dictionary<Type, ProtoID> m_typeMap;

        private static Dictionary<Type, ProtoID> typeMap
        {
            // Creates the dictionary on first access and reuses it afterwards, as idMap does.
            get { return m_typeMap ?? (m_typeMap = new Dictionary<Type, ProtoID>()); }
        }

        /// <summary>
        /// This is the sentinel every failed lookup returns: value 0, body type int, flag false. It
        /// is built through the same constructor, so it registers idMap[0] and
        /// typeMap[typeof(int)], provided no earlier field holds those keys. Until this initializer
        /// has run the field is null. Unlike the other fields it is readonly.
        /// </summary>
        public static readonly ProtoID CMD_STATIC_NULL = new ProtoID(0, typeof(int), "CMD_STATIC_NULL", false);

        /// <summary>
        /// Called only from the constructor, with the instance under construction. It adds the
        /// instance under its number and under its body type. Each key is added independently, so
        /// an entry can win one map and lose the other to an earlier field.
        /// </summary>
        protected static Int32 RegisterToBase(ProtoID id)
        {
            // ContainsKey expects a ushort, so the ProtoID argument is converted by the implicit
            // operator at the end of the class, which calls ToUInt16. The null test comes first
            // because that conversion dereferences its argument.
            if (id != null && !idMap.ContainsKey(id))
            {
                // Both arguments are the same instance. The key becomes its number through the
                // implicit conversion and the value stays the ProtoID. A later instance with a
                // number already present is skipped without an exception, so the earlier
                // declaration keeps answering lookups for that number.
                idMap.Add(id, id);
            }

            // The body type check is separate from the number check. For example, a subclass entry
            // with a new number but an already used body type still lands in idMap, but typeMap
            // keeps pointing at the earlier entry.
            if (id != null && !typeMap.ContainsKey(id.BodyType))
            {
                // The first instance seen with a given body type becomes the result of GetID and
                // GetProtoIDByBody for that type.
                typeMap.Add(id.BodyType, id);
            }
            // Always returns 0. The constructor ignores the result, and no duplicate or failure is
            // reported through it.
            return 0;
        }

        /// <summary>
        /// Looks up the exact runtime type of the body. An instance of a class derived from a
        /// registered body type does not match and gets CMD_STATIC_NULL. A null body throws
        /// NullReferenceException at GetType instead of falling back to the sentinel.
        /// </summary>
        public static ProtoID GetProtoIDByBody(ProtoBody body)
        {
            Type typeKey = body.GetType();
            // ContainsKey guards the indexer, which would throw KeyNotFoundException for an
            // unregistered type.
            if (typeMap.ContainsKey(typeKey))
            {
                // Returns whichever ProtoID first registered this type, as decided in
                // RegisterToBase.
                return typeMap[typeKey];
            }
            // An unregistered type yields the sentinel with value 0 rather than null. Callers can
            // test the result against CMD_STATIC_NULL or read its ID of 0.
            return CMD_STATIC_NULL;
        }

        /// <summary>
        /// Works like GetProtoIDByBody but takes the Type directly, and a null argument returns
        /// CMD_STATIC_NULL instead of throwing. For example, GetID(typeof(UserLoginReq)) returns
        /// CMD_LOGIN_USERLOGIN_REQ, value (67 &lt;&lt; 8) + 1 = 17153, once this class has
        /// initialized.
        /// </summary>
        public static ProtoID GetID(Type bodyType)
        {
            // The null check comes before ContainsKey, because a null key would make the
            // dictionary throw ArgumentNullException.
            if (bodyType != null && typeMap.ContainsKey(bodyType))
            {
                return typeMap[bodyType];
            }
            // Reached for null and for unregistered types, including types whose subclass of
            // ProtoID has not yet had its static constructor run through Init.
            return CMD_STATIC_NULL;
        }

        //!--- custom ---------------------------------------------
        //!--- custom - player module - Player CMD_PLAYER_ACTIVITY_MODULE_ID = 0x5D = 93
        public static ProtoID CMD_PLAYER_ACTIVITY_Available_Rewards_NTF            = new ProtoID((93 << 8) + 1, typeof(PlayerActivityAvailableRewardsNtf), "CMD_PLAYER_ACTIVITY_Available_Rewards_NTF");
        #region//!--- custom - Player CMD_PLAYER_GAME_EVENT_DANCE_NTF -------------------
        /// <summary>
        /// 游戏事件 - 跳舞
        /// </summary>
        public static ProtoID CMD_PLAYER_GAME_EVENT_DANCE_NTF                       = new ProtoID((93 << 8) + 2, typeof(PlayerGameEventDanceNtf), "CMD_PLAYER_GAME_EVENT_DANCE_NTF");
        /// <summary>
        /// 游戏事件 - 完成活动
        /// </summary>
        public static ProtoID CMD_PLAYER_GAME_EVENT_COMPLETE_ACTIVITY_NTF           = new ProtoID((93 << 8) + 3, typeof(PlayerGameEventCompleteActivityNtf), "CMD_PLAYER_GAME_EVENT_COMPLETE_ACTIVITY_NTF");
        /// <summary>
        /// 游戏事件 - 充值
        /// </summary>
        public static ProtoID CMD_PLAYER_GAME_EVENT_RECHARGE_NTF                    = new ProtoID((93 << 8) + 4, typeof(PlayerGameEventRechargeNtf), "CMD_PLAYER_GAME_EVENT_RECHARGE_NTF");
        /// <summary>
        /// 游戏事件 - 消费
        /// </summary>
        public static ProtoID CMD_PLAYER_GAME_EVENT_Consumption_NTF                 = new ProtoID((93 << 8) + 5, typeof(PlayerGameEventConsumptionNtf), "CMD_PLAYER_GAME_EVENT_Consumption_NTF");
        /// <summary>
        /// 游戏事件 - 活动通用
        /// ps: 目前有：领取邀请码的奖励
        /// </summary>
        public static ProtoID CMD_PLAYER_GAME_EVENT_ActivityGeneric_Ntf             = new ProtoID((93 << 8) + 6, typeof(PlayerGameEventActivityGenericNtf), "CMD_PLAYER_GAME_EVENT_ActivityGeneric_Ntf");


        /// <summary>
        /// 客户端发送活动动态的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_GET_LIST_REQ                      = new ProtoID((93 << 8) + 32, typeof(PlayerActivityGetListReq), "CMD_PLAYER_ACTIVITY_GET_LIST_REQ", true);
        /// <summary>
        /// 服务器返回活动动态的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_LIST_STATE_NTF                    = new ProtoID((93 << 8) + 33, typeof(PlayerActivityListStateNtf), "CMD_PLAYER_ACTIVITY_LIST_STATE_NTF");
        /// <summary>
        /// 客户端发送活动领取奖励的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CLAIM_REWARD_REQ                  = new ProtoID((93 << 8) + 34, typeof(PlayerActivityClaimRewardReq), "CMD_PLAYER_ACTIVITY_CLAIM_REWARD_REQ", true);
        /// <summary>
        /// 服务器返回活动领取奖励的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP                  = new ProtoID((93 << 8) + 35, typeof(PlayerActivityClaimRewardRsp), "CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP");
        /// <summary>
        /// 服务器通知客户端 七日目标-状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SevenDayTarget_STATE_NTF          = new ProtoID((93 << 8) + 49, typeof(PlayerActivitySevenDayTargetStateNtf), "CMD_PLAYER_ACTIVITY_SevenDayTarget_STATE_NTF");
        /// <summary>
        /// 服务器通知客户端 神秘区域 - 详情
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_State_Ntf              = new ProtoID((93 << 8) + 53, typeof(PlayerActivitySecretZoneStateNtf), "CMD_PLAYER_ACTIVITY_SecretZone_State_Ntf");
        /// <summary>
        /// 客户端发送活动领取 神秘区域 - 抽取道具的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_Draw_Req               = new ProtoID((93 << 8) + 54, typeof(PlayerActivitySecretZoneDrawReq), "CMD_PLAYER_ACTIVITY_SecretZone_Draw_Req", true);
        /// <summary>
        /// 服务器返回活动领取 神秘区域 - 抽取道具的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_Draw_Rsp               = new ProtoID((93 << 8) + 55, typeof(PlayerActivitySecretZoneDrawRsp), "CMD_PLAYER_ACTIVITY_SecretZone_Draw_Rsp");
        /// <summary>
        /// 客户端发送活动领取 神秘区域 - 重置的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_Reset_Req              = new ProtoID((93 << 8) + 56, typeof(PlayerActivitySecretZoneResetReq), "CMD_PLAYER_ACTIVITY_SecretZone_Reset_Req", true);
        /// <summary>
        /// 服务器返回活动领取 神秘区域 - 重置的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_Reset_Rsp              = new ProtoID((93 << 8) + 57, typeof(PlayerActivitySecretZoneResetRsp), "CMD_PLAYER_ACTIVITY_SecretZone_Reset_Rsp");
        /// <summary>
        /// 客户端发送活动领取 神秘区域 - 打开主界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_OpenUI_Req              = new ProtoID((93 << 8) + 58, typeof(PlayerActivitySecretZoneOpenUIReq), "CMD_PLAYER_ACTIVITY_SecretZone_OpenUI_Req", true);
        /// <summary>
        /// 服务器返回活动领取 神秘区域 - 打开主界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SecretZone_State1_Ntf              = new ProtoID((93 << 8) + 59, typeof(PlayerActivitySecretZoneState1Ntf), "CMD_PLAYER_ACTIVITY_SecretZone_State1_Ntf");
        /// <summary>
        /// 客户端发送活动领取 道具兑换商品 - 接口的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_ITEMEXCHANGE_REQ                  = new ProtoID((93 << 8) + 65, typeof(PlayerActivityItemExchangeReq), "CMD_PLAYER_ACTIVITY_ITEMEXCHANGE_REQ", true);
        /// <summary>
        /// 服务器返回活动领取 道具兑换商品 - 接口的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_ITEMEXCHANGE_RSP                  = new ProtoID((93 << 8) + 66, typeof(PlayerActivityItemExchangeRsp), "CMD_PLAYER_ACTIVITY_ITEMEXCHANGE_RSP");
        /// <summary>
        /// 客户端发送获取 道具兑换商品 - 接口的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_GET_ACTIVITY_ITEMEXCHANGE_REQ              = new ProtoID((93 << 8) + 67, typeof(PlayerGetActivityItemExchangeReq), "CMD_PLAYER_GET_ACTIVITY_ITEMEXCHANGE_REQ", true);
        /// <summary>
        /// 服务器返回获取 道具兑换商品 - 接口的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_GET_ACTIVITY_ITEMEXCHANGE_RSP              = new ProtoID((93 << 8) + 68, typeof(PlayerGetActivityItemExchangeRsp), "CMD_PLAYER_GET_ACTIVITY_ITEMEXCHANGE_RSP");
        /// <summary>
        /// 客户端发送获取 疯狂消费 - 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CRAZY_INFO_REQ                    = new ProtoID((93 << 8) + 81, typeof(PlayerActivityCrazyInfoReq), "CMD_PLAYER_ACTIVITY_CRAZY_INFO_REQ", true);
        /// <summary>
        /// 服务器返回获取 疯狂消费 - 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CRAZY_INFO_RSP                    = new ProtoID((93 << 8) + 82, typeof(PlayerActivityCrazyInfoRsp), "CMD_PLAYER_ACTIVITY_CRAZY_INFO_RSP");
        /// <summary>
        /// 客户端发送领取 疯狂消费 - 礼盒 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CRAZY_REWARD_REQ                  = new ProtoID((93 << 8) + 83, typeof(PlayerActivityCrazyRewardReq), "CMD_PLAYER_ACTIVITY_CRAZY_REWARD_REQ", true);
        /// <summary>
        /// 服务器返回领取 疯狂消费 - 礼盒 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_CRAZY_REWARD_RSP                  = new ProtoID((93 << 8) + 84, typeof(PlayerActivityCrazyRewardRsp), "CMD_PLAYER_ACTIVITY_CRAZY_REWARD_RSP");

        /// <summary>
        /// 服务器通知客户端 首充礼包 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_FIRST_CHARGE_STATE_NTF            = new ProtoID((93 << 8) + 97, typeof(PlayerActivityFirstChargeStateNtf), "CMD_PLAYER_ACTIVITY_FIRST_CHARGE_STATE_NTF");
        /// <summary>
        /// 服务器通知客户端 累充礼包 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_TotalRecharge_STATE_NTF           = new ProtoID((93 << 8) + 113, typeof(PlayerActivityTotalRechargeStateNtf), "CMD_PLAYER_ACTIVITY_TotalRecharge_STATE_NTF");
        /// <summary>
        /// 服务器通知客户端 累消礼包 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_TotalConsumption_STATE_NTF        = new ProtoID((93 << 8) + 114, typeof(PlayerActivityTotalConsumptionStateNtf), "CMD_PLAYER_ACTIVITY_TotalConsumption_STATE_NTF");
        /// <summary>
        /// 服务器通知客户端 累计上线 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_TotalOnline_STATE_NTF             = new ProtoID((93 << 8) + 115, typeof(PlayerActivityTotalOnlineStateNtf), "CMD_PLAYER_ACTIVITY_TotalOnline_STATE_NTF");
        /// <summary>
        /// 客户端发送活动累计上线 - 打开界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_TotalOnline_OpenUI_REQ            = new ProtoID((93 << 8) + 116, typeof(PlayerActivityTotalOnlineOpenUIReq), "CMD_PLAYER_ACTIVITY_TotalOnline_OpenUI_REQ", true);
        /// <summary>
        /// 客户端发送系统补偿 - 打开界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Compensate_OpenUI_REQ             = new ProtoID((93 << 8) + 117, typeof(PlayerActivityCompensateOpenUIReq), "CMD_PLAYER_ACTIVITY_Compensate_OpenUI_REQ", true);
        /// <summary>
        /// 服务器返回系统补偿 - 打开界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Compensate_OpenUI_RSP             = new ProtoID((93 << 8) + 118, typeof(PlayerActivityCompensateOpenUIRsp), "CMD_PLAYER_ACTIVITY_Compensate_OpenUI_RSP");
        /// <summary>
        /// 服务器通知客户端 累计上线礼盒 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_TotalOnlineGift_STATE_NTF         = new ProtoID((93 << 8) + 119, typeof(PlayerActivityTotalOnlineGiftStateNtf), "CMD_PLAYER_ACTIVITY_TotalOnlineGift_STATE_NTF");
        /// <summary>
        /// 服务器通知客户端 购物街 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_ShoppingStreet_STATE_NTF          = new ProtoID((93 << 8) + 120, typeof(PlayerActivityShoppingStreetStateNtf), "CMD_PLAYER_ACTIVITY_ShoppingStreet_STATE_NTF");
        /// <summary>
        /// 客户端发送 欢乐转盘 - 主界面 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_OpenUI_REQ               = new ProtoID((93 << 8) + 128, typeof(PlayerActivityRouletteOpenUIReq), "CMD_PLAYER_ACTIVITY_Roulette_OpenUI_REQ", true);
        /// <summary>
        /// 服务器通知客户端 欢乐转盘 - 界面 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_State_Ntf                = new ProtoID((93 << 8) + 129, typeof(PlayerActivityRouletteStateNtf), "CMD_PLAYER_ACTIVITY_Roulette_State_Ntf");
        /// <summary>
        /// 客户端发送 欢乐转盘 - 抽取道具 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_Draw_Req                 = new ProtoID((93 << 8) + 130, typeof(PlayerActivityRouletteDrawReq), "CMD_PLAYER_ACTIVITY_Roulette_Draw_Req", true);
        /// <summary>
        /// 服务器返回 欢乐转盘 - 抽取道具 响应
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_Draw_Rsp                 = new ProtoID((93 << 8) + 131, typeof(PlayerActivityRouletteDrawRsp), "CMD_PLAYER_ACTIVITY_Roulette_Draw_Rsp");
        /// <summary>
        /// 客户端发送 欢乐转盘 - 打开兑换界面 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Req       = new ProtoID((93 << 8) + 132, typeof(PlayerActivityRouletteOpenExchangeUIReq), "CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Req", true);
        /// <summary>
        /// 服务器返回 欢乐转盘 - 打开兑换界面 响应
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Rsp       = new ProtoID((93 << 8) + 133, typeof(PlayerActivityRouletteOpenExchangeUIRsp), "CMD_PLAYER_ACTIVITY_Roulette_OpenExchangeUI_Rsp");
        /// <summary>
        /// 客户端发送 欢乐转盘 - 兑换道具 请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_Exchange_Req             = new ProtoID((93 << 8) + 134, typeof(PlayerActivityRouletteExchangeReq), "CMD_PLAYER_ACTIVITY_Roulette_Exchange_Req", true);
        /// <summary>
        /// 服务器返回 欢乐转盘 - 兑换道具 响应
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_Roulette_Exchange_Rsp             = new ProtoID((93 << 8) + 135, typeof(PlayerActivityRouletteExchangeRsp), "CMD_PLAYER_ACTIVITY_Roulette_Exchange_Rsp");

        /// <summary>
        /// 服务器通知客户端 周每日充值 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_DAY_RECHARGE_STATE_NTF            = new ProtoID((93 << 8) + 145, typeof(PlayerActivityDayRechargeStateNtf), "CMD_PLAYER_ACTIVITY_DAY_RECHARGE_STATE_NTF");


        //!----> 点亮星舞
        /// <summary>
        /// 服务器通知客户端 点亮星舞 - 状态变化
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_State_Ntf               = new ProtoID((93 << 8) + 16, typeof(PlayerActivityStarDanceStateNtf), "CMD_PLAYER_ACTIVITY_StarDance_State_Ntf");

        /// <summary>
        /// 客户端发送 点亮星舞 - 冲星奖励列表 - 界面打开请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_List_Req                = new ProtoID((93 << 8) + 17, typeof(PlayerActivityStarDanceListReq), "CMD_PLAYER_ACTIVITY_StarDance_List_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 冲星奖励列表 - 界面打开请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_List_Rsp                = new ProtoID((93 << 8) + 18, typeof(PlayerActivityStarDanceListRsp), "CMD_PLAYER_ACTIVITY_StarDance_List_Rsp");

        /// <summary>
        /// 客户端发送 点亮星舞 - 冲星奖励列表 - 领取奖励请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Req    = new ProtoID((93 << 8) + 19, typeof(PlayerActivityStarDanceListClaimRewardReq), "CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 冲星奖励列表 - 领取奖励请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Rsp    = new ProtoID((93 << 8) + 20, typeof(PlayerActivityStarDanceListClaimRewardRsp), "CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Rsp");
        /// <summary>
        /// 客户端发送 点亮星舞 - 打开兑换界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Req      = new ProtoID((93 << 8) + 21, typeof(PlayerActivityStarDanceOpenExchangeUIReq), "CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 打开兑换界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Rsp      = new ProtoID((93 << 8) + 22, typeof(PlayerActivityStarDanceOpenExchangeUIRsp), "CMD_PLAYER_ACTIVITY_StarDance_OpenExchangeUI_Rsp");
        /// <summary>
        /// 客户端发送 点亮星舞 - 兑换道具的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_Exchange_Req            = new ProtoID((93 << 8) + 23, typeof(PlayerActivityStarDanceExchangeReq), "CMD_PLAYER_ACTIVITY_StarDance_Exchange_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 兑换道具的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_Exchange_Rsp            = new ProtoID((93 << 8) + 24, typeof(PlayerActivityStarDanceExchangeRsp), "CMD_PLAYER_ACTIVITY_StarDance_Exchange_Rsp");
        /// <summary>
        /// 客户端发送 点亮星舞 - 购买星光瓶的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Req           = new ProtoID((93 << 8) + 25, typeof(PlayerActivityStarDanceBuyBottleReq), "CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 购买星光瓶的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Rsp           = new ProtoID((93 << 8) + 26, typeof(PlayerActivityStarDanceBuyBottleRsp), "CMD_PLAYER_ACTIVITY_StarDance_BuyBottle_Rsp");
        /// <summary>
        /// 客户端发送 点亮星舞 - 星光排行界面打开请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_StarLightRankingList_Req = new ProtoID((93 << 8) + 27, typeof(PlayerActivityStarLightRankingListReq), "CMD_PLAYER_ACTIVITY_StarDance_StarLightRankingList_Req", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 星光排行界面打开请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_StarDance_StarLightRankingList_Rsp = new ProtoID((93 << 8) + 28, typeof(PlayerActivityStarLightRankingListRsp), "CMD_PLAYER_ACTIVITY_StarDance_StarLightRankingList_Rsp");

        /// <summary>
        /// 客户端发送 点亮星舞 - 打折购买界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_DISCOUNT_BUY_REQ                  = new ProtoID((93 << 8) + 160, typeof(PlayerGetActivityDiscountBuyReq), "CMD_PLAYER_ACTIVITY_DISCOUNT_BUY_REQ", true);
        /// <summary>
        /// 服务器返回 点亮星舞 - 打折购买界面的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_DISCOUNT_BUY_RSP                  = new ProtoID((93 << 8) + 161, typeof(PlayerGetActivityDiscountBuyRsp), "CMD_PLAYER_ACTIVITY_DISCOUNT_BUY_RSP");
        #endregion
        /// <summary>
        /// (93 &lt;&lt; 8) + 164 = 23972. It sits outside the region above but registers the same
        /// way, in textual order after every field declared before it, including CMD_STATIC_NULL.
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_DailyActivity_State_Ntf           = new ProtoID((93 << 8) + 164, typeof(PlayerActivityDailyActivityStateNtf), "CMD_PLAYER_ACTIVITY_DailyActivity_State_Ntf");
        /// <summary>
        /// 客户端发送 神秘区域 - 刮刮卡  - OpenUI的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_REQ                = new ProtoID((93 << 8) + 177, typeof(PlayerActivityScrapeOpenUIReq), "CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_REQ", true);
        /// <summary>
        /// 服务器返回 神秘区域 - 刮刮卡  - OpenUI的请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_RSP                = new ProtoID((93 << 8) + 178, typeof(PlayerActivityScrapeOpenUIRsp), "CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_RSP");
        /// <summary>
        /// 客户端发送 神秘区域 - 刮刮卡  - 抽取 行为请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SCRAPE_ACTION_REQ                 = new ProtoID((93 << 8) + 179, typeof(PlayerActivityScrapeActionReq), "CMD_PLAYER_ACTIVITY_SCRAPE_ACTION_REQ", true);
        /// <summary>
        /// 服务器返回 神秘区域 - 刮刮卡  - 抽取 行为请求
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_SCRAPE_ACTION_RSP                 = new ProtoID((93 << 8) + 180, typeof(PlayerActivityScrapeActionRsp), "CMD_PLAYER_ACTIVITY_SCRAPE_ACTION_RSP");
        #region//! 情侣约会
        /// <summary>
        /// 客户端发送 情侣约会 - 邀请
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_REQ            = new ProtoID((93 << 8) + 192, typeof(PlayerInviteDateReq), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_REQ", true);
        /// <summary>
        /// 服务器返回 情侣约会 -  邀请
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_RSP            = new ProtoID((93 << 8) + 193, typeof(PlayerInviteDateRsp), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_INVITE_RSP");
        /// <summary>
        /// 客户端发送 情侣约会 - 接受邀请
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_REQ     = new ProtoID((93 << 8) + 194, typeof(PlayerAcceptInvitationReq), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_REQ", true);
        /// <summary>
        /// 服务器返回 情侣约会 - 接受邀请
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_RSP     = new ProtoID((93 << 8) + 195, typeof(PlayerAcceptInvitationRsp), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_ACCEPT_INVITE_RSP");
        /// <summary>
        /// 客户端发送 情侣约会 - 选择穿着
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_REQ    = new ProtoID((93 << 8) + 196, typeof(PlayerSelectClothes2DateReq), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_REQ", true);
        /// <summary>
        /// 服务器返回 情侣约会 - 选择穿着
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_RSP    = new ProtoID((93 << 8) + 197, typeof(PlayerSelectClothes2DateRsp), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_SELECT_CLOTHES_RSP");
        /// <summary>
        /// 服务器通知客户端情侣约会状态改变，其实就是玩家在情侣约会场景里场景状态数据的影响范围
        /// 
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_STATUS_NTF            = new ProtoID((93 << 8) + 198, typeof(CoupleDateActivityStatusNtf), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_STATUS_NTF");
        /// <summary>
        /// 服务器通知客户端情侣约会活动的设置改变了，其实主要就是活动是否在进行而已
        /// </summary>
        public static ProtoID CMD_PLAYER_ACTIVITY_COUPLE_DATE_SETTING_NTF           = new ProtoID((93 << 8) + 199, typeof(CoupleDateActivitySettingNtf), "CMD_PLAYER_ACTIVITY_COUPLE_DATE_SETTING_NTF");
        #endregion
        //!--- custom - player module - CMD_PLAYER_ACTIVITY_MODULE_ID = 0x5D = 93
        /// <summary>
        /// 载入指定namespace的指定dll中的所有的协议
        /// 同时也可以通过此方法，调用到Type的静态构造函数
        /// </summary>
        public static void Init()
        {
            // Holds names matched exactly against AssemblyName.Name in _NeedToParse. The same set
            // is passed down the recursion and grows by one name per parsed assembly, so it also
            // records which assemblies have been visited.
            HashSet<string> filter = new HashSet<string>();
            filter.Add("System");
            filter.Add("mscorlib");
            filter.Add("Accessibility");
            // Listing these library names stops the walk there. Their types are not scanned, and
            // assemblies reachable only through them are never loaded by this method.
            filter.Add("log4net");
            filter.Add("protobuf-net");
            filter.Add("MySql.Data");
            // Starts from the assemblies that the entry assembly references. This loop does not
            // scan the entry assembly's own types, only what it references and, recursively, what
            // those reference.
            AssemblyName[] arrName = Assembly.GetEntryAssembly().GetReferencedAssemblies();
            foreach (AssemblyName name in arrName)
            {
                // Each top-level reference starts its own depth-first walk. Because the filter set
                // is shared, an assembly already parsed under an earlier reference is skipped
                // here.
                _ParseAssembly(name, filter);
            }
        }

        /// <summary>
        ///     根据程序集名字，确认这个程序集是不是我们需要关心的
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private static bool _NeedToParse(string assemblyName, HashSet<string> filter)
        {
            // StartsWith with ignoreCase true and a null culture compares case-insensitively in
            // the current culture. Names such as System.Core, system.foo or SystemTools are all
            // rejected by this prefix test before the filter set is consulted.
            if (assemblyName.StartsWith("System", true, null))
            {
                return false;
            }
            else if (assemblyName.StartsWith("Microsoft", true, null))
            {
                // Names starting with Microsoft, in any case, are rejected the same way.
                return false;
            }
            // Uses the set's default string comparer, which is exact and case-sensitive. The
            // method returns true only for names that pass both prefix tests and are not in the
            // set, either as preset entries or as assemblies already parsed.
            return !filter.Contains(assemblyName);
        }

        /// <summary>
        /// 解析指定的程序集
        /// </summary>
        /// <param name="name">指定的程序集的名称</param>
        /// <param name="filter">需要过滤的程序集的名称的集合</param>
        private static void _ParseAssembly(AssemblyName name, HashSet<string> filter)
        {
            // Rejected names return before any load, so filtered and already visited assemblies
            // are neither loaded nor recursed into.
            if (!_NeedToParse(name.Name, filter))
            {
                return;
            }
            // Assembly.Load resolves the assembly from the AssemblyName. If it cannot be found,
            // the exception propagates out through every recursive call and out of Init.
            Assembly assemblyInner = Assembly.Load(name);
            // GetTypes returns every type defined in the assembly. If some types cannot be loaded
            // it throws ReflectionTypeLoadException, which also propagates out of Init.
            foreach (Type type in assemblyInner.GetTypes())
            {
                // IsSubclassOf is true for direct and indirect subclasses and false for ProtoID
                // itself. This class's own fields are therefore never forced here.
                if (type.IsSubclassOf(typeof (ProtoID)))
                {
                    // Runs the subclass's static initializer if it has not run yet. Its static
                    // ProtoID fields are then constructed and, through the protected constructor,
                    // registered in the same idMap and typeMap as this class's fields. A repeat
                    // call for an already initialized type does nothing.
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                }
            }
            // The name is added after the assembly's types are scanned but before its references
            // are followed. A reference cycle or a shared dependency reaches this assembly again
            // only to be rejected by _NeedToParse.
            filter.Add(name.Name);
            {
                // Collects this assembly's own references so the walk continues depth-first
                // through them.
                AssemblyName[] arrName = assemblyInner.GetReferencedAssemblies();
                foreach (AssemblyName nameInner in arrName)
                {
                    // Each recursive call applies the same filter and marks its assembly, so the
                    // recursion ends once every reachable, unfiltered assembly has been parsed.
                    _ParseAssembly(nameInner, filter);
                }
            }
        }

        /// <summary>
        /// Lets a ProtoID be used wherever a ushort is expected, including as the idMap key in
        /// RegisterToBase. A null ProtoID throws NullReferenceException here.
        /// </summary>
        public static implicit operator ushort(ProtoID protoID)
        {
            return protoID.ToUInt16();
        }

        /// <summary>
        /// Converts a ushort, such as a raw value read off the wire, into the registered instance.
        /// For example, 18435 is (72 &lt;&lt; 8) + 3, so it returns CMD_CHAT_PLAYER_Ntf. 18440,
        /// which no field in this class uses, returns CMD_STATIC_NULL.
        /// </summary>
        public static implicit operator ProtoID(ushort id)
        {
            // The lookup uses the ushort directly as the key, so no conversion back through
            // ToUInt16 is involved.
            if (idMap.ContainsKey(id))
            {
                return idMap[id];
            }

            // Returns the sentinel rather than null, including for values that only a subclass
            // registers when Init has not yet run that subclass's static initializer.
            return CMD_STATIC_NULL;
        }
    }
}
