/*
 * Takes a screenshot. It renders a list of cameras into one screen-sized render texture, copies
 * the result into a texture and saves it as a PNG under the shared photo directory. Callers use
 * the static CaptureImage, which runs the capture as a coroutine on the lazily created single
 * instance. The base class's in-progress flag stops a second capture from starting and stops
 * ReleaseImage from freeing the texture while a capture runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Protocols;

public class CaptureData : CaptureDataBase
{
    static private CaptureData s_CaptureData = null;
    //路径相对保存文件根目录的路径
    public string m_RelativePath;

    private  PhotoInfo m_PhotoInfo;

    /// <summary>
    /// Created on first access and then reused; it is not tied to any scene object.
    /// </summary>
    static public CaptureData capturedata
    {
        get
        {
            if(s_CaptureData==null)
            {
                s_CaptureData=new CaptureData();
            }
            return s_CaptureData;
        }
    }
    public string GetRelativePath()
    {
        return m_RelativePath;
    }
    //--------------------------------------------
    public void InitTextData()
    {
        
    }
    public void ReleaseTexture()
    {
        if(m_Texture!=null)
        {
            UnityEngine.GameObject.Destroy(m_Texture);
            m_Texture=null;
        }
    }
    //--------------------------------------------
    static public void CaptureImage(List<Camera> cameras)
    {
        // A capture is already running, so this request is dropped, not queued.
        if(capturedata.m_bInProc)
        {
            return;
        }
        GameMain.maingame.StartCoroutine(capturedata.ToCapture(cameras));
    }
    public void SaveImage(Texture2D texture)
    {
        ulong roleID = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        // The name combines a timestamp at one-second resolution with the role id, so two captures
        // by one role within the same second get the same name.
        m_FileName = PhotoInfo.CreatePhotoName(System.DateTime.Now.ToString("yyyyMMdd_HHmmss"), roleID, EPhotoType.ScreenShot);
        m_PhotoInfo = PhotoInfo.CreatePhotoInfo(m_FileName);

        m_RelativePath = GlobalDefine.SharePhotoDir;
        byte[] data = texture.EncodeToPNG();
        PhotoFtpLoader.SaveAsLocalTexture(data, m_FileName, m_RelativePath, EPhotoSize.Big);
    }
    //--------------------------------------------
    private IEnumerator ToCapture(List<Camera> cameras)
    {
        m_bInProc=true;
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        RenderTexture.active = rt;
        int camCount = cameras.Count;
        // All cameras draw into the same target in list order, so each one renders over what
        // earlier ones left, subject to its own clear flags.
        for (int i = 0; i < camCount; i++)
        {
            Camera cam = cameras[i];
            cam.targetTexture = rt;
            cam.Render();
        }
        m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active, which is rt here, so the active target must
        // not change before this line.
        m_Texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        m_Texture.Apply();
        SaveImage(m_Texture);
        // Targets are reset so the cameras draw to the screen again.
        for (int i = 0; i < camCount; i++)
        {
            Camera cam = cameras[i];
            cam.targetTexture = null;
        }
        RenderTexture.active = null;
        rt.Release();
        UnityEngine.Object.Destroy(rt);
        // The flag stays set until the end of the frame, so another capture cannot start within
        // the same frame.
        yield return new WaitForEndOfFrame();
        m_bInProc=false;
    }
}
public class CaptureDataBase
{
    public Texture2D m_Texture=null;
    public string m_FileName;
    public string m_ShareContent;

    //-----------------------------------
    public void ReleaseImage()
    {
        // While a capture is running, nothing is released.
        if(m_bInProc)
        {
            return;
        }
        Texture2D texture=m_Texture;
        if(texture!=null)
        {
            m_FileName=string.Empty;
            m_Texture=null;
            UnityEngine.Object.Destroy(texture);
        }
    }
    /// <summary>
    /// Unlike ReleaseImage, this ignores the in-progress flag and keeps the file name.
    /// </summary>
    public void DestroyImage()
    {
        Texture2D texture=m_Texture;
        if(texture!=null)
        {
            m_Texture=null;
            UnityEngine.Object.Destroy(texture);
        }
    }
    protected bool m_bInProc = false;
}
