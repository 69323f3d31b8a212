/*
 * Shows a full-size photo window. PrepareToShow takes a ShowPhotoInfo, picks the local cache
 * directory by photo type and shows the small texture or a loading sprite. It then starts a
 * coroutine that loads the big photo from the local cache, or downloads it and caches it. For the
 * player's own face photo, camera and album buttons capture a new image. The second
 * DisplayPhotoBig overload then deletes the old OSS object, uploads the new bytes, caches them and
 * reruns the first overload with newFace set. AlreadyHide stops the load and releases the loaders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// 显示大图管理器
/// </summary>
public class ShowPhotoControl : UIWindow
{
    [SerializeField]
    private RawImage m_RawImage;

    [SerializeField]
    private Image m_SprImage;

    [SerializeField]
    private Button m_BtnCamera;

    [SerializeField]
    private Button m_BtnPhoto;

    [SerializeField]
    private Button m_BtnSave;

    [SerializeField]
    private Sprite m_LoadingSpr;

    /// <summary>
    /// Kept so AlreadyHide can release them: m_PhotoLoader handles the download and
    /// m_PhotoFtpLoader the local cache.
    /// </summary>
    private OSSPhotoLoader m_PhotoLoader;
    private PhotoFtpLoader m_PhotoFtpLoader;
    private Coroutine m_Coroutine;
    private ShowPhotoInfo m_ShowPhotoInfo;
    /// <summary>
    /// Cache directory for big photos, chosen in PrepareToShow: face photos and MMProfile photos
    /// use separate directories.
    /// </summary>
    private string m_SavePath = string.Empty;

    /// <summary>
    /// 打开窗口
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        base.PrepareToShow(uiData);
        m_BtnSave.gameObject.SetActive(false);
        m_ShowPhotoInfo = uiData as ShowPhotoInfo;
        if (m_ShowPhotoInfo != null)
        {
            if (m_ShowPhotoInfo.PhotoType == EPhotoType.Face)
            {
                // The capture buttons appear only for the main player's own face photo.
                if (m_ShowPhotoInfo.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                {
                    m_BtnCamera.gameObject.SetActive(true);
                    m_BtnPhoto.gameObject.SetActive(true);
                }
                else
                {
                    m_BtnCamera.gameObject.SetActive(false);
                    m_BtnPhoto.gameObject.SetActive(false);
                }
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
            }
            else
            {
                if (m_ShowPhotoInfo.PhotoType == EPhotoType.MMProfile)
                {
                    m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoProfileDir;
                }
                else
                {
                    Debug.LogError(m_ShowPhotoInfo.PhotoType + " is not available");
                }
                m_BtnCamera.gameObject.SetActive(false);
                m_BtnPhoto.gameObject.SetActive(false);
            }
            // Shows the small texture at once when one is given, otherwise the loading sprite,
            // until the big photo replaces it.
            if (m_ShowPhotoInfo.SmallPhotoTex != null)
            {
                m_RawImage.texture = m_ShowPhotoInfo.SmallPhotoTex;
                m_RawImage.gameObject.SetActive(true);
                m_SprImage.gameObject.SetActive(false);
            }
            else
            {
                m_SprImage.sprite = m_LoadingSpr;
       
                m_SprImage.gameObject.SetActive(true);
                m_RawImage.gameObject.SetActive(false);
            }
            
            // The coroutine runs on GameMain.maingame, and its handle is kept so AlreadyHide can
            // stop it.
            m_Coroutine = GameMain.maingame.StartCoroutine(DisplayPhotoBig(m_ShowPhotoInfo.PhotoObjectName, m_ShowPhotoInfo.BigPhotoUrl, m_ShowPhotoInfo.IsOSSPhoto));
        }
        else
        {
            Debug.LogError("showphotocontrol data error");
            // Without valid data the window closes straight away.
            this.OnClickClose();
        }
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        m_RawImage.gameObject.SetActive(false);
        // Stops the pending load, then releases and clears each loader so the next show starts
        // with none.
        if (m_Coroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_Coroutine);
        }
        if (m_PhotoFtpLoader != null)
        {
            m_PhotoFtpLoader.RelaseLoader();
            m_PhotoFtpLoader = null;
        }
        if (m_PhotoLoader != null)
        {
            m_PhotoLoader.RelaseLoader();
            m_PhotoLoader = null;
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnClickClose()
    {
        UIManager.HideUI(EWndID.UI_ShowBigPhoto);
    }

    /// <summary>
    /// 显示大图 
    /// </summary>
    private IEnumerator DisplayPhotoBig(string photoName, string photoUrl, bool isOSSPhoto, bool newFace = false)
    {
        if (!string.IsNullOrEmpty(photoName))
        {
            IEnumerator itor = null;
            //本地存在
            if (PhotoFtpLoader.JudgeHasTextureLocal(photoName, m_SavePath, EPhotoSize.Big))
            {
                m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(photoName, m_SavePath, EPhotoSize.Big);
                itor = m_PhotoFtpLoader.LoadTextureLocal();
                // The inner enumerator is stepped by hand with one frame yield per step instead of
                // being yielded as a nested coroutine.
                while (itor.MoveNext())
                {
                    yield return null;
                }
                m_SprImage.gameObject.SetActive(false);
                m_RawImage.texture = m_PhotoFtpLoader.m_PhotoInfo.Texture;
                m_RawImage.gameObject.SetActive(true);
            }
            else
            {
                //否则下载
                if (isOSSPhoto)
                {
                    // OSS photos are fetched by name, with face type and the owner's role id;
                    // others are fetched straight from the URL.
                    m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(photoName, EPhotoType.Face, EPhotoSize.Big, m_ShowPhotoInfo.RoleId);
                }
                else
                {
                    m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(photoUrl);
                }
                itor = m_PhotoLoader.DownloadPhoto();
                while (itor.MoveNext())
                {
                    yield return null;
                }
                // On failure nothing changes, so the small texture or loading sprite stays on
                // screen.
                if (m_PhotoLoader.m_Sucessed)
                {
                    PhotoFtpLoader.SaveAsLocalTexture(m_PhotoLoader.m_Bytes, photoName, m_SavePath, EPhotoSize.Big);
                    m_RawImage.texture = m_PhotoLoader.GetTexture;
                    m_SprImage.gameObject.SetActive(false);
                    m_RawImage.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // With no photo name, the default head sprite for the info's sex is shown.
            m_RawImage.gameObject.SetActive(false);
            m_SprImage.gameObject.SetActive(true);
            m_SprImage.sprite = CommonUI.Instance.GetHeadSprite(m_ShowPhotoInfo.Sex);
        }

        //刷新头像
        if (newFace)
        {
            EventManager.BroadcastL2UEvent("U2U_Role_ChangeFaceImage", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    public void OnBtnCamera()
    {
        // Requests one 512x512 capture named CaptureTextureTmp; OnCaptureTextureResult then looks
        // for the result on disk.
        List<PhotoTargetInfo> targetInfoList = new List<PhotoTargetInfo>();
        PhotoTargetInfo targetInfo = new PhotoTargetInfo();
        targetInfo.PhotoName = "CaptureTextureTmp";
        targetInfo.PhotoSize = Vector2.one * 512;
        targetInfoList.Add(targetInfo);
        PCommonLogic.CaptureTexture(OnCaptureTextureResult, ECaptureType.Camera, targetInfoList);
    }

    public void OnBtnPhoto()
    {
        List<PhotoTargetInfo> targetInfoList = new List<PhotoTargetInfo>();
        PhotoTargetInfo targetInfo = new PhotoTargetInfo();
        targetInfo.PhotoName = "CaptureTextureTmp";
        targetInfo.PhotoSize = Vector2.one * 512;
        targetInfoList.Add(targetInfo);
        PCommonLogic.CaptureTexture(OnCaptureTextureResult, ECaptureType.Photo, targetInfoList);
    }

    private void OnCaptureTextureResult(string str)
    {
        //图片保存路径
        string filePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoThirdMidDir + "/CaptureTextureTmp.jpg";
        // The captured file is looked up at a fixed temporary path under the app directory.
        if (System.IO.File.Exists(filePath))
        {
            StartCoroutine(DisplayPhotoBig(filePath));
        }
        else
        {
            Debug.LogError("file is not exist:" + filePath);
        }
    }

    private IEnumerator DisplayPhotoBig(string filePath)
    {
        Debug.LogError("DisplayPhotoBig:" + filePath);
        IEnumerator itor = null;
        // Releases the current cache loader and shows a placeholder head sprite while the old
        // photo is being replaced.
        if (m_PhotoFtpLoader != null)
        {
            m_PhotoFtpLoader.RelaseLoader();
            m_PhotoFtpLoader = null;
        }
        m_RawImage.gameObject.SetActive(false);
        m_SprImage.gameObject.SetActive(true);
        m_SprImage.sprite = CommonUI.Instance.GetHeadSprite(ESex.Max);

        //删除旧图
        if (!string.IsNullOrEmpty(m_ShowPhotoInfo.PhotoObjectName) && m_ShowPhotoInfo.IsOSSPhoto)
        {
            // The old object is deleted only when it has a name and is stored on OSS, and the
            // deletion finishes before the upload starts.
            OSSPhotoLoader deleteLoader = OSSPhotoLoader.RemovePhotoLoader(m_ShowPhotoInfo.PhotoType, m_ShowPhotoInfo.PhotoObjectName, m_ShowPhotoInfo.RoleId, LoginLogic.loginLogic.ServerZoneId);
            itor = deleteLoader.RemovePhoto();
            while (itor.MoveNext())
            {
                yield return null;
            }
            deleteLoader.RelaseLoader();
        }

        //上传新图
        byte[] bytes = System.IO.File.ReadAllBytes(filePath);
        // The new object name is built from the file bytes, the role id and the face type.
        string photoName = PhotoInfo.CreatePhotoName(bytes, m_ShowPhotoInfo.RoleId, EPhotoType.Face);
        OSSPhotoLoader photoHttpLoader = OSSPhotoLoader.UploadPhoto(photoName, LoginLogic.loginLogic.ServerZoneId);
        itor = photoHttpLoader.UploadPhoto(bytes, EPhotoType.Face, m_ShowPhotoInfo.RoleId, string.Empty);
        while (itor.MoveNext())
        {
            yield return null;
        }
        // On success the info takes the new name and the bytes go to the local cache. The first
        // overload then runs with newFace true, which also broadcasts the face-change event.
        if (photoHttpLoader.m_Sucessed)
        {
            m_ShowPhotoInfo.PhotoObjectName = photoName;
            PhotoFtpLoader.SaveAsLocalTexture(bytes, photoName, m_SavePath, EPhotoSize.Big);
            itor = DisplayPhotoBig(photoName, string.Empty, true, true);
            while (itor.MoveNext())
            {
                yield return null;
            }
        }
    }
}

/// <summary>
/// Ftp数据
/// </summary>
public class ShowPhotoInfo
{
    /// <summary>
    /// 是否oss图片
    /// </summary>
    public bool IsOSSPhoto { get; set; }

    /// <summary>
    /// 大图url
    /// </summary>
    public string BigPhotoUrl { get; set; }

    /// <summary>
    /// 图片名称
    /// </summary>
    public string PhotoObjectName { get; set; }

    /// <summary>
    /// 图片类型
    /// </summary>
    public EPhotoType PhotoType { get; set; }

    /// <summary>
    /// 点击的图片头像玩家id，用于区分是不是自己的
    /// </summary>
    public ulong RoleId { get; set; }

    /// <summary>
    /// Used to pick the default head sprite when PhotoObjectName is empty.
    /// </summary>
    public ESex Sex { get; set; }

    /// <summary>
    /// Shown at once while the big photo loads; when it is null, the loading sprite is shown
    /// instead.
    /// </summary>
    public Texture SmallPhotoTex { get; set; }
}
