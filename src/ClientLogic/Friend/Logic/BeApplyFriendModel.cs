/*
 * Pairs an incoming friend application's player info with its call value for the tips box.
 */
using Protocols;

public class BeApplyFriendModel
{
    public FriendInfo FriendInfo;
    public int Call;
}
