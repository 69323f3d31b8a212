/*
 * Shows the small profile photo from a given URL and opens the big photo on click. InitImageItem
 * turns the small and big URLs into photo names, shows the default head and starts
 * DisplayPhotoSmall on GameMain.maingame. That coroutine reads the small photo from the local
 * profile folder if present, otherwise downloads it by URL, caching it on disk only for the main
 * player's own role. OnShowBigImage needs both big name and URL, and RelaseImage stops the load,
 * releases the loaders and clears all names and URLs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MMPhotoItem : MonoBehaviour
{
    [SerializeField]
    private RawImage m_RawImage;

    [SerializeField]
    private Image m_SprImage;

    private OSSPhotoLoader m_PhotoLoader;

    private PhotoFtpLoader m_PhotoFtpLoader;

    private Coroutine m_Coroutine;

    private ulong m_RoleId;

    private EPhotoType m_PhotoType = EPhotoType.MMProfile;

    public string SmallPhotoName { get; set; }

    public string SmallPhotoUrl { get; set; }

    public string BigPhotoName { get; set; }

    public string BigPhotoUrl { get; set; }

    /// <summary>
    /// Photo names come from PhotoInfo.CreatePhotoName with the URL, role id and type; only the
    /// small photo is loaded here.
    /// </summary>
    public void InitImageItem(string smallUrl, string bigUrl, EPhotoType photoType, ulong roleId)
    {
        if (m_SprImage != null)
        {
            m_SprImage.gameObject.SetActive(true);
            m_SprImage.sprite = CommonUI.Instance.GetHeadSprite(Protocols.ESex.Max);
        }

        m_RoleId = roleId;
        m_PhotoType = photoType;

        this.SmallPhotoName = PhotoInfo.CreatePhotoName(smallUrl, roleId, photoType);
        this.SmallPhotoUrl = smallUrl;

        // Without a big URL both big fields are null, so a later click does nothing.
        if (bigUrl != null)
        {
            this.BigPhotoName = PhotoInfo.CreatePhotoName(bigUrl, roleId, photoType);
            this.BigPhotoUrl = bigUrl;
        }
        else
        {
            this.BigPhotoName = null;
            this.BigPhotoUrl = null;
        }

        this.m_Coroutine = GameMain.maingame.StartCoroutine(DisplayPhotoSmall()); // 先加载小头像--减轻流量
    }

    private IEnumerator DisplayPhotoSmall()
    {
        IEnumerator itor = null;

        // Small profile photos are looked up in the profile folder under the app directory.
        string savePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoProfileDir;

        if (PhotoFtpLoader.JudgeHasTextureLocal(SmallPhotoName, savePath, EPhotoSize.Small))
        {
            m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(SmallPhotoName, savePath, EPhotoSize.Small); // 加载婚恋本地的Small尺寸的头像

            itor = m_PhotoFtpLoader.LoadTextureLocal();

            // The loader's enumerator is stepped once per frame until it ends.
            while (itor.MoveNext())
            {
                yield return null;
            }

            m_RawImage.texture = m_PhotoFtpLoader.m_PhotoInfo.Texture;
            m_RawImage.gameObject.SetActive(true);
        }
        else
        {
            // Not cached, so the small photo is downloaded straight from its URL.
            m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(SmallPhotoUrl); // 下载OSS小头像
            itor = m_PhotoLoader.DownloadPhoto();

            while (itor.MoveNext())
            {
                yield return null;
            }

            if (m_PhotoLoader.m_Sucessed)
            {
                // Only the main player's own photo is written to the local cache; other players'
                // photos are shown from the downloaded texture without being saved.
                if (m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId && !PhotoFtpLoader.JudgeHasTextureLocal(SmallPhotoName, savePath, EPhotoSize.Small))
                {
                    PhotoFtpLoader.SaveAsLocalTexture(m_PhotoLoader.m_Bytes, SmallPhotoName, savePath, EPhotoSize.Small);
                }

                m_RawImage.texture = m_PhotoLoader.GetTexture;
                m_RawImage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 当点击小头像展示大头像时的响应逻辑
    /// </summary>
    public void OnShowBigImage()
    {
        // Both the big name and URL must be set, so items built with a null big URL never open the
        // big-photo window.
        if (this.BigPhotoName != null && this.BigPhotoUrl != null)
        {
            ShowPhotoInfo showPhotoInfo = new ShowPhotoInfo();
            showPhotoInfo.PhotoType = EPhotoType.MMProfile;
            showPhotoInfo.RoleId = this.m_RoleId;
            showPhotoInfo.SmallPhotoTex = this.m_RawImage.texture;
            showPhotoInfo.PhotoObjectName = this.BigPhotoName;
            showPhotoInfo.BigPhotoUrl = this.BigPhotoUrl;
            // Marked as not an OSS photo, so the window gets the direct URL in BigPhotoUrl.
            showPhotoInfo.IsOSSPhoto = false;
            UIManager.ShowUISync(EWndID.UI_ShowBigPhoto, showPhotoInfo);
        }
    }

    /// <summary>
    /// Hides both images, stops the load, releases both loaders and clears every name and URL so a
    /// click after release does nothing.
    /// </summary>
    public void RelaseImage()
    {
        if (m_SprImage != null)
        {
            m_SprImage.gameObject.SetActive(false);
        }

        if (m_Coroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_Coroutine);
        }

        m_RawImage.gameObject.SetActive(false);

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

        SmallPhotoName = null;
        SmallPhotoUrl = null;
        BigPhotoName = null;
        BigPhotoUrl = null;
    }
}
