/*
 * Plain record for one Momo friend entry; FriendControl's Momo tab passes each one to
 * MomoFriendElem.RefreshUI.
 */
using Protocols;

public class MomoFriendInfo
{
    public string momoId;
    public string name;
    public ESex sex;
    public string headUrl;
    public bool isAuthorized;
    public float distance;
    public string distanceTimeString;
}
