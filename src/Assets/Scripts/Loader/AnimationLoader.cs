/*
 * Resolves animation names to .ani bundle paths, preferring the app directory and falling back to
 * the backup directory, and shares one loader per resolved path through a static cache.
 * Screen-specific coroutines call LoadAnimation for a fixed set of names, keep the loaders in
 * static lists, and yield each frame until every non-null loader reports AssetReady. A matching
 * Release method then calls ReleaseAnimation once per list entry and clears the list. The GetName
 * helpers map a gender flag to the clip names these lists and callers use.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AnimationLoader : AssetLoader
{
    /// <summary>
    /// Stored as passed, before lowercasing; cache lookups use the resolved path instead.
    /// </summary>
    readonly string m_strAnimationName = string.Empty;
    private AnimationLoader(string strAnimationName, string strAnimationPath)
        : base(strAnimationPath)
    {
        m_strAnimationName = strAnimationName;
    }

    #region 静态内容
    /// <summary>
    /// 所有的Animation对象（逻辑关联的序列化资源信息）
    /// </summary>
    static Dictionary<string, AnimationLoader> s_AllAnimation = new Dictionary<string, AnimationLoader>();

    /// <summary>
    /// 动画列表
    /// </summary>
    static List<AnimationLoader> s_MoveAnimationList = new List<AnimationLoader>();

    /// <summary>
    /// 婚礼选人界面的动画
    /// </summary>
    static List<AnimationLoader> s_WeddingOutAniList = new List<AnimationLoader>();

    /// <summary>
    /// 婚礼动画
    /// </summary>
    static List<AnimationLoader> s_WeddingInAniList = new List<AnimationLoader>();

    /// <summary>
    /// 等待室动画
    /// </summary>
    static List<AnimationLoader> s_WaitRoomAniList = new List<AnimationLoader>();

    /// <summary>
    /// 个人看板动画
    /// </summary>
    static List<AnimationLoader> s_PersonalBoardAniList = new List<AnimationLoader>();

    /// <summary>
    /// 个人站立动作
    /// </summary>
    static List<AnimationLoader> s_PersonlAllStandAniList = new List<AnimationLoader>();

    /// <summary>
    /// 新手教学动画
    /// </summary>
    static List<AnimationLoader> s_NoviceTeachAniList = new List<AnimationLoader>();

    /// <summary>
    /// Momo商城动画列表
    /// </summary>
    static List<AnimationLoader> s_MoMoMallAnilist = new List<AnimationLoader>();


    /// <summary>
    /// 载入动画对象
    /// </summary>
    public static AnimationLoader LoadAnimation(string strAnimationName)
    {
        AnimationLoader loader = null;
        // Names are lowercased, so "T_Stand01_boy" resolves to AppDir + s_AniMidDir +
        // "/t_stand01_boy.ani" and shares a loader with any other casing of the same name.
        string str = GlobalDefine.AppDir + GlobalDefine.s_AniMidDir + "/" + strAnimationName.ToLower() + ".ani";

        // If the app-directory file is missing, the backup-directory path is used without checking
        // that it exists, and that path becomes the cache key.
        if (!File.Exists(str))
        {
            str = GlobalDefine.BakDir + GlobalDefine.s_AniMidDir + "/" + strAnimationName.ToLower() + ".ani";
        }

        // Two calls for the same name return the same loader object, with AssetInUse run on every
        // call after the first.
        if (s_AllAnimation.ContainsKey(str))
        {
            loader = s_AllAnimation[str];
            loader.AssetInUse();
        }
        else
        {
            loader = new AnimationLoader(strAnimationName, str);
            s_AllAnimation.Add(str, loader);
        }
        return loader;
    }
    #endregion

    #region AssetLoader
    /// <summary>
    /// 释放动画对象
    /// </summary>
    public void ReleaseAnimation()
    {
        AssetNoUse();
    }

    /// <summary>
    /// 获取动画对象
    /// </summary>
    public AnimationClip GetAnimation()
    {
        // Returns null until m_AssetBundle is set. The explicit cast throws InvalidCastException
        // if the bundle's main asset is not an AnimationClip.
        if (m_AssetBundle != null)
        {
            return (AnimationClip)m_AssetBundle.mainAsset;
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Removes the entry under m_strAssetPath; this must equal the resolved path LoadAnimation used
    /// as the key.
    /// </summary>
    protected override void OnLoaderUseless()
    {
        s_AllAnimation.Remove(m_strAssetPath);
    }

    /// <summary>
    /// Rebuilds the path exactly as LoadAnimation does so the lookup key matches, but it never
    /// starts a load. Returns null when the name was never loaded, logging the path, or when its
    /// bundle is not set yet.
    /// </summary>
    public static AnimationClip GetAnimation(string aniName)
    {
        string str = GlobalDefine.AppDir + GlobalDefine.s_AniMidDir + "/" + aniName.ToLower() + ".ani";

        if (!File.Exists(str))
        {
            str = GlobalDefine.BakDir + GlobalDefine.s_AniMidDir + "/" + aniName.ToLower() + ".ani";
        }

        if (s_AllAnimation.ContainsKey(str))
        {
            if (s_AllAnimation[str].m_AssetBundle != null)
            {
                return s_AllAnimation[str].GetAnimation();
            }
        }
        else
        {
            Debug.LogError(str);
        }

        return null;
    }

    /// <summary>
    /// Requests the stand and stand-action clips for both genders and finishes once they are ready.
    /// The loaders are held only in this local list, and nothing here calls ReleaseAnimation on
    /// them.
    /// </summary>
    public static IEnumerator LoadStandAni()
    {
        List<AnimationLoader> loaderList = new List<AnimationLoader>();
        loaderList.Add(LoadAnimation(GetStandAni(true)));
        loaderList.Add(LoadAnimation(GetStandAni(false)));
        loaderList.Add(LoadAnimation(GetStandActionAni(true)));
        loaderList.Add(LoadAnimation(GetStandActionAni(false)));

        bool bEnd = false;
        while (!bEnd)
        {
            // Yields before the first check, so the coroutine takes at least one frame even when
            // every clip is already cached and ready.
            yield return null;
            // bEnd ends true only if the scan reaches the last entry without meeting a non-ready
            // loader, and null entries count as ready. For [ready, not ready], the break leaves
            // bEnd false and the loop waits another frame.
            foreach (AnimationLoader aniLoader in loaderList)
            {
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    /// <summary>
    /// Same frame-by-frame wait as LoadStandAni, here for the two idle-pose clips, again held in a
    /// local list.
    /// </summary>
    public static IEnumerator LoadIdlePoseAni()
    {
        List<AnimationLoader> loaderList = new List<AnimationLoader>();
        loaderList.Add(LoadAnimation(GetIdlePoseAni(true)));
        loaderList.Add(LoadAnimation(GetIdlePoseAni(false)));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            foreach (AnimationLoader aniLoader in loaderList)
            {
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    /// <summary>
    /// Appends without clearing, so calling it twice leaves four entries that point at the same two
    /// loaders. ReleasePlayerMoveAni then calls ReleaseAnimation four times, once per LoadAnimation
    /// call.
    /// </summary>
    public static IEnumerator LoadPlayerMoveAni()
    {
        s_MoveAnimationList.Add(LoadAnimation(GetWalkAni(true)));
        s_MoveAnimationList.Add(LoadAnimation(GetWalkAni(false)));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_MoveAnimationList.Count; i++)
            {
                AnimationLoader aniLoader = s_MoveAnimationList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    /// <summary>
    /// Releases once per entry, including repeated loaders, then clears the list, so a second call
    /// does nothing.
    /// </summary>
    public static void ReleasePlayerMoveAni()
    {
        for (int i = 0; i < s_MoveAnimationList.Count; i++)
        {
            if (s_MoveAnimationList[i] != null)
            {
                s_MoveAnimationList[i].ReleaseAnimation();
            }
        }
        s_MoveAnimationList.Clear();
    }

    /// <summary>
    /// These four literals are the same strings GetCoupeQiuHun and GetCoupeQiuHunWait return for
    /// both genders; they are written out here rather than built from those helpers.
    /// </summary>
    public static IEnumerator LoadWeddingOutAni()
    {
        s_WeddingOutAniList.Add(LoadAnimation("a_bride_qiuhun"));
        s_WeddingOutAniList.Add(LoadAnimation("a_bride_qiuhunwait"));
        s_WeddingOutAniList.Add(LoadAnimation("a_groom_qiuhun"));
        s_WeddingOutAniList.Add(LoadAnimation("a_groom_qiuhunwait"));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_WeddingOutAniList.Count; i++)
            {
                AnimationLoader aniLoader = s_WeddingOutAniList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    public static void ReleaseWeddingOutAni()
    {
        for (int i = 0; i < s_WeddingOutAniList.Count; i++)
        {
            if (s_WeddingOutAniList[i] != null)
            {
                s_WeddingOutAniList[i].ReleaseAnimation();
            }
        }
        s_WeddingOutAniList.Clear();
    }


    /// <summary>
    /// Loads 34 wedding clips for both roles into one list. The coroutine ends only after all of
    /// them are ready, so one slow file delays the whole set.
    /// </summary>
    public static IEnumerator LoadWeddingInAni()
    {
        s_WeddingInAniList.Add(LoadAnimation("w_groom_jiewen_loop"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_jiewenfenkai"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_qianshou"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_wait"));
        s_WeddingInAniList.Add(LoadAnimation("w_guzhang"));
        s_WeddingInAniList.Add(LoadAnimation("w_huishou02"));
        s_WeddingInAniList.Add(LoadAnimation("w_lapao"));
        s_WeddingInAniList.Add(LoadAnimation("w_sahua"));
        s_WeddingInAniList.Add(LoadAnimation("w_wait01"));
        s_WeddingInAniList.Add(LoadAnimation("w_wait02"));

        s_WeddingInAniList.Add(LoadAnimation("w_bride_duishi"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_huishou"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_jiewen_loop"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_jiewenfenkai"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_jinmen"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_qianshou"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_walk_loop"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_duishi"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_huishou"));
        //痞子拍拍和入场pose动画
        s_WeddingInAniList.Add(LoadAnimation("w_boy_pose01"));
        s_WeddingInAniList.Add(LoadAnimation("w_boy_pose02"));
        s_WeddingInAniList.Add(LoadAnimation("w_boy_pose03"));
        s_WeddingInAniList.Add(LoadAnimation("w_boy_pose04"));
        s_WeddingInAniList.Add(LoadAnimation("w_girl_pose01"));
        s_WeddingInAniList.Add(LoadAnimation("w_girl_pose02"));
        s_WeddingInAniList.Add(LoadAnimation("w_girl_pose03"));
        s_WeddingInAniList.Add(LoadAnimation("w_girl_pose04"));

        //婚礼pose动作
        s_WeddingInAniList.Add(LoadAnimation("w_bride_pose01"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_pose02"));
        s_WeddingInAniList.Add(LoadAnimation("w_bride_pose03"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_pose01"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_pose02"));
        s_WeddingInAniList.Add(LoadAnimation("w_groom_pose03"));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            // The enumerator is recreated each frame, so changes to the list between frames are
            // fine. A change to the list during one scan would make foreach throw
            // InvalidOperationException.
            foreach (AnimationLoader aniLoader in s_WeddingInAniList)
            {
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    /// <summary>
    /// Releases exactly one use per entry LoadWeddingInAni added. Clearing the list afterwards
    /// means a later LoadWeddingInAni starts from an empty list.
    /// </summary>
    public static void ReleaseWeddingInAni()
    {
        for (int i = 0; i < s_WeddingInAniList.Count; i++)
        {
            if (s_WeddingInAniList[i] != null)
            {
                s_WeddingInAniList[i].ReleaseAnimation();
            }
        }
        s_WeddingInAniList.Clear();
    }

    /// <summary>
    /// 载入等待室动画
    /// </summary>
    public static IEnumerator LoadWaitRoomAni()
    {
        // Adds the sit-down, sit-wait and stand-up clips, girl (false) before boy (true) in each
        // pair. Entries are appended without clearing, as in the movement list.
        s_WaitRoomAniList.Add(LoadAnimation(GetSitDownAni(false)));
        s_WaitRoomAniList.Add(LoadAnimation(GetSitDownAni(true)));
        s_WaitRoomAniList.Add(LoadAnimation(GetSitWaitAni(false)));
        s_WaitRoomAniList.Add(LoadAnimation(GetSitWaitAni(true)));
        s_WaitRoomAniList.Add(LoadAnimation(GetStandUpAni(false)));
        s_WaitRoomAniList.Add(LoadAnimation(GetStandUpAni(true)));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_WaitRoomAniList.Count; i++)
            {
                AnimationLoader aniLoader = s_WaitRoomAniList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    public static void ReleaseWaitRoomAni()
    {
        for (int i = 0; i < s_WaitRoomAniList.Count; i++)
        {
            if (s_WaitRoomAniList[i] != null)
            {
                s_WaitRoomAniList[i].ReleaseAnimation();
            }
        }
        s_WaitRoomAniList.Clear();
    }

    /// <summary>
    /// 载入个人站立动作动画
    /// </summary>
    public static IEnumerator LoadPersonlAllStandAni()
    {
        // Clears first, so the list holds only this call's two loaders, and
        // ReleasePersonlAllStandAni releases only those.
        s_PersonlAllStandAniList.Clear();

        // LoadStandAni and LoadMoMoMallAni request the same two clips, so all three share the
        // cached loaders.
        s_PersonlAllStandAniList.Add(LoadAnimation(GetStandActionAni(false)));
        s_PersonlAllStandAniList.Add(LoadAnimation(GetStandActionAni(true)));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_PersonlAllStandAniList.Count; i++)
            {
                AnimationLoader aniLoader = s_PersonlAllStandAniList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }

                bEnd = true;
            }

        }
    }

    public static void ReleasePersonlAllStandAni()
    {
        for (int i = 0; i < s_PersonlAllStandAniList.Count; i++)
        {
            if (s_PersonlAllStandAniList[i] != null)
            {
                s_PersonlAllStandAniList[i].ReleaseAnimation();
            }
        }

        s_PersonlAllStandAniList.Clear();

    }

    /// <summary>
    /// 载入个人看板动画
    /// </summary>
    public static IEnumerator LoadPersonalBoardAni()
    {
        // The eight names equal the outputs of GetInStand1Ani, GetInStand2Ani, GetStand1Anim and
        // GetStand2Ani for both genders. They are lowercased on load, so the upper-case spelling
        // creates no separate cache entries.
        s_PersonalBoardAniList.Clear();

        s_PersonalBoardAniList.Add(LoadAnimation("C_INSTAND01_BOY"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_INSTAND01_GIRL"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_INSTAND02_BOY"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_INSTAND02_GIRL"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_STAND01_BOY"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_STAND01_GIRL"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_STAND02_BOY"));
        s_PersonalBoardAniList.Add(LoadAnimation("C_STAND02_GIRL"));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_PersonalBoardAniList.Count; i++)
            {
                AnimationLoader aniLoader = s_PersonalBoardAniList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    public static void ReleasePersonalBoardAni()
    {
        for (int i = 0; i < s_PersonalBoardAniList.Count; i++)
        {
            if (s_PersonalBoardAniList[i] != null)
            {
                s_PersonalBoardAniList[i].ReleaseAnimation();
            }
        }
        s_PersonalBoardAniList.Clear();
    }


    /// <summary>
    /// isMan picks only the two round-win clips. The three guide clips take no flag, so the list
    /// always holds five loaders.
    /// </summary>
    public static IEnumerator LoadNoviceTeachAni(bool isMan)
    {
        s_NoviceTeachAniList.Clear();

        s_NoviceTeachAniList.Add(LoadAnimation(GetDanceWinAni_Round1(isMan)));
        s_NoviceTeachAniList.Add(LoadAnimation(GetDanceWinAni_Round2(isMan)));
        s_NoviceTeachAniList.Add(LoadAnimation(GetGuideGoodAni()));
        s_NoviceTeachAniList.Add(LoadAnimation(GetGuideSocialAni()));
        s_NoviceTeachAniList.Add(LoadAnimation(GetGuideWaitAni()));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_NoviceTeachAniList.Count; i++)
            {
                AnimationLoader aniLoader = s_NoviceTeachAniList[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    /// <summary>
    /// Ten entries: the four try-on stands and the stand-action clip, each for both genders in
    /// boy-then-girl order.
    /// </summary>
    public static IEnumerator LoadMoMoMallAni()
    {
        s_MoMoMallAnilist.Clear();

        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation1(true)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation1(false)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation2(true)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation2(false)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation3(true)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation3(false)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation4(true)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetTryOnAnimation4(false)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetStandActionAni(true)));
        s_MoMoMallAnilist.Add(LoadAnimation(GetStandActionAni(false)));

        bool bEnd = false;
        while (!bEnd)
        {
            yield return null;
            for (int i = 0; i < s_MoMoMallAnilist.Count; i++)
            {
                AnimationLoader aniLoader = s_MoMoMallAnilist[i];
                if (aniLoader != null && !aniLoader.AssetReady)
                {
                    bEnd = false;
                    break;
                }
                bEnd = true;
            }
        }
    }

    public static void ReleaseMoMoMallAni()
    {
        for (int i = 0; i < s_MoMoMallAnilist.Count; i++)
        {
            if (s_MoMoMallAnilist[i] != null)
            {
                s_MoMoMallAnilist[i].ReleaseAnimation();
            }
        }
        s_MoMoMallAnilist.Clear();
    }

    /// <summary>
    /// Counterpart of LoadNoviceTeachAni. That coroutine clears its list first, so only the latest
    /// five loaders are released here.
    /// </summary>
    public static void ReleaseNoviceTeachAni()
    {
        for (int i = 0; i < s_NoviceTeachAniList.Count; i++)
        {
            if (s_NoviceTeachAniList[i] != null)
            {
                s_NoviceTeachAniList[i].ReleaseAnimation();
            }
        }
        s_NoviceTeachAniList.Clear();
    }

    #region GetName

    /// <summary>
    /// Each helper returns the boy name when isMan is true and the girl name otherwise. The strings
    /// go to LoadAnimation or GetAnimation, which lowercase them.
    /// </summary>
    public static string GetWalkAni(bool isMan)
    {
        return isMan ? "t_walk_boy" : "t_walk_girl";
    }

    public static string GetStandAni(bool isMan)
    {
        return isMan ? "t_waitstand_boy" : "t_waitstand_girl";
    }

    public static string GetStandActionAni(bool isMan)
    {
        return isMan ? "t_spwait01_boy" : "t_spwait01_girl";
    }

    public static string GetSitDownAni(bool isMan)
    {
        return isMan ? "t_sitdown_boy" : "t_sitdown_girl";
    }

    public static string GetSitWaitAni(bool isMan)
    {
        return isMan ? "t_sitwait_boy" : "t_sitwait_girl";
    }

    public static string GetStandUpAni(bool isMan)
    {
        return isMan ? "t_standup_boy" : "t_standup_girl";
    }

    public static string GetInStand1Ani(bool isMan)
    {
        return isMan ? "C_INSTAND01_BOY" : "C_INSTAND01_GIRL";
    }

    public static string GetDanceStandAni(bool isMan)
    {
        // Both branches give the same name, so the flag does not change the result.
        return isMan ? "r000005" : "r000005";
    }

    public static string GetInStand2Ani(bool isMan)
    {
        return isMan ? "C_INSTAND02_BOY" : "C_INSTAND02_GIRL";
    }

    public static string GetStand1Anim(bool isMan)
    {
        return isMan ? "C_STAND01_BOY" : "C_STAND01_GIRL";
    }

    public static string GetStand2Ani(bool isMan)
    {
        return isMan ? "C_STAND02_BOY" : "C_STAND02_GIRL";
    }

    public static string GetTryOnAnimation1(bool isMan)
    {
        return isMan ? "T_Stand01_boy" : "T_Stand01_girl";
    }

    public static string GetTryOnAnimation2(bool isMan)
    {
        return isMan ? "T_Stand02_boy" : "T_Stand02_girl";
    }

    public static string GetTryOnAnimation3(bool isMan)
    {
        return isMan ? "T_Stand03_boy" : "T_Stand03_girl";
    }

    public static string GetTryOnAnimation4(bool isMan)
    {
        return isMan ? "T_Stand04_boy" : "T_Stand04_girl";
    }

    public static string GetIdlePoseAni(bool isMan)
    {
        return isMan ? "c_idlepose_boy" : "c_idlepose_girl";
    }

    /// <summary>
    /// The boy side maps to the groom clip and the girl side to the bride clip; LoadWeddingOutAni
    /// loads these same names.
    /// </summary>
    public static string GetCoupeQiuHun(bool isMan)
    {
        return isMan ? "a_groom_qiuhun" : "a_bride_qiuhun";
    }

    public static string GetCoupeQiuHunWait(bool isMan)
    {
        return isMan ? "a_groom_qiuhunwait" : "a_bride_qiuhunwait";
    }

    public static string GetDanceMissAni(bool isMan)
    {
        return isMan ? "t_miss_boy" : "t_miss_girl";
    }

    public static string GetDanceWinAni_Round1(bool isMan)
    {
        return isMan ? "t_start01_boy" : "t_start01_girl";
    }

    public static string GetDanceWinAni_Round2(bool isMan)
    {
        return isMan ? "t_start02_boy" : "t_start02_girl";
    }

    /// <summary>
    /// The guide names take no flag, and LoadNoviceTeachAni requests all three.
    /// </summary>
    public static string GetGuideWaitAni()
    {
        return "t_wait_guide";
    }

    public static string GetGuideGoodAni()
    {
        return "t_good_guide";
    }

    public static string GetGuideSocialAni()
    {
        return "t_social01_guide";
    }

    public static string GetWinAni(bool isMan)
    {
        return isMan ? "t_win_boy" : "t_win_girl";
    }

    public static string GetWin2Ani(bool isMan)
    {
        return isMan ? "t_win02_boy" : "t_win02_girl";
    }

    public static string GetLoserAni(bool isMan)
    {
        return isMan ? "t_loser_boy" : "t_loser_girl";
    }

    public static string GetLoser2Ani(bool isMan)
    {
        return isMan ? "t_loser02_boy" : "t_loser02_girl";
    }

    #endregion
}
