/*
 * Handles clicks from the team choice panel. Each button index is turned into a team request for
 * the main player. Local checks run first, and a failed check shows a bubble tip without sending
 * anything. When every check passes, the panel closes, the request is sent, and the client waits
 * for the team operation response.
 */
using UnityEngine;

public class TeamBtnsView : MonoBehaviour
{
    /// <summary>
    /// idx 0 leaves the current team, 1 joins Team1, and 2 joins Team2.
    /// </summary>
    public void OnTeamBtnClick(int idx)
    {
        Protocols.TeamOperationReq teamReq = new Protocols.TeamOperationReq();
        teamReq.roleId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        switch (idx)
        {
            case 0:
                teamReq.opCode = Protocols.TeamOpCode.LeaveTeam;
                teamReq.teamId = Protocols.TeamId.None;
                // Leaving is refused when the player is in no team.
                if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) == Protocols.TeamId.None)
                {
                    CommonUI.Instance.BubbleTips.Push("You're not in a party", false);
                    return;
                }
                break;
            case 1:
                teamReq.opCode = Protocols.TeamOpCode.JoinTeam1;
                teamReq.teamId = Protocols.TeamId.Team1;
                // Only being in this same team is refused, so a Team2 member may ask to join
                // Team1.
                if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) == Protocols.TeamId.Team1)
                {
                    CommonUI.Instance.BubbleTips.Push("You're already in a party!", false);
                    return;
                }

                // Each team holds half of DancerMaxCount, so a maximum of 6 allows 3 per team. The
                // full check runs before the dancer check.
                if (WaitRoomLogic.waitRoomlogic.TeamDic[Protocols.TeamId.Team1].Count >= WaitRoomLogic.waitRoomlogic.DancerMaxCount / 2)
                {
                    CommonUI.Instance.BubbleTips.Push("The team is full", false);
                    return;
                }
                else if (!(WaitRoomLogic.waitRoomlogic.GetPlayerById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId).IsStatus(Protocols.EDanceScenePlayerStatus.Dancer)))
                {
                    CommonUI.Instance.BubbleTips.Push("Team selection is not available because you are not dancer", false);
                    return;
                }
                break;
            case 2:
                teamReq.opCode = Protocols.TeamOpCode.JoinTeam2;
				teamReq.teamId = Protocols.TeamId.Team2;
                if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) == Protocols.TeamId.Team2)
                {

                    CommonUI.Instance.BubbleTips.Push("You're already in a party!", false);
                    return;
                }

                if (WaitRoomLogic.waitRoomlogic.TeamDic[Protocols.TeamId.Team2].Count >= WaitRoomLogic.waitRoomlogic.DancerMaxCount / 2)
                {
                    CommonUI.Instance.BubbleTips.Push("The party is full", false);
                    return;
                }
                else if (!(WaitRoomLogic.waitRoomlogic.GetPlayerById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId).IsStatus(Protocols.EDanceScenePlayerStatus.Dancer)))
                {
                    CommonUI.Instance.BubbleTips.Push("Team selection is not available because you are not dancer", false);
                    return;
                }
                break;
        }

        // Reached only after every check for the chosen index has passed.
        gameObject.SetActive(false);
        ClientNet.SendMessage(teamReq);
        NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_DANCESCENE_TeamOperationRsp);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
