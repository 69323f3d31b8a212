/*
 * Updates the waiting-room stage when the position-status event fires, listening only while this
 * object is enabled. For every position reported by WaitRoomLogic, it shows either the open or the
 * closed marker. It also shows a team-coloured particle when a dancer stands there and belongs to
 * a team.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

/// <summary>
/// 等待房间场景
/// </summary>
public class WaitRoomScene : MonoBehaviour
{
	[SerializeField]
	private GameObject[]m_OpenHoleList;
	[SerializeField]
	private GameObject[]m_CloseHoleList;

    [SerializeField]
    private TeamParticle[] m_TeamParticles;//播放粒子区分阵营

	/// <summary>
	/// 刷新位置状态显示
	/// </summary>
	public void RefreshHoleStatus()
	{
		// Each dictionary key is used directly as an index into all three serialized arrays, so
		// the arrays must cover every position key.
		Dictionary<int , EPositionState> datas = WaitRoomLogic.waitRoomlogic.GetPositionData();
		foreach(KeyValuePair<int , EPositionState>kv in datas) 
		{
            if (kv.Value != EPositionState.Closed)
            {
				m_OpenHoleList[kv.Key].gameObject.SetActive(true);
				m_CloseHoleList[kv.Key].gameObject.SetActive(false);
            }
			else
			{
				m_OpenHoleList[kv.Key].gameObject.SetActive(false);
				m_CloseHoleList[kv.Key].gameObject.SetActive(true);
			}

            //取得某个位置角色的阵营状态，然后设置该位置上播放的粒子为对应阵营颜色
            WaitRoomPlayerInfo player = WaitRoomLogic.waitRoomlogic.GetPlayerByPosition(EDanceScenePlayerStatus.Dancer, kv.Key);
			if( player!=null)
            {
				TeamId tid = WaitRoomLogic.waitRoomlogic.GetTeamIdById(player.PlayerInfo.playerId);
				// The particle stays visible only for Team1 or Team2; a TeamId.None dancer hides
				// it, and the colour is left unchanged.
				m_TeamParticles[kv.Key].gameObject.SetActive(tid!=TeamId.None);
				if (tid == TeamId.Team1)
				{
					m_TeamParticles[kv.Key].SetStartColor(new Color32(68, 169, 255,255));
				}
				else if (tid == TeamId.Team2)
				{
					m_TeamParticles[kv.Key].SetStartColor(new Color32(241, 107, 255,255));
				}
				
			}
            else
            {
				m_TeamParticles[kv.Key].gameObject.SetActive(false);
			}

		}
	}

	private void OnEnable()
	{
		EventManager.AddL2UEventListener("L2U_WaitingRoom_RefreshDancePositionStatus", RefreshHoleStatus);
	}

	private void OnDisable()
	{
		EventManager.RemoveL2UEventListener("L2U_WaitingRoom_RefreshDancePositionStatus", RefreshHoleStatus);
	}
}
