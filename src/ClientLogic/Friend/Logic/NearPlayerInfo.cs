/*
 * Plain record pairing a user id and a distance with a NearbyRoleInfo payload.
 */
using Protocols;

public class NearPlayerInfo
{
    public string UserID;
    public float Distance;
    public NearbyRoleInfo userInfo;
}
