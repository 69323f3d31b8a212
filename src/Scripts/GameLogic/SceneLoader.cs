/*
 * Coroutines that load Unity scenes: the shared UI asset bundle, additive loads of the main scene
 * and of UI scenes named after EWndID values, and stage scenes stored as separate bundles. Each
 * coroutine polls its WWW or AsyncOperation once per frame and logs an error instead of throwing
 * when a load fails. A stage switch pauses music and voice and replaces the current level with
 * EmptyScene. It then loads the stage bundle and its level, and unloads the bundle with false once
 * the level is in.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class SceneLoader
{
    /// <summary>
    /// An entry exists only while that stage is loading, because LoadStage removes it at the end. A
    /// second request for the same path during that time returns at once without waiting.
    /// </summary>
    private static List<string> m_CacheScene = new List<string>();  //记录用过的stage

    public SceneLoader()
    { }

    private static AssetBundle s_UIAssetBundle = null; //加载ui场景
    /// <summary>
    /// On error s_UIAssetBundle is left unchanged; on success the bundle stays loaded until
    /// ReleaseUIAssetBundle.
    /// </summary>
    public static IEnumerator PrepareUI()
    {
        string scenePath = GlobalDefine.AppDir + GlobalDefine.s_UIWndMidDir + "/ui.unity";
        if (!File.Exists(scenePath))
        {
            scenePath = GlobalDefine.BakDir  + GlobalDefine.s_UIWndMidDir + "/ui.unity";
        }
        string sceneWWWPath = "file://" + scenePath;
        
        WWW wsScene = new WWW(sceneWWWPath);
        while (!wsScene.isDone)
        {
            yield return null;
        }
        if (wsScene.error != null)
        {
            Debug.LogError("scene asset load error: " + sceneWWWPath +" -- "+ wsScene.error);
        }
        else
        {
            s_UIAssetBundle = wsScene.assetBundle;
        }
}

    public static void ReleaseUIAssetBundle()
    {
        //释放掉UI场景的相关资源
        if (s_UIAssetBundle != null)
        {
            // Passing true also destroys the objects already loaded from the bundle.
            s_UIAssetBundle.Unload(true);
            s_UIAssetBundle = null;
        }
    }

    public static IEnumerator LoadMainScene()
    {
        AsyncOperation asyncOp = Application.LoadLevelAdditiveAsync("GameMain");
        if (asyncOp != null)
        {
            while (!asyncOp.isDone)
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogError("Game main load error");
        }
    }

    public static IEnumerator LoadUIScene(EWndID uiID)
    {
        // The level name is the enum member's name: a member Foo loads level "Foo".
        AsyncOperation asyncOp = Application.LoadLevelAdditiveAsync(uiID.ToString());
        if (asyncOp != null)
        {
            while (!asyncOp.isDone)
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogError("UI scene load error: " + uiID.ToString());
        }
    }

    public static IEnumerator LoadStageScene(string stageName)
    {
        BgMusicManager.Instance.PauseCurMusic();
        ChatLogic.Instance.StopVoice();
        MatchLogic.matchlogic.ReleaseMatchMusic();

        // The nested coroutines are stepped by hand and yield null after every inner step, so each
        // inner yield costs one frame here. EmptyScene is loaded non-additively first so the
        // previous level is replaced before the stage bundle is read.
        IEnumerator itor = LoadEmpty();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = LoadStage(stageName, false);
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    private static IEnumerator LoadEmpty()
    {
        AsyncOperation asyncOp = Application.LoadLevelAsync("EmptyScene");
        if (asyncOp != null)
        {
            while (!asyncOp.isDone)
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogError("Empty scene load error");
        }
    }

    private static IEnumerator LoadStage(string stageName, bool bAdditive)
    {
        string strStagePath = GlobalDefine.AppDir + GlobalDefine.s_StageMidDir + "/" + stageName.ToLower() + ".stg";
        if (!File.Exists(strStagePath))
        {
            strStagePath = GlobalDefine.BakDir + GlobalDefine.s_StageMidDir + "/" + stageName.ToLower() + ".stg"; 
        }

        if (!m_CacheScene.Contains(strStagePath))
        {
            m_CacheScene.Add(strStagePath);

            WWW wwwStage = new WWW("file://" + strStagePath);
            while (!wwwStage.isDone)
            {
                yield return null;
            }
            if (wwwStage.error == null)
            {
                // The bundle has to be loaded before LoadLevelAsync can find a level stored in it.
                AssetBundle assetBundle = wwwStage.assetBundle;
                AsyncOperation asyncOp = null;
                if (bAdditive)
                {
                    asyncOp = Application.LoadLevelAdditiveAsync(stageName);
                }
                else
                {
                    asyncOp = Application.LoadLevelAsync(stageName);
                }
                if (asyncOp != null)
                {
                    while (!asyncOp.isDone)
                    {
                        yield return null;
                    }
                }
                else
                {
                    Debug.LogError("Stage level load error: " + strStagePath);
                }

                // Unload(false) frees the bundle while keeping the objects of the level that was
                // loaded from it.
                assetBundle.Unload(false);
            }
            else
            {
                Debug.LogError("Stage asset load error: " + strStagePath + " -- "+ wwwStage.error);
            }

            // Reached on both success and error, so a failed stage can be requested again.
            m_CacheScene.Remove(strStagePath);
        }
    }
}
