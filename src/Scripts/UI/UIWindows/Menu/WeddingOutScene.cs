/*
 * Drives the outdoor wedding scene using stand-point set 0. PlayerEnter places an arriving player
 * and enables free walking. StartQiuhun switches to the proposal cutscene: it hides the scene UI,
 * enables the scene effect and removes the spring camera controller. It then stops everyone's
 * movement and puts the groom and bride on slot 0 playing the proposal, with all other guests on
 * slot 2. Finally it moves the scene camera to slot 4.
 */
using UnityEngine;

/// <summary>
/// 婚礼场景
/// </summary>
public class WeddingOutScene : MonoBehaviour
{
    /// <summary>
    /// 玩家进入
    /// </summary>
    public void PlayerEnter(WeddingRoomPlayer player, bool isNewPlayerEnter)
    {
        Transform[] playerTransforms = MSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition;
        if(playerTransforms.Length >= 4)
        {
            // New arrivals and the main role start at slot 3; other existing players are restored
            // to their stored position and y-axis orientation.
            if (isNewPlayerEnter || player.m_GamePlayer.IsMainRole)
            {
                Transform initTrans = playerTransforms[3];
                player.m_GamePlayer.transform.position = initTrans.position;
                player.m_GamePlayer.transform.rotation = initTrans.rotation;
            }
            else
            {

                player.m_GamePlayer.transform.position = new Vector3(player.fPosX, player.fPosY, player.fPosZ);
                player.m_GamePlayer.transform.rotation = Quaternion.Euler(new Vector3(0, player.fOrient, 0));
            }
            if (player.m_GamePlayer.RoleAni != null)
            {
                //玩家走动
                player.m_GamePlayer.RoleAni.AddMovingScript();
                player.m_GamePlayer.RoleAni.AddMoveAni();
            }
            else
            {
                Debug.LogError("NewPlayerEnter  the player's roleAni is not exist");
            }
        }
    }

    /// <summary>
    /// 开始求婚
    /// </summary>
    public void StartQiuhun()
    {
        EventManager.BroadcastU2UEvent("U2U_Scene_HideUIShowSceneUI", MessengerMode.DONT_REQUIRE_LISTENER);
        EventManager.BroadcastU2UEvent("U2U_WeddingScene_HideSceneUI", MessengerMode.DONT_REQUIRE_LISTENER);
        CommonUI.Instance.AnnounceTips.ChangeRenderModeToOverlay();
        Transform[] targetTransforms = MSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition;
        MSceneBehaviour.Current.Effect.SetActive(true);
        // The spring camera controller is destroyed so it cannot override the fixed cutscene
        // camera placed below.
        if (MSceneBehaviour.Current.SpringCameraControl != null)
        {
            GameObject.Destroy(MSceneBehaviour.Current.SpringCameraControl);
        }
        if (targetTransforms.Length >= 4)
        {
            for (int i = 0; i < WeddingRoomLogic.Instance.m_GuestList.Count; i++)
            {
                WeddingRoomPlayer player = WeddingRoomLogic.Instance.m_GuestList[i];
                if (player != null && player.m_GamePlayer != null)
                {
                    player.m_GamePlayer.RoleAni.RemoveMoveingScript();
                    player.m_GamePlayer.RoleAni.RemoveAllAnimation();
                    // Groom and bride are matched by role id and both placed at slot 0; everyone
                    // else is placed together at slot 2.
                    if (player.m_RoleId == WeddingRoomLogic.Instance.m_GroomId || player.m_RoleId == WeddingRoomLogic.Instance.m_BrideId)
                    {
                        player.m_GamePlayer.RoleAni.AddWeddingOutCoupleAni();
                        player.m_GamePlayer.RoleAni.PlayQiuHun();
                        player.m_GamePlayer.transform.position = targetTransforms[0].position;
                        player.m_GamePlayer.transform.rotation = targetTransforms[0].rotation;
                    }
                    else
                    {
                        player.m_GamePlayer.transform.position = targetTransforms[2].position;
                        player.m_GamePlayer.transform.rotation = targetTransforms[2].rotation;
                    }
                }
            }
            Camera sceneCam = MSceneBehaviour.Current.CurSceneCamera;
            if (sceneCam != null)
            {
                sceneCam.transform.position = targetTransforms[4].position;
                sceneCam.transform.rotation = targetTransforms[4].rotation;
                // Clears bit 14 from the culling mask, so objects on layer 14 are no longer
                // rendered by this camera.
                sceneCam.cullingMask &= ~(1 << 14);
            }
            else
            {
                Debug.LogError("sceneCam is not exist");
            }
        }
    }
}
