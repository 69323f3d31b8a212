/*
 * One page of invitation results, holding the current and total page, the group type and a list of
 * players.
 */
using System.Collections.Generic;
using Protocols;

public struct InvitationNetModel
{
    public int CurrentPage;
    public int TotalPage;
    public EInvitationGroupType GroupType;
    public List<PlayerBaseInfo> PlayerInfoList;
}
