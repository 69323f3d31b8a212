/*
 * Lets the player add a picture to a photo wall by taking one with the camera or picking one from
 * the photo library. Both buttons ask PCommonLogic.CaptureTexture for one 512x512 image under a
 * fixed temporary name. The result callback then looks for that image as a jpg in the app's
 * capture folder and, if it is found, starts an upload and hides the panel. The upload is skipped
 * when the owning PicGroup already shows a picture of that name. On success the bytes are cached
 * locally and the add callback is told the new name. ShowPicAddView must run first, since it sets
 * the role, type, save path, callback and group that these steps read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Protocols;

public class PicAddView : MonoBehaviour 
{
    EPhotoType  m_PhotoType = EPhotoType.PersonalPhotoWall;
    ulong m_RoleId = 0u;
    string m_SavePath = null;
    PicAddEvent m_PicAddEnent;
    PicGroup m_PicGroup;
    public void ShowPicAddView(ulong roleId,EPhotoType photoType,PicAddEvent picAddEnent, PicGroup picGroup)
    {
        m_PhotoType = photoType;
        m_RoleId = roleId;
        switch (photoType)
        {
            case EPhotoType.PersonalPhotoWall:
            case EPhotoType.GuildPhotoWall:
            case EPhotoType.CouplePhotoWall:
                // All three wall types share the personal photo wall folder for the local cache;
                // any other type leaves m_SavePath unchanged and only logs.
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PersonalPhotoWallDir;
                break;
            default:
                Debug.LogError(m_PhotoType + " is not available");
                break;
        }

        this.m_PicAddEnent = picAddEnent;
        m_PicGroup = picGroup;
        this.gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
        m_RoleId  = 0u;
        m_SavePath = null;
        m_PicAddEnent = null;
    }

    public void OnBtnCamera()
    {
        List<PhotoTargetInfo>  photoTargetList = new List<PhotoTargetInfo>();
        PhotoTargetInfo photoTarget = new PhotoTargetInfo();
        photoTarget.PhotoName = "CaptureTextureTmp";
        photoTarget.PhotoSize = Vector2.one * 512;
        photoTargetList.Add(photoTarget);

        PCommonLogic.CaptureTexture(OnCaptureTextureResult,ECaptureType.Camera, photoTargetList);
    }

    public void OnBtnPhoto()
    {
        List<PhotoTargetInfo> photoTargetList = new List<PhotoTargetInfo>();
        PhotoTargetInfo photoTarget = new PhotoTargetInfo();
        photoTarget.PhotoName = "CaptureTextureTmp";
        photoTarget.PhotoSize = Vector2.one * 512;
        photoTargetList.Add(photoTarget);
        PCommonLogic.CaptureTexture(OnCaptureTextureResult, ECaptureType.Photo, photoTargetList);
    }

    private void OnCaptureTextureResult(string str)
    {
        string filePathShot = GlobalDefine.AppDir + GlobalDefine.s_PhotoThirdMidDir + "/CaptureTextureTmp.jpg";
        if (File.Exists(filePathShot))
        {
            // The coroutine runs on GameMain.maingame rather than on this component, so it keeps
            // running after the panel is deactivated on the next line.
            GameMain.maingame.StartCoroutine(UploadPhoto(filePathShot));
            this.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("file is not exist:" + filePathShot);
        }
    }

    private IEnumerator  UploadPhoto(string filePath)
    {
        Byte[] bytes = File.ReadAllBytes(filePath);
        // The name is built from the bytes, role and type; HaveThisPicture compares it with the
        // names already on the wall to refuse a repeat.
        string objectName = PhotoInfo.CreatePhotoName(bytes,m_RoleId,m_PhotoType);
        if (!m_PicGroup.HaveThisPicture(objectName))
        {
            OSSPhotoLoader photoHttpLoader = OSSPhotoLoader.UploadPhoto(objectName, LoginLogic.loginLogic.ServerZoneId);

            IEnumerator itor = photoHttpLoader.UploadPhoto(bytes, m_PhotoType, m_RoleId, string.Empty);
            // The upload enumerator is stepped by hand once per frame, so its own yields are not
            // handed to Unity.
            while (itor.MoveNext())
            {
                yield return null;
            }
            if (photoHttpLoader.m_Sucessed)
            {
                PhotoFtpLoader.SaveAsLocalTexture(bytes, objectName, m_SavePath, EPhotoSize.Big);
                if (m_PicAddEnent != null)
                {
                    m_PicAddEnent(objectName);
                }
            }
        }
        else
        {
            Debug.LogError("upload the same picture failed!");
        }
    }
}
