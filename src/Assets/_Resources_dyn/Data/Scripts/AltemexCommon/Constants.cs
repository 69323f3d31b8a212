/// <summary>
/// Event name strings shared by the code that broadcasts events and the code that listens for them.
/// Each value is the constant's own name with EVENT_ dropped, so the prefix (L2U or U2U) and the
/// feature part (Couple, Friend, PlayerAttr, Wish, Rank, Role and others) appear in the key itself.
/// Both sides must pass exactly the same string, so refer to these constants rather than retyping
/// the literal. Changing a value cuts off any code that still uses the old text, because nothing
/// checks that a broadcast name has a listener.
/// </summary>
public class Constants
{
    public const string L2U_EVENT_Couple_CancelDivorce = "L2U_Couple_CancelDivorce";
    public const string L2U_EVENT_Couple_DivorceNtf = "L2U_Couple_DivorceNtf";
    public const string L2U_EVENT_Couple_DivorceRsp = "L2U_Couple_DivorceRsp";
    public const string L2U_EVENT_Couple_GetCoupleMessageInfoRsp = "L2U_Couple_GetCoupleMessageInfoRsp";
    public const string L2U_EVENT_Couple_PlayerBlessForCoupleRsp = "L2U_Couple_PlayerBlessForCoupleRsp";
    public const string L2U_EVENT_Couple_PlayerBreakUpCouple = "L2U_Couple_PlayerBreakUpCouple";
    public const string L2U_EVENT_Couple_PlayerBreakingUpMarryNtf = "L2U_Couple_PlayerBreakingUpMarryNtf";
    public const string L2U_EVENT_Couple_PlayerChangeOath = "L2U_Couple_PlayerChangeOath";
    public const string L2U_EVENT_Couple_PlayerGetCoupleInfoRsp = "L2U_Couple_PlayerGetCoupleInfoRsp";
    public const string L2U_EVENT_Couple_PlayerSendCoupleMessageInfoRsp = "L2U_Couple_PlayerSendCoupleMessageInfoRsp";
    public const string L2U_EVENT_Friend_AddFriendNtf = "L2U_Friend_AddFriendNtf";
    public const string L2U_EVENT_OnGetMMPlayerInfo = "L2U_OnGetMMPlayerInfo";
    public const string L2U_EVENT_PlayerAttr_GetPlayerAttrRsp = "L2U_PlayerAttr_GetPlayerAttrRsp";
    public const string L2U_EVENT_PlayerAttr_PlayerAddPopularityForSomeoneRsp = "L2U_PlayerAttr_PlayerAddPopularityForSomeoneRsp";
    public const string L2U_EVENT_PlayerBuffNtf = "L2U_PlayerBuffNtf";
    public const string L2U_EVENT_Wish_PlayerGetWishItemRsp = "L2U_Wish_PlayerGetWishItemRsp";
    public const string L2U_EVENT_Wish_PlayerRemoveWishRsp = "L2U_Wish_PlayerRemoveWishRsp";
    public const string U2U_EVENT_GuideEnabled = "U2U_GuideEnabled";
    public const string U2U_EVENT_PersonalBoard_OpenClose = "U2U_PersonalBoard_OpenClose";
    public const string U2U_EVENT_Rank_ChangeModelViewState = "U2U_Rank_ChangeModelViewState";
    public const string U2U_EVENT_Role_ChangeFaceImage = "U2U_Role_ChangeFaceImage";
}
