/*
 * Stages the wedding ceremony inside the church by placing each role on a fixed stand point and
 * loading that role's animation clips. PlayerEnterScene uses stand-point set 0. It trims surplus
 * guests, seats the groom, bride, groomsman and bridesmaid, and fills the remaining guests into
 * free slots. It then attaches the effect stand point to the bride's hand bone. OnPlayPose uses
 * stand-point set 1 with the same slot layout and plays one looping pose per player. Both methods
 * use slots 0 groom, 1 bride, 2 groomsman, 3 bridesmaid and 5 onward for extra guests.
 */
using UnityEngine;
using Protocols;
using System.Collections.Generic;

/// <summary>
/// 婚礼内场景
/// </summary>
public class WeddingInScene : MonoBehaviour
{
    /// <summary>
    /// 客人进入场景
    /// </summary>
    public void PlayerEnterScene()
    {
        // Nothing is staged without a current scene and its animation event dispatcher, because
        // SetAniEventTarget retargets through that dispatcher.
        if (MSceneBehaviour.Current != null && MSceneBehaviour.Current.AniEventDisPatcher != null)
        {
            bool bFindBirdesmaid = false;
            bool bFindGroomsman = false;
            Transform[] targetTransforms = MSceneBehaviour.Current.StandPlayerPosition[0].m_PlayerPosition;
            Transform guestTransform = null;
            if (targetTransforms.Length >= 9)
            {
                List<WeddingRoomPlayer> players = WeddingRoomLogic.Instance.GetPlayerListWithoutAudiance();
                // Removes players from the front until at most m_MaxGuestCount + 2 remain. A guest
                // with a GamePlayer has its animations and movement stripped and is destroyed,
                // unless it is the main player, which is moved to the end. A guest without a
                // GamePlayer is dropped. Non-guests are moved to the end, so they survive the
                // trim.
                while (players.Count > WeddingRoomLogic.Instance.m_MaxGuestCount + 2)
                {
                    WeddingRoomPlayer player0 = players[0];
                    players.Remove(player0);
                    if (player0.m_PlayerStatus == EWeddingScenePlayerStatus.Guest)
                    {
                        if (player0.m_GamePlayer != null)
                        {
                            player0.m_GamePlayer.RoleAni.RemoveAllAnimation();
                            player0.m_GamePlayer.RoleAni.RemoveMoveingScript();
                            if (!player0.m_IsMainPlayer)
                            {
                                GamePlayer.DestoryGamePlayer(player0.m_GamePlayer);
                            }
                            else
                            {
                                players.Add(player0);
                            }
                        }
                    }
                    else
                    {
                        players.Add(player0);
                    }
                    Debug.LogError("guest count is larger than WeddingRoomLogic.Instance.m_MaxGuestCount:" + WeddingRoomLogic.Instance.m_MaxGuestCount + 2);
                }
                // The first pass seats the main roles. Bridesmaid and groomsman also get the guest
                // clip set, and they mark their slot as taken so the guest pass skips it.
                for (int i = 0; i < players.Count; i++)
                {
                    WeddingRoomPlayer player = players[i];
                    GamePlayer gamePlayer = player.m_GamePlayer;
                    switch (player.m_PlayerStatus)
                    {
                        case EWeddingScenePlayerStatus.Bride:
                            guestTransform = targetTransforms[1];
                            SetAniEventTarget(guestTransform, gamePlayer);
                            gamePlayer.RoleAni.AddAniClip("w_bride_jinmen", "W_bride_jinmen");
                            gamePlayer.RoleAni.AddAniClip("w_bride_walk_loop", "W_bride_walk_loop");
                            gamePlayer.RoleAni.AddAniClip("w_bride_qianshou", "W_bride_qianshou");
                            gamePlayer.RoleAni.AddAniClip("w_bride_duishi", "W_bride_duishi");
                            gamePlayer.RoleAni.AddAniClip("w_bride_jiewen_loop", "W_bride_jiewen_loop");
                            gamePlayer.RoleAni.AddAniClip("w_bride_jiewenfenkai", "W_bride_jiewenfenkai");
                            gamePlayer.RoleAni.AddAniClip("w_bride_huishou", "W_bride_huishou");
                            break;
                        case EWeddingScenePlayerStatus.Bridesmaid:
                            guestTransform = targetTransforms[3];
                            SetAniEventTarget(guestTransform, gamePlayer);
                            AddGuestAni(gamePlayer);
                            bFindBirdesmaid = true;
                            break;
                        case EWeddingScenePlayerStatus.Groom:
                            guestTransform = targetTransforms[0];
                            SetAniEventTarget(guestTransform, gamePlayer);
                            gamePlayer.RoleAni.AddAniClip("w_groom_wait", "W_groom_wait");
                            gamePlayer.RoleAni.AddAniClip("w_groom_qianshou", "W_groom_qianshou");
                            gamePlayer.RoleAni.AddAniClip("w_groom_duishi", "W_groom_duishi");
                            gamePlayer.RoleAni.AddAniClip("w_groom_jiewen_loop", "W_groom_jiewen_loop");
                            gamePlayer.RoleAni.AddAniClip("w_groom_jiewenfenkai", "W_groom_jiewenfenkai");
                            gamePlayer.RoleAni.AddAniClip("w_groom_huishou", "W_groom_huishou");
                            break;
                        case EWeddingScenePlayerStatus.Groomsman:
                            guestTransform = targetTransforms[2];
                            SetAniEventTarget(guestTransform, gamePlayer);
                            AddGuestAni(gamePlayer);
                            bFindGroomsman = true;
                            break;
                    }
                }
                // Guests fill any empty bridesmaid slot (3) first, then any empty groomsman slot
                // (2). After that they take 5, 6 and so on, because the index is incremented
                // before use. Example: no bridesmaid, no groomsman and four guests gives slots 3,
                // 2, 5, 6.
                int laterStandIndex = 0;
                //添加客人动画
                for (int i = 0; i < players.Count; i++)
                {
                    WeddingRoomPlayer guest = players[i];
                    if (guest.m_PlayerStatus == EWeddingScenePlayerStatus.Guest)
                    {
                        GamePlayer guestPlayer = guest.m_GamePlayer;
                        if (!bFindBirdesmaid)
                        {
                            guestTransform = targetTransforms[3];
                            bFindBirdesmaid = true;
                        }
                        else if (!bFindGroomsman)
                        {
                            guestTransform = targetTransforms[2];
                            bFindGroomsman = true;
                        }
                        else
                        {
                            ++laterStandIndex;
                            guestTransform = targetTransforms[4 + laterStandIndex];
                        }
                        SetAniEventTarget(guestTransform, guestPlayer);
                        AddGuestAni(guestPlayer);
                    }
                }
                //第10个位置是绑定到新娘手上的特效
                Transform effectTransform = targetTransforms[9];
                string uiEffectBonePath = "Church_effect/playersPostion/W_bride_zoulu/W_bride/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 R Finger2/Bip01 R Finger21";
                // The effect stand point is reparented under the bride model's right finger bone,
                // so it follows her hand. If the path is not found, it stays where it was.
                GameObject boneObject = GameObject.Find(uiEffectBonePath);
                if (boneObject != null)
                {
                    effectTransform.SetParent(boneObject.transform);
                }
            }
        }
    }

