/*
 * Full-size viewer for one photo wall item, with paging, share, delete and head-photo buttons.
 * InitPicView picks the local cache folder by photo type and wall owner. RefreshPhoto then shows
 * the item's thumbnail at once while a coroutine swaps in the big image, from the cache or by
 * downloading and caching it. Paging asks PicGroup for the neighbouring item. Setting or
 * cancelling the head photo runs remote copy and delete steps between the face and wall folders
 * behind a click-blocking mask, then updates the items and broadcasts a face-change event.
 * OnClickClose clears state and stops the view's coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PicView : MonoBehaviour 
{
    [SerializeField]
    private PageScrollRect m_PhotoScroll;

    [SerializeField]
    private Button m_BtnCancelHeadPhoto;

    [SerializeField]
    private Button m_BtnSetHeadPhoto;

    [SerializeField]
    private Button m_BtnShare;
    
    [SerializeField]
    private Button m_BtnDelete;

    [SerializeField]
    private RawImage m_RawImage;

    [SerializeField]
    private GameObject m_ClickMask;

    //for  shot
    [SerializeField]
    private GameObject m_CapturePhotoShot;

    [SerializeField]
    private Image m_Logo;

    [SerializeField]
    private Sprite[] m_LogoImages;

    [SerializeField]
    private RawImage m_CaptureRawImage;

    private PhotoWallItem m_CurPhotoItem;
    private PicGroup m_PicGroup;
    private ulong m_RoleId;
    private string m_SavePath;
    private Coroutine m_ShowBigPhotoCoroutine;
    private Coroutine m_CancelHeadPhotoCoroutine;
    private Coroutine m_SetHeadPhotoCoroutine;
    /// <summary>
    /// SetHeadPhoto sets this to whether its server copy succeeded; SetPhotoHead reads it to decide
    /// whether to mark the item as head photo.
    /// </summary>
    private bool m_HeadPhotoCopied;

    public void InitPicView(PicGroup picGroup, PhotoWallItem wallItem)
    {
        this.gameObject.SetActive(true);
        m_ClickMask.SetActive(false);
        m_CapturePhotoShot.SetActive(false);

        m_PicGroup = picGroup;
        m_CurPhotoItem = wallItem;
        this.m_RoleId = picGroup.m_RoleId;
        m_PhotoScroll.OnGoPrePageAction = OnGOPrePage;
        m_PhotoScroll.OnGoNextPageAction = OnGONextPage;

        // The cache folder depends on two choices, face or wall photo and own or another player's
        // wall, giving four possible folders.
        bool isSelf = m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        if (wallItem.m_PhotoType == EPhotoType.Face)
        {
            if (isSelf)
            {
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir;
            }
            else
            {
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoStrangeFaceMidDir;
            }
        }
        else
        {
            if (isSelf)
            {
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_PersonalPhotoWallDir;
            }
            else
            {
                m_SavePath = GlobalDefine.AppDir + GlobalDefine.s_StrangePhotoWallDir;
            }
        }

        RefreshPhoto();
    }

    void  RefreshBtnStatus(PhotoWallItem wallItem)
    {
        // Only the wall's owner gets buttons; others can view and page only. The share button
        // follows a server switch.
        if (m_RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            if (wallItem.m_PhotoType == EPhotoType.Face)
            {
                m_BtnCancelHeadPhoto.gameObject.SetActive(true);
                m_BtnSetHeadPhoto.gameObject.SetActive(false);
            }
            else
            {
                m_BtnCancelHeadPhoto.gameObject.SetActive(false);
                // Example: on a guild or couple wall photo the owner sees neither head-photo
                // button, only delete and, when switched on, share.
                m_BtnSetHeadPhoto.gameObject.SetActive(wallItem.m_PhotoType == EPhotoType.PersonalPhotoWall);
            }

            m_BtnShare.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
            m_BtnDelete.gameObject.SetActive(true);
        }
        else
        {
            m_BtnCancelHeadPhoto.gameObject.SetActive(false);
            m_BtnSetHeadPhoto.gameObject.SetActive(false);
            m_BtnShare.gameObject.SetActive(false);
            m_BtnDelete.gameObject.SetActive(false);
        }
    }

    void RefreshPhoto()
    {
        // The thumbnail is shown straight away so the view is not blank while the big image loads.
        m_RawImage.texture = m_CurPhotoItem.m_RawImage.texture;
        // Any earlier big-image load is stopped so a slow one cannot overwrite the newly selected
        // photo.
        if (m_ShowBigPhotoCoroutine != null)
        {
            StopCoroutine(m_ShowBigPhotoCoroutine);
            m_ShowBigPhotoCoroutine = null;
        }
        RefreshBtnStatus(m_CurPhotoItem);
        m_ShowBigPhotoCoroutine = StartCoroutine(ShowBigPhoto());
    }

    IEnumerator ShowBigPhoto()
    {
        IEnumerator itor = null;
        string photoName = m_CurPhotoItem.m_ObjectName;
        // The local cache is tried first; on a miss the big image is downloaded and saved to the
        // same folder, so the next view hits the cache.
        if (PhotoFtpLoader.JudgeHasTextureLocal(photoName, m_SavePath, EPhotoSize.Big))
        {
            PhotoFtpLoader photoFtpLoader = PhotoFtpLoader.LoadPhoto(photoName, m_SavePath, EPhotoSize.Big);
            itor = photoFtpLoader.LoadTextureLocal();
            while (itor.MoveNext())
            {
                yield return null;
            }
            m_RawImage.texture = photoFtpLoader.m_PhotoInfo.Texture;
        }
        else
        {
            OSSPhotoLoader photoLoader = OSSPhotoLoader.DownLoadPhoto(photoName, m_CurPhotoItem.m_PhotoType, EPhotoSize.Big,m_RoleId);
            itor = photoLoader.DownloadPhoto();
            while (itor.MoveNext())
            {
                yield return null;
            }

            // If the download fails, the thumbnail set by RefreshPhoto stays on screen.
            if (photoLoader.m_Sucessed)
            {
                PhotoFtpLoader.SaveAsLocalTexture(photoLoader.m_Bytes, photoName, m_SavePath,EPhotoSize.Big);
                m_RawImage.texture = photoLoader.GetTexture;
            }
        }
    }

    public void OnGOPrePage()
    {
        // After a delete, the removed name is no longer in the list, so this wraps to the last
        // item; an empty wall returns null and closes the viewer.
        PhotoWallItem wallItem = m_PicGroup.GetNextPhoto(m_CurPhotoItem.m_ObjectName, false);
        if (wallItem == null)
        {
            OnClickClose();
        }
        else if (wallItem != m_CurPhotoItem)
        {
            m_CurPhotoItem = wallItem;
            RefreshPhoto();
        }
    }

    public void OnGONextPage()
    {
        PhotoWallItem wallItem = m_PicGroup.GetNextPhoto(m_CurPhotoItem.m_ObjectName, true);
        // Getting the same item back means the wall has one photo, so nothing is reloaded.
        if (wallItem != m_CurPhotoItem)
        {
            m_CurPhotoItem = wallItem;
            RefreshPhoto();
        }
    }

    public void OnClickShare()
    {
        // The capture overlay is shown only while the UI camera image is taken, and is hidden
        // again at the end of this method.
        m_CapturePhotoShot.SetActive(true);
        m_CaptureRawImage.texture = m_RawImage.texture;
        m_Logo.sprite = m_LogoImages[0];
        m_Logo.SetNativeSize();

        System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
        list.Add(UIManager.uimanager.UICamera);
        CaptureData.CaptureImage(list);
        ShareLogic.Instance.EPShareType = Protocols.EPlayerShareType.Photo;
        CommonUI.Instance.ShareControl.ShowUI(null, EShareType.SharePhoto, true);
        m_CapturePhotoShot.SetActive(false);
    }

    public void OnClickDelete()
    {
        // A head photo is refused with a tip; other photos need yes/no confirmation before
        // DeletePic runs.
        if (m_CurPhotoItem.m_PhotoType == EPhotoType.Face)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("PhotoWall_DeleteError"), string.Empty));
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("PhotoWall_DeleteConfirm"), string.Empty),DeletePic);
        }
    }

    void DeletePic()
    {
        // The item is removed from the group first, so the page step that follows moves to a
        // remaining neighbour or closes.
        m_PicGroup.OnHandleRemovePic(m_CurPhotoItem);
        OnGOPrePage();
    }

    public  void  OnClickSetPhotoHead()
    {
        if (m_CurPhotoItem.m_PhotoType == EPhotoType.PersonalPhotoWall)
        {
            m_SetHeadPhotoCoroutine = StartCoroutine(SetPhotoHead());
        }
    }

    IEnumerator  SetPhotoHead()
    {
        m_ClickMask.SetActive(true);
        // Order matters: any current head photo is moved back to the wall before the chosen photo
        // is copied into the face folder.
        IEnumerator itor = RemoveHeadPhoto();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = SetHeadPhoto();
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The item is marked as head photo only when the copy succeeded; the buttons and the event
        // are refreshed either way.
        if (m_HeadPhotoCopied)
        {
            m_PicGroup.SetHeadPhoto(m_CurPhotoItem,true);
        }
        RefreshBtnStatus(m_CurPhotoItem);
        EventManager.BroadcastL2UEvent("U2U_Role_ChangeFaceImage", MessengerMode.DONT_REQUIRE_LISTENER);

        m_ClickMask.SetActive(false);
    }

    public void OnClickCancelPhotoHead()
    {
        if (m_CurPhotoItem.m_PhotoType == EPhotoType.Face)
        {
            m_CancelHeadPhotoCoroutine = StartCoroutine(CancelPhotoHead());
        }
    }

    IEnumerator  CancelPhotoHead()
    {
        m_ClickMask.SetActive(true);

        // Passing the current item lets RemoveHeadPhoto give it the name of its wall copy.
        IEnumerator itor = RemoveHeadPhoto(m_CurPhotoItem);
        while (itor.MoveNext())
        {
            yield return null;
        }

        // The item is shown as a normal wall photo again, and its buttons switch back to the
        // set-head option.
        m_CurPhotoItem.m_PhotoType = EPhotoType.PersonalPhotoWall;
        m_CurPhotoItem.RefreshHeadFlag();
        RefreshBtnStatus(m_CurPhotoItem);
        EventManager.BroadcastL2UEvent("U2U_Role_ChangeFaceImage", MessengerMode.DONT_REQUIRE_LISTENER);

        m_ClickMask.SetActive(false);
    }

    public void OnClickClose()
    {
        // A head-photo chain stopped here leaves m_ClickMask on; InitPicView hides the mask on the
        // next open.
        m_CurPhotoItem = null;
        m_PicGroup = null;
        m_RoleId = 0;
        this.gameObject.SetActive(false);

        if (m_CancelHeadPhotoCoroutine != null)
        {
            StopCoroutine(m_CancelHeadPhotoCoroutine);
            m_CancelHeadPhotoCoroutine = null;
        }

        if (m_SetHeadPhotoCoroutine != null)
        {
            StopCoroutine(m_SetHeadPhotoCoroutine);
            m_SetHeadPhotoCoroutine = null;
        }

        if (m_ShowBigPhotoCoroutine != null)
        {
            StopCoroutine(m_ShowBigPhotoCoroutine);
            m_ShowBigPhotoCoroutine = null;
        }
    }

    IEnumerator SetHeadPhoto()
    {
        //copy
        string sourceObjectName = m_RoleId + "/" + (int)m_CurPhotoItem.m_PhotoType + "/" + m_CurPhotoItem.m_ObjectName;
        // Rename gives the Face-type name that the copy is stored under.
        string desObjectName = PhotoInfo.Rename(m_CurPhotoItem.m_ObjectName, EPhotoType.Face);
        OSSPhotoLoader ossCopyObject = OSSPhotoLoader.UploadPhoto(desObjectName, LoginLogic.loginLogic.ServerZoneId);
        // No bytes are sent; the source key built from role, type number and name names the
        // existing object to copy.
        IEnumerator itor = ossCopyObject.UploadPhoto(null, EPhotoType.Face, m_RoleId, sourceObjectName);
        while (itor.MoveNext())
        {
            yield return null;
        }

        m_HeadPhotoCopied = ossCopyObject.m_Sucessed;
        //delete
        if (ossCopyObject.m_Sucessed)
        {
            OSSPhotoLoader removePhotoLoader = OSSPhotoLoader.RemovePhotoLoader(m_CurPhotoItem.m_PhotoType, m_CurPhotoItem.m_ObjectName, m_RoleId, LoginLogic.loginLogic.ServerZoneId);
            itor = removePhotoLoader.RemovePhoto();
            while (itor.MoveNext())
            {
                yield return null;
            }
            removePhotoLoader.RelaseLoader();
            m_CurPhotoItem.m_ObjectName = desObjectName;
        }
        ossCopyObject.RelaseLoader();
    }  

    /// <summary>
    /// Moves the current head photo, if there is one, back to the wall. It lists the face folder,
    /// copies the first entry to a wall-type name and, on success, deletes the face original. An
    /// item passed in is renamed to the wall copy.
    /// </summary>
    IEnumerator RemoveHeadPhoto(PhotoWallItem wallItem = null)
    {
        OSSPhotoLoader getPhotoLoader = OSSPhotoLoader.GetPhotoList(m_RoleId, EPhotoType.Face, LoginLogic.loginLogic.ServerZoneId);
        IEnumerator itor = getPhotoLoader.GetPhotoList();
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (getPhotoLoader.m_Sucessed && getPhotoLoader.m_PhotoListResult.PictureCount > 0)
        {
            // picturePaths supplies the copy source, as sourceObjectName does in SetHeadPhoto;
            // pictureNameList supplies the bare name for Rename and the delete.
            string objectName = getPhotoLoader.m_PhotoListResult.picturePaths[0];
            string desObjectName = PhotoInfo.Rename(getPhotoLoader.m_PhotoListResult.pictureNameList[0],EPhotoType.PersonalPhotoWall);
            OSSPhotoLoader ossCopyObject = OSSPhotoLoader.UploadPhoto(desObjectName, LoginLogic.loginLogic.ServerZoneId);
            itor = ossCopyObject.UploadPhoto(null, EPhotoType.PersonalPhotoWall, m_RoleId, objectName);
            while (itor.MoveNext())
            {
                yield return null;
            }
            if (ossCopyObject.m_Sucessed)
            {
                if (wallItem != null)
                {
                    wallItem.m_ObjectName = desObjectName;
                }
                // Extra face photos are only logged; just the first is moved and deleted.
                if (getPhotoLoader.m_PhotoListResult.PictureCount > 1)
                {
                    Debug.LogError("head photo is too much!!!" + getPhotoLoader.m_PhotoListResult.PictureCount);
                }
                OSSPhotoLoader removePhotoLoader = OSSPhotoLoader.RemovePhotoLoader(EPhotoType.Face, getPhotoLoader.m_PhotoListResult.pictureNameList[0], m_RoleId, LoginLogic.loginLogic.ServerZoneId);
                itor = removePhotoLoader.RemovePhoto();
                while (itor.MoveNext())
                {
                    yield return null;
                }
                removePhotoLoader.RelaseLoader();
            }
            getPhotoLoader.RelaseLoader();
        }
    }
}
