/// <summary>
/// Lists every guide step in one flat enumeration, grouped by prefix into sequences such as Quest,
/// NoviceTeach, NTOsu, NTLyric, NTBeatup, SignIn, Mall and MatchTeach. Values are implicit, so None
/// is 0 and each member takes the next number. Inserting a member shifts every later value, which
/// matters wherever the numbers are stored or compared. Max closes the list and equals the count of
/// members before it. NoviceTeachAudition moves GuideData to NoviceTeach_ClickUp.
/// </summary>
public enum EGuideStep
{
    None,

    Quest_StepBegin,
    Quest_ClickTaskMenu,
    Quest_TaskTitle,
    Quest_TaskDesc,
    Quest_TaskClose,
    Quest_CompleteTaskMenu,
    Quest_CompleteTask,
    Quest_StepEnd,

    NoviceTeach_ClickLeft,
    NoviceTeach_ClickUp,
    NoviceTeach_ClickSpace,

    NTOsu_ClickOneClick,
    NTOsu_ClickMultiClickFirst,
    NTOsu_ClickMultiClickSecond,
    NTOsu_SlideOneSlide,
    NTOsu_PointerDownLongPress,

    NTLyric_OneClickFirst,
    NTLyric_OneClickSecond,
    NTLyric_MixClick,
    NTLyric_OnePressFirst,
    NTLyric_OnePressSecond,
    NTLyric_MixPress,

    NTBeatup_OneClickFirst,
    NTBeatup_OneClickSecond,
    NTBeatup_MixClickFirst,
    NTBeatup_MixClickSecond,
    NTBeatup_Press,

    DanceLobby_ClickLobby,

    CreateWaitRoom_ClickCreate,

    SetWaitRoom_ClickSelect,
    SetWaitRoom_SelectDesc,
    SetWaitRoom_ConfirmSelect,
    SetWaitRoom_ClickStart,

    SignIn_ClickSignInIcon,
    SignIn_ClickSignInBtn,
    SignIn_ShowMoodPanel,
    SignIn_ConfirmSignIn,
    SignIn_ConfirmBuff,
    SignIn_SignInClose,

    SevenDayTarget_ClickAC,
    SevenDayTarget_TitleDesc,
    SevenDayTarget_ClickRewardBtn,
    SevenDayTarget_ACClose,

    ChangeCloth_ClickBagMenu,
    ChangeCloth_SelectClothType,
    ChangeCloth_ClickItemElem,
    ChangeCloth_SaveCloth,

    HornChat_ClickMiniChat,
    HornChat_ClickCurChannelText,
    HornChat_ClickChannelBtn,
    HornChat_InputText,
    HornChat_ClickSendBtn,

    Mall_ClickMall,
    Mall_ShowMoney,
    Mall_ClickClothToggle,
    Mall_ClickHairToggle,
    Mall_ClickGoodItem,
    Mall_ClickBuyBtn,
    Mall_ClickShoppingCartBtn,
    ShoppingCart_ShowDuration,
    ShoppingCart_ShowVipDiscount,
    ShoppingCart_ClickPayBtn,

    MatchTeach_ClickSetIcon,
    MatchTeach_SelectTeachTab,
    MatchTeach_ClickTeachBtn,

    Max
}
