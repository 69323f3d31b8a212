using Protocols;

public class MomoFriendInfo
{
    public string momoId;
    public ESex sex;
    public string headUrl;
    public bool isAuthorized;
}
