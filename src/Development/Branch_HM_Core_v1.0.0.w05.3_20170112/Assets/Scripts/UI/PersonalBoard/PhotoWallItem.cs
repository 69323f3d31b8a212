/*
 * Displays one photo thumbnail for a role. RefreshImageItem stores the photo name, type, role and
 * owning PicGroup, then picks a local cache folder based on whether the photo is a face and
 * whether it belongs to the main player. It then runs DisplayPhotoSmall as a coroutine, which
 * loads the small image from the local cache if present; otherwise it downloads the image and, for
 * the main player's own photos, saves a small copy. RelaseImage stops the coroutine and releases
 * whichever loader was used, and OnShowBigImage passes this item and its group to the big picture
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class PhotoWallItem : MonoBehaviour {

    public RawImage m_RawImage;

    /// <summary>
    /// 是否是头像图片的标记
    /// </summary>
    [SerializeField]
    private GameObject m_HeadFlag;

    private OSSPhotoLoader m_PhotoLoader;

    private PhotoFtpLoader m_PhotoFtpLoader;

    private Coroutine m_Coroutine;

    private ulong m_RoleId;

    [HideInInspector]
    public EPhotoType m_PhotoType;

    private PicGroup m_PicGroup;

    [HideInInspector]
    public string m_ObjectName;

    /// <summary>
    /// 是否是自己的照片墙
    /// </summary>
    private bool isSelf = false;

    /// <summary>
    /// 图片保存路径
    /// </summary>
    private string m_SavePath;
  
    /// <summary>
    /// 设置根据模板的初始化
    /// </summary>
    /// <param name="pTrans"></param>
    public void InitTempalte(Transform pTrans)
    {
        m_RawImage.gameObject.SetActive(false);

        RectTransform trans = gameObject.GetComponent<RectTransform>();
        trans.SetParent(pTrans);
        GlobalFunc.InitialRectTransform(trans);
    }

    /// <summary>
    /// 根据给定的图片名字重新加载
    /// </summary>
    /// <param name="objectName"></param>
    public void RefreshImageItem(string objectName, EPhotoType photoType, ulong roleId, PicGroup picGroup)
    {
        m_RoleId = roleId;
        m_PhotoType = photoType;
        m_ObjectName = objectName;
        m_PicGroup = picGroup;
        // This gives four cache folders (own face, other's face, own wall, other's wall), chosen
        // from both isSelf and photoType.
        isSelf = m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;

        //根据是否是自己 和 photoType 来设置不同的本地存储路径
        if (photoType == EPhotoType.Face)
        {
            //此时为头像
            if (isSelf)
            {
                //为自己的头像
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
            }
            else
            {
                //非我的头像
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoStrangeFaceMidDir;
            }
        }
        else
        {
            if (isSelf)
            {
                //自己的照片墙
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PersonalPhotoWallDir;
            }
            else
            {
                //非自己照片墙
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_StrangePhotoWallDir;
            }
        }

        RefreshHeadFlag();
        // The coroutine runs on GameMain.maingame rather than on this component, because this
        // object may still be inactive here and Unity cannot start a coroutine on an inactive
        // object. RelaseImage stops it through the same host.
        m_Coroutine = GameMain.maingame.StartCoroutine(DisplayPhotoSmall());
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置HeaderFlag
    /// </summary>
    public void RefreshHeadFlag()
    {
        m_HeadFlag.SetActive(m_PhotoType == EPhotoType.Face ? true : false);
    }

    /// <summary>
    /// 显示缩略图
    /// </summary>
    private IEnumerator DisplayPhotoSmall()
    {
        m_RawImage.gameObject.SetActive(false);
        IEnumerator itor = null;

        // Each branch drains the loader's enumerator one frame per step, so loading is spread over
        // frames. The image stays hidden until its texture is set.
        if (PhotoFtpLoader.JudgeHasTextureLocal(m_ObjectName, m_SavePath, EPhotoSize.Small))
        {
            //如果本地有缩略图直接加载本地的
            m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(m_ObjectName, m_SavePath, EPhotoSize.Small);
            itor = m_PhotoFtpLoader.LoadTextureLocal();
            while (itor.MoveNext())
            {
                yield return null;
            }

            m_RawImage.texture = m_PhotoFtpLoader.m_PhotoInfo.Texture;
            m_RawImage.gameObject.SetActive(true);
        }
        else
        {
            m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(m_ObjectName, m_PhotoType, EPhotoSize.Small, m_RoleId);
            itor = m_PhotoLoader.DownloadPhoto();

            while (itor.MoveNext())
            {
                yield return null;
            }

            // A failed download leaves the image hidden. A small copy is saved only for the main
            // player's own photos, and only when none exists yet; other players' photos are not
            // saved here.
            if (m_PhotoLoader.m_Sucessed)
            {
                //保存图片到本地
                if (m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId && !PhotoFtpLoader.JudgeHasTextureLocal(m_ObjectName, m_SavePath, EPhotoSize.Small))
                {
                    //如果为自己此时本地并没有保存本地下载一份小的
                    PhotoFtpLoader.SaveAsLocalTexture(m_PhotoLoader.m_Bytes, m_ObjectName, m_SavePath, EPhotoSize.Small);
                }

                m_RawImage.texture = m_PhotoLoader.GetTexture;
                m_RawImage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 显示大图
    /// </summary>
    public void OnShowBigImage()
    {
        // Needs an earlier RefreshImageItem, since RelaseImage sets m_PicGroup to null.
        m_PicGroup.m_PersonalBoardControl.GetPicView().InitPicView(m_PicGroup, this);
    }

    /// <summary>
    /// 释放资源-不隐藏
    /// </summary>
    public void RelaseImage()
    {
        // Stopping the coroutine first keeps a running load from assigning a texture after the
        // loaders below are released.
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
        
        m_ObjectName = null;
        m_PicGroup = null;
    }
}
