/// <summary>
/// Guide quest ids with fixed values 143 through 151, one per member.
/// </summary>
public enum EGuideQuestId
{
    MatchTeach = 143,
    DanceLobby = 144,
    CreateWaitRoom = 145,
    SetWaitRoom = 146,
    SignIn = 147,
    SevenDayTarget = 148,
    ChangeCloth = 149,
    HornChat = 150,
    ShoppingMall = 151
}
