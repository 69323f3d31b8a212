/*
 * Keeps a single shared loader for the shader bundle shader.res, trying AppDir before BakDir on
 * first load. Repeated LoadShader calls call AssetInUse, and RelaeseShader calls AssetNoUse.
 * Processing loads every object in the bundle, holds them in m_szAllShader until release, and then
 * warms up all shaders. OnLoaderUseless clears the static instance.
 */
using System;
using UnityEngine;
using System.IO;

public class ShaderLoader : AssetLoader
{
    private static ShaderLoader s_ShaderLoader = null;
    private ShaderLoader(string strShaderPath)
        :base(strShaderPath)
    {        
    }
    
    private UnityEngine.Object[] m_szAllShader = null;
    static public ShaderLoader LoadShader()
    {
        if (s_ShaderLoader != null)
        {
            s_ShaderLoader.AssetInUse();
        }
        else
        {
            string strShaderPath = GlobalDefine.AppDir + GlobalDefine.s_ShaderMidDir + "/shader.res";

            if (!File.Exists(strShaderPath))
            {
                strShaderPath = GlobalDefine.BakDir + GlobalDefine.s_ShaderMidDir + "/shader.res";
            }

            s_ShaderLoader = new ShaderLoader(strShaderPath);
        }
        return s_ShaderLoader;
    }
    static public void RelaeseShader()
    {
        if (s_ShaderLoader != null)
        {
            s_ShaderLoader.AssetNoUse();
        }
    }
    

    protected override void OnAssetProcess()
    {
        if (m_AssetBundle != null)
        {
            m_szAllShader = m_AssetBundle.LoadAll();
            // Runs after LoadAll so the shaders just loaded are included in the warmup.
            Shader.WarmupAllShaders();
        }
    }
    protected override void OnAssetRelease()
    {
        m_szAllShader = null;
        base.OnAssetRelease();
    }

    protected override void OnLoaderUseless()
    {
        s_ShaderLoader = null;
    }
}