    /// <summary>
    /// Registers the shared guest clips under fixed names. The idle clip differs by gender
    /// (w_wait02 for boys, w_wait01 otherwise) but is always stored as "stand".
    /// </summary>
    private void AddGuestAni(GamePlayer gamePlayer)
    {
        gamePlayer.RoleAni.AddAniClip(!gamePlayer.PlayerAttr.AttrData.IsBoy() ? "w_wait01" : "w_wait02", "stand");
        gamePlayer.RoleAni.AddAniClip("w_sahua", "sahua");
        gamePlayer.RoleAni.AddAniClip("w_lapao", "lapao");
        gamePlayer.RoleAni.AddAniClip("w_guzhang", "guzhang");
        gamePlayer.RoleAni.AddAniClip("w_huishou02", "huishou");
    }

    /// <summary>
    /// Binds a player to a stand point. The dispatcher's target for the stand point object is
    /// replaced by the player's body node, and the player is snapped onto the point. The body node
    /// is renamed to the stand point's name, and an AniEventReceiver is added so the body can
    /// receive animation events. Each call adds another receiver component.
    /// </summary>
    private void SetAniEventTarget(Transform playerTrans, GamePlayer gamePlayer)
    {
        AniEventDispatcher aniEventDispatcher = MSceneBehaviour.Current.AniEventDisPatcher;
        aniEventDispatcher.Instance.ReplaceTargetGameObject(playerTrans.gameObject, gamePlayer.RoleBody.BodyNode.gameObject);
        SetPlayerTransParent(gamePlayer.transform, playerTrans);
        gamePlayer.RoleBody.BodyNode.name = playerTrans.name;
        gamePlayer.RoleBody.BodyNode.gameObject.AddComponent<AniEventReceiver>();
    }

    /// <summary>
    /// 结婚仪式结束
    /// </summary>
    private void OnEndWedding()
    {
        Messenger.Broadcast("U2U_Wedding_ShowQuitBtn");
        UIManager.HideUI(EWndID.UI_FireWorks);
    }

