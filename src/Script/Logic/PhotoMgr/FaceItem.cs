/*
 * Shows a player's small face photo with a sex-based default head while it loads. InitImageItem
 * picks the local cache folder (own role or friend versus other players), stops any earlier load
 * and starts DisplayPhotoSmall on the GameMain.maingame component. That coroutine looks up the
 * player's face photo name, loads it from the local cache or downloads and caches it, and shows
 * it; with no photo it shows the sex-based head. m_PhotoName links the load, the big-photo request
 * and the release, and RelaseImage frees the texture, loaders and name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FaceItem : MonoBehaviour
{
    [SerializeField]
    private RawImage m_RawImage;

    /// <summary>
    /// 默认的头像拍照前的头像
    /// </summary>
    [SerializeField]
    private Image m_SprImage;

    private OSSPhotoLoader m_PhotoLoader;

    private PhotoFtpLoader m_PhotoFtpLoader;

    private Coroutine m_Coroutine;

    private ulong m_RoleId;

    private string m_PhotoName;

    private Protocols.ESex m_Sex = Protocols.ESex.Male;

    private string m_SavePathDir = "";

    /// <summary>
    /// 初始化显示的头像
    /// </summary>
    /// <param name="roleId">Role identifier.</param>
    /// <param name="sex">Sex.</param>
    public void InitImageItem(ulong roleId, Protocols.ESex sex)
    {
        // No photo loaded yet, so the default head for ESex.Max is shown until the load finishes.
        if (m_PhotoName == null)
        {
            m_RawImage.gameObject.SetActive(false);

            if (m_SprImage != null)
            {
                m_SprImage.gameObject.SetActive(true);
                m_SprImage.sprite = CommonUI.Instance.GetHeadSprite(Protocols.ESex.Max);
            }
        }
            
        m_RoleId = roleId;
        m_Sex = sex;
        // Photos of the main player and of friends go to the face folder; everyone else's go to
        // the stranger folder.
        if (m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId || FriendLogic.Instance.GetRelationById(m_RoleId) == Protocols.ERelationType.Friend)
        {
            m_SavePathDir = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
        }
        else
        {
            m_SavePathDir = GlobalDefine.AppDir + GlobalDefine.s_PhotoStrangeFaceMidDir;
        }

        // Clearing m_PhotoName along with stopping the old load makes the new load fetch the photo
        // instead of skipping it as unchanged.
        if (m_Coroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_Coroutine);
            m_Coroutine = null;
            m_PhotoName = null;
        }

        // The coroutine runs on GameMain.maingame, so deactivating this object does not stop it;
        // only InitImageItem and RelaseImage stop it.
        m_Coroutine = GameMain.maingame.StartCoroutine(DisplayPhotoSmall(roleId, sex));
    }

    /// <summary>
    /// 显示小照片接口
    /// </summary>
    /// <returns>The photo small.</returns>
    private IEnumerator DisplayPhotoSmall(ulong roleId, Protocols.ESex sex)
    {
        IEnumerator itor = null;

        OSSPhotoLoader getPhotoLoader = OSSPhotoLoader.GetPhotoList(roleId, EPhotoType.Face, LoginLogic.loginLogic.ServerZoneId); // 找到头像的文件名
        itor = getPhotoLoader.GetPhotoList();

        // Each loader step is driven by hand, one step per frame, until the loader's enumerator
        // ends.
        while (itor.MoveNext())
        {
            yield return null;
        }

        // Only the first name in the list is used.
        if (getPhotoLoader.m_Sucessed && getPhotoLoader.m_PhotoListResult.PictureCount > 0) // 最多只有一张头像
        {
            string newPhotoName = getPhotoLoader.m_PhotoListResult.pictureNameList[0];
            getPhotoLoader.RelaseLoader();

            // If the name equals the one already loaded, the current texture is kept and nothing
            // is reloaded.
            if (m_PhotoName != newPhotoName)
            {
                m_PhotoName = newPhotoName;

                // A photo already cached at small size is read from disk; otherwise it is
                // downloaded, saved to the cache and then read back from disk.
                if (PhotoFtpLoader.JudgeHasTextureLocal(m_PhotoName, m_SavePathDir, EPhotoSize.Small))
                {
                    m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(m_PhotoName, m_SavePathDir, EPhotoSize.Small);
                    itor = m_PhotoFtpLoader.LoadTextureLocal();

                    while (itor.MoveNext())
                    {
                        yield return null;
                    }
                }
                else
                {
                    m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(m_PhotoName, EPhotoType.Face, EPhotoSize.Small, roleId);
                    itor = m_PhotoLoader.DownloadPhoto(); // 读取下载OSS中的图片(用资源管理系统进行相应的配置)

                    while (itor.MoveNext())
                    {
                        yield return null;
                    }

                    // A failed download leaves m_PhotoFtpLoader as it was, so the check below
                    // decides whether anything is shown.
                    if (m_PhotoLoader.m_Sucessed)
                    {
                        PhotoFtpLoader.SaveAsLocalTexture(m_PhotoLoader.m_Bytes, m_PhotoName, m_SavePathDir, EPhotoSize.Small);
                        m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(m_PhotoName, m_SavePathDir, EPhotoSize.Small);
                        itor = m_PhotoFtpLoader.LoadTextureLocal();

                        while (itor.MoveNext())
                        {
                            yield return null;
                        }
                    }
                }

                // The texture comes from the disk loader in both cases; the raw image replaces the
                // default head only when such a loader exists.
                if (m_PhotoFtpLoader != null)
                {
                    m_RawImage.texture = m_PhotoFtpLoader.m_PhotoInfo.Texture;
                    m_RawImage.gameObject.SetActive(true);

                    if (m_SprImage != null)
                    {
                        m_SprImage.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                Debug.Log("the same" + m_PhotoName);
            }
        }
        else // 显示性别一致的图像
        {
            // The lookup failed or found no photo, so the head matching the given sex is shown and
            // the name cleared.
            if (m_SprImage != null)
            {
                m_SprImage.gameObject.SetActive(true);
                m_SprImage.sprite = CommonUI.Instance.GetHeadSprite(sex);
            }

            if (m_RawImage != null)
            {
                m_RawImage.gameObject.SetActive(false);
            }

            m_PhotoName = null;
        }
    }

    /// <summary>
    /// 当点击小头像展示大头像时的响应逻辑
    /// </summary>
    public void OnShowBigImage()
    {
        ShowPhotoInfo showPhotoInfo = new ShowPhotoInfo();
        showPhotoInfo.PhotoType = EPhotoType.Face;
        showPhotoInfo.RoleId = this.m_RoleId;
        showPhotoInfo.SmallPhotoTex = this.m_RawImage.texture;
        showPhotoInfo.IsOSSPhoto = true;
        showPhotoInfo.Sex = this.m_Sex;

        // With no loaded photo an empty object name is passed, along with sex and role id.
        if (m_PhotoName != null)
        {
            showPhotoInfo.PhotoObjectName = m_PhotoName;
        }
        else
        {
            showPhotoInfo.PhotoObjectName = "";
        }

        UIManager.ShowUISync(EWndID.UI_ShowBigPhoto, showPhotoInfo);
        
    }

    /// <summary>
    /// 释放图像所占用的资源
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
            m_Coroutine = null;
        }

        Texture tex = m_RawImage.texture;

        if (tex != null)
        {
            GameObject.DestroyObject(tex);
        }

        m_RawImage.texture = null;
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

        m_PhotoName = null;
    }
}
