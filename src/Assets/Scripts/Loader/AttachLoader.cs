/*
 * Base for loaders of attachable bundles: it collects prefabs plus per-bone path, local position
 * and local rotation values, and may depend on a companion Ally bundle. OnAssetDownload requests
 * the Ally loader when its file exists, and IsPreprocDone waits for it. OnAssetProcess sorts the
 * loaded objects into the prefab list and three bone-keyed tables. OnAssetRelease empties these
 * and releases the Ally, and subclasses get instances through CloneAttach.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public abstract class AttachLoader : AssetLoader
{
    /// <summary>
    /// Null when no Ally file was found; IsPreprocDone then reports ready without waiting.
    /// </summary>
    AllyLoader m_AllyLoader;

    string m_strAttachName = string.Empty;
    // 关联资源的相对路径
    string m_strAllyPath = string.Empty;

    //attach prebs
    List<GameObject> m_AttachPrebs = new List<GameObject>();

    /// <summary>
    /// 挂点路径
    /// </summary>
    Dictionary<string, string> m_AttachBones = new Dictionary<string, string>();
    /// <summary>
    /// 挂点坐标
    /// </summary>
    Dictionary<string, Vector3> m_AttachPosition = new Dictionary<string, Vector3>();
    /// <summary>
    /// 挂点角度
    /// </summary>
    Dictionary<string, Vector3> m_AttachRotation = new Dictionary<string, Vector3>();

    protected AttachLoader(string strAttachName, string strAttachPath, string strAllyPath)
        : base(strAttachPath)
    {
        m_strAttachName = strAttachName;
        m_strAllyPath = strAllyPath;
    }

    /// <summary>
    /// These properties return the live dictionaries, not copies, so a caller that edits one
    /// changes this loader's data.
    /// </summary>
    public Dictionary<string, string> AttachBones
    {
        get { return m_AttachBones; }
    }
    public Dictionary<string, Vector3> AttachPosition
    {
        get { return m_AttachPosition; }
    }
    public Dictionary<string, Vector3> AttachRotation
    {
        get { return m_AttachRotation; }
    }

    /// <summary>
    /// Instantiates each stored prefab and strips "(Clone)", so a prefab named "hat" gives an
    /// instance named "hat". Each call returns a new list of new objects, and the caller owns them.
    /// </summary>
    protected List<GameObject> CloneAttach()
    {
        List<GameObject> attachPrebs = new List<GameObject>();
        for (int i = 0; i < m_AttachPrebs.Count; ++i)
        {
            GameObject attachPreb = m_AttachPrebs[i];
            GameObject newAttachPreb = Object.Instantiate(attachPreb) as GameObject;
            newAttachPreb.name = newAttachPreb.name.Replace("(Clone)", string.Empty);
            attachPrebs.Add(newAttachPreb);
        }

        return attachPrebs;
    }

    protected override bool IsPreprocDone()
    {
        bool bReady = false;
        if (m_AllyLoader != null)
        {
            bReady = m_AllyLoader.AssetReady;
        }
        else
        {
            bReady = true;
        }
        return bReady;
    }

    protected override void OnAssetDownload()
    {
        base.OnAssetDownload();

        // The Ally loader is requested after the base download step and kept until OnAssetRelease.
        if (File.Exists(m_strAllyPath))
        {
            m_AllyLoader = AllyLoader.LoadAlly(m_strAllyPath);
        }
    }

    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            Object[] assetObjs = m_AssetBundle.LoadAll();
            for (int i = 0; i < assetObjs.Length; i++)
            {
                GameObject goAsset = assetObjs[i] as GameObject;
                if (goAsset != null)
                {
                    m_AttachPrebs.Add(goAsset);
                }
                else
                {
                    Holder_String strAsset = assetObjs[i] as Holder_String;
                    // Substring(9) drops the 9-character "bonepath_" prefix, so
                    // "bonepath_bone_left_clip" stores its path under key "bone_left_clip".
                    // Dictionary.Add throws on a repeated bone name.
                    if (strAsset != null && strAsset.name.StartsWith("bonepath_"))
                    {
                        string strBone = strAsset.name.Substring(9);
                        m_AttachBones.Add(strBone, strAsset.m_strStringContent);
                    }
                    else
                    {
                        Holder_Vector3 posAsset = assetObjs[i] as Holder_Vector3;
                        if (posAsset != null)
                        {
                            // locpos_bone_left_clip
                            if (posAsset.name.StartsWith("locpos_"))
                            {
                                // Substring(7) removes the 7-character "locpos_" prefix, and
                                // "locroa_" below has the same length. A Holder_Vector3 with
                                // neither prefix is ignored, and a repeated bone name makes Add
                                // throw.
                                string strBone = posAsset.name.Substring(7);
                                m_AttachPosition.Add(strBone, posAsset.m_VectorContent);
                            }
                            // locroa_bone_left_clip
                            else if (posAsset.name.StartsWith("locroa_"))
                            {
                                string strBone = posAsset.name.Substring(7);
                                m_AttachRotation.Add(strBone, posAsset.m_VectorContent);
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void OnAssetRelease()
    {
        // The tables are cleared before the Ally is released and before base.OnAssetRelease.
        // Clearing the list does not destroy instances already returned by CloneAttach.
        m_AttachPrebs.Clear();
        m_AttachBones.Clear();
        m_AttachPosition.Clear();
        m_AttachRotation.Clear();

        if (m_AllyLoader != null)
        {
            m_AllyLoader.ReleaseAlly();
            m_AllyLoader = null;
        }

        base.OnAssetRelease();
    }
}