    /// <summary>
    /// 玩家摆Pose
    /// </summary>
    private void OnPlayPose()
    {
        bool bFindBirdesmaid = false;
        bool bFindGroomsman = false;
        if (MSceneBehaviour.Current != null)
        {
            Transform[] targetTransforms = MSceneBehaviour.Current.StandPlayerPosition[1].m_PlayerPosition;
            Transform guestTransform = null;
            if (targetTransforms.Length >= 9)
            {
                // Seeding Random from WeddingRoomLogic makes the pose index and every later
                // GetRandPoseAniName pick a fixed sequence for a given seed, drawn in loop order.
                UnityEngine.Random.seed = WeddingRoomLogic.Instance.GetSeed();
                // Range(1, 4) yields 1, 2 or 3, giving clip names such as "w_bride_pose02"; bride
                // and groom share the same index.
                int poseIndex = UnityEngine.Random.Range(1, 4);
                for (int i = 0; i < WeddingRoomLogic.Instance.m_GuestList.Count; ++i)
                {
                    WeddingRoomPlayer player = WeddingRoomLogic.Instance.m_GuestList[i];
                    GamePlayer gamePlayer = player.m_GamePlayer;
                    gamePlayer.RoleAni.RemoveAllAnimation();
                    switch (player.m_PlayerStatus)
                    {
                        case EWeddingScenePlayerStatus.Bride:
                            guestTransform = targetTransforms[1];
                            SetPlayerTransParent(gamePlayer.transform, guestTransform);
                            AddAniAndPlay(gamePlayer, "w_bride_pose0" + poseIndex.ToString(), "w_bride_pose");
                            break;
                        case EWeddingScenePlayerStatus.Bridesmaid:
                            guestTransform = targetTransforms[3];
                            SetPlayerTransParent(gamePlayer.transform, guestTransform);
                            AddAniAndPlay(gamePlayer, GetRandPoseAniName(gamePlayer.PlayerAttr.AttrData.IsBoy()), "w_pose");
                            bFindBirdesmaid = true;
                            break;
                        case EWeddingScenePlayerStatus.Groom:
                            guestTransform = targetTransforms[0];
                            SetPlayerTransParent(gamePlayer.transform, guestTransform);
                            AddAniAndPlay(gamePlayer, "w_groom_pose0" + poseIndex.ToString(), "w_groom_pose");
                            break;
                        case EWeddingScenePlayerStatus.Groomsman:
                            guestTransform = targetTransforms[2];
                            SetPlayerTransParent(gamePlayer.transform, guestTransform);
                            AddAniAndPlay(gamePlayer, GetRandPoseAniName(gamePlayer.PlayerAttr.AttrData.IsBoy()), "w_pose");
                            bFindGroomsman = true;
                            break;
                    }
                }
                int laterStandIndex = 0;
                // Uses the same guest slot-filling order as PlayerEnterScene, but with stand-point
                // set 1 and a random looping pose instead of the guest clip set.
                for (int k = 0; k < WeddingRoomLogic.Instance.m_GuestList.Count; ++k)
                {
                    WeddingRoomPlayer guest = WeddingRoomLogic.Instance.m_GuestList[k];
                    if (guest.m_PlayerStatus == EWeddingScenePlayerStatus.Guest)
                    {
                        GamePlayer guestPlayer = guest.m_GamePlayer;
                        guestPlayer.RoleAni.RemoveAllAnimation();
                        if (!bFindBirdesmaid)
                        {
                            guestTransform = targetTransforms[3];
                            bFindBirdesmaid = true;
                        }
                        else if (!bFindGroomsman)
                        {
                            guestTransform = targetTransforms[2];
                            bFindGroomsman = true;
                        }
                        else
                        {
                            ++laterStandIndex;
                            guestTransform = targetTransforms[4 + laterStandIndex];
                        }
                        SetPlayerTransParent(guestPlayer.transform, guestTransform);
                        AddAniAndPlay(guestPlayer, GetRandPoseAniName(guestPlayer.PlayerAttr.AttrData.IsBoy()), "w_pose");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reparents and zeroes the local transform so the player sits exactly on the stand point at
    /// unit scale.
    /// </summary>
    private void SetPlayerTransParent(Transform gamePlayer, Transform parentTrans)
    {
        gamePlayer.SetParent(parentTrans);
        gamePlayer.localRotation = Quaternion.identity;
        gamePlayer.localPosition = Vector3.zero;
        gamePlayer.localScale = Vector3.one;
    }

    /// <summary>
    /// The clip is registered under newName, set to loop and played. Reusing a newName such as
    /// "w_pose" for each pose means the played state is always looked up by that fixed name.
    /// </summary>
    private void AddAniAndPlay(GamePlayer gamePlayer, string aniName, string newName)
    {
        Animation playerAni = gamePlayer.RoleAni.OwnerAni;
        gamePlayer.RoleAni.AddAniClip(aniName, newName);
        playerAni[newName].wrapMode = WrapMode.Loop;
        playerAni.Play(newName);
    }

    /// <summary>
    /// Boys pick from eight names (four boy and four girl poses), while everyone else picks from
    /// the four girl poses. The upper bound of the integer Range is exclusive, so each list entry
    /// can be chosen.
    /// </summary>
    private string GetRandPoseAniName(bool isMan)
    {
        string strPoseAni = string.Empty;
        List<string> poseAniList = new List<string>();
        if (isMan)
        {
            poseAniList.Add("w_boy_pose01");
            poseAniList.Add("w_boy_pose02");
            poseAniList.Add("w_boy_pose03");
            poseAniList.Add("w_boy_pose04");
        }
        poseAniList.Add("w_girl_pose01");
        poseAniList.Add("w_girl_pose02");
        poseAniList.Add("w_girl_pose03");
        poseAniList.Add("w_girl_pose04");
        strPoseAni = poseAniList[UnityEngine.Random.Range(0, poseAniList.Count)];
        return strPoseAni;
    }
}
