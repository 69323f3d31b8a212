/*
 * Builds and keeps the photo items shown on a player's photo wall. On its first call, or the first
 * after ReleaseAndHide, InitPicGroup starts LoadPhotoWall on the game's main behaviour. That load
 * fetches the face photo list (personal wall only) and the wall's own list, then fills at most 18
 * items. Items come from a pool of hidden ones or are cloned from a prefab, and go back to the
 * pool on removal or release. As a result, m_PhotoItemList holds the items on show in the order
 * they were added. PicAddView and PicView call back in to add, delete, mark the head photo, check
 * for duplicates and page through photos.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PicGroup : MonoBehaviour 
{
    [SerializeField]
    private PhotoWallItem m_PrePhotoWallItem;

    [SerializeField]
    private Transform m_PicGroupTrans;

    [SerializeField]
    private GameObject m_BtnAddGo;

    /// <summary>
    /// Stops a second InitPicGroup from loading the wall again; only ReleaseAndHide clears it.
    /// </summary>
    private bool m_Inited = false;
    public ulong  m_RoleId { get; set; }
    public EPhotoType m_PhotoType = EPhotoType.PersonalPhotoWall;

    /// <summary>
    /// Hidden items kept for reuse; items move between this pool and m_PhotoItemList and are not
    /// destroyed here.
    /// </summary>
    private readonly List<PhotoWallItem> m_PhotoItemPool = new List<PhotoWallItem>();
    private readonly List<PhotoWallItem> m_PhotoItemList = new List<PhotoWallItem>();
    /// <summary>
    /// Caps both the items made while loading and the adds OnClickShowPicAddView allows.
    /// </summary>
    private static int m_PhotoWallMaxNum = 18;

    public PersonalBoardControl m_PersonalBoardControl { get; set; }
    private Coroutine m_Coroutine;
    private bool m_IsSelf;

    public void InitPicGroup(ulong roleId,PersonalBoardControl personalBoardControl)
    {
        m_RoleId = roleId;
        // Only the wall's owner sees the add button; OnClickShowPicAddView and the add-button
        // placement also check this flag.
        m_IsSelf = roleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        m_BtnAddGo.SetActive(m_IsSelf);
        m_PersonalBoardControl = personalBoardControl;

        if (!m_Inited)
        {
            m_Inited = true;
            m_Coroutine = GameMain.maingame.StartCoroutine(LoadPhotoWall());
        }
        this.gameObject.SetActive(true);
    }

    private IEnumerator LoadPhotoWall()
    {
        List<string>  photoList = new List<string>();
        bool hasHeadPhoto = false;
        IEnumerator itor = null;

        if (m_PhotoType == EPhotoType.PersonalPhotoWall)
        {
            OSSPhotoLoader getPhotoLoader = OSSPhotoLoader.GetPhotoList(m_RoleId, EPhotoType.Face, LoginLogic.loginLogic.ServerZoneId);
            itor = getPhotoLoader.GetPhotoList();
            while (itor.MoveNext())
            {
                yield return null;
            }
            // Only the first face photo is kept, placed at index 0 so the loop below can mark it
            // as the head photo.
            if (getPhotoLoader.m_PhotoListResult.PictureCount > 0)
            {
                photoList.Add(getPhotoLoader.m_PhotoListResult.pictureNameList[0]);
                hasHeadPhoto = true;
            }
            getPhotoLoader.RelaseLoader();
        }
        OSSPhotoLoader photoLoader = OSSPhotoLoader.GetPhotoList(m_RoleId,m_PhotoType, LoginLogic.loginLogic.ServerZoneId);
        itor = photoLoader.GetPhotoList();
        while (itor.MoveNext())
        {
            yield return null;
        }
        // Example: one face photo plus 20 wall photos gives 21 names; items are made for indices 0
        // to 17, and indices 18 to 20 each log an error.
        photoList.AddRange(photoLoader.m_PhotoListResult.pictureNameList);
        photoLoader.RelaseLoader();

        if (photoList.Count > 0)
        {
            for (int i = 0; i < photoList.Count; i++)
            {
                if (i < m_PhotoWallMaxNum)
                {
                    PhotoWallItem wallItem = CreatePhotoWallItem();
                    // Index 0 is the head photo only when a face name was inserted first;
                    // otherwise it is an ordinary wall photo.
                    if (hasHeadPhoto && i == 0)
                    {
                        wallItem.RefreshImageItem(photoList[i], EPhotoType.Face, m_RoleId,this);
                    }
                    else
                    {
                        wallItem.RefreshImageItem(photoList[i], m_PhotoType, m_RoleId,this);
                    }
                }
                else
                {
                    Debug.LogError(m_PhotoType + " photo is too much! Num:" + photoList.Count);
                }
            }

            if (m_IsSelf)
            {
                // Keeps the add button after every photo item in the layout.
                m_BtnAddGo.transform.SetAsLastSibling();
            }
        }
    }

    PhotoWallItem CreatePhotoWallItem()
    {
        PhotoWallItem wallItem = null;
        // The oldest pooled item is reused first; only with an empty pool is a new one cloned from
        // the prefab and parented through InitTempalte.
        if (m_PhotoItemPool.Count > 0)
        {
            wallItem = m_PhotoItemPool[0];
            m_PhotoItemPool.RemoveAt(0);
        }
        else
        {
            wallItem = ((GameObject)Instantiate(m_PrePhotoWallItem.gameObject)).GetComponent<PhotoWallItem>();
            wallItem.InitTempalte(m_PicGroupTrans);
        }

        m_PhotoItemList.Add(wallItem);
        return wallItem;
    }

    public void OnHandleAddPic(string objectName)
    {
        // Called by PicAddView after an upload; the new item goes to the end of the list, so
        // paging reaches it last.
        PhotoWallItem wallItem = CreatePhotoWallItem();
        wallItem.RefreshImageItem(objectName,m_PhotoType,m_RoleId, this);
        m_BtnAddGo.transform.SetAsLastSibling();
    }

    public void OnHandleRemovePic(PhotoWallItem wallItem)
    {
        // The item leaves the list and returns to the pool at once; the server removal then runs
        // on its own coroutine.
        if (m_PhotoItemList.Contains(wallItem))
        {
            string objectName = wallItem.m_ObjectName;
            m_PhotoItemList.Remove(wallItem);
            wallItem.RelaseImage();

            wallItem.gameObject.SetActive(false);
            m_PhotoItemPool.Add(wallItem);

            OSSPhotoLoader photoLoader = OSSPhotoLoader.RemovePhotoLoader(m_PhotoType, objectName, m_RoleId, LoginLogic.loginLogic.ServerZoneId);
            GameMain.maingame.StartCoroutine(photoLoader.RemovePhoto());
        }
        else
        {
            Debug.LogError("have not found the wallitem:" +wallItem.m_ObjectName +"  in weddingroomitemlist");
        }
    }

    public void OnClickShowPicAddView()
    {
        if (m_IsSelf)
        {
            // The count includes the head photo, so a wall with a head photo holds at most 17
            // others.
            if (m_PhotoItemList.Count < m_PhotoWallMaxNum)
            {
                m_PersonalBoardControl.GetPicAddView().ShowPicAddView(m_RoleId, m_PhotoType, OnHandleAddPic, this);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("PhotoWall_Ceiling"), string.Empty));
            }
        }
    }

    /// <summary>
    /// 设置为头像
    /// </summary>
    public void SetHeadPhoto(PhotoWallItem wallItem,bool toHeadPhoto)
    {
        // Clearing the flag makes the item a personal wall photo, whatever type it had before.
        wallItem.m_PhotoType = toHeadPhoto ? EPhotoType.Face : EPhotoType.PersonalPhotoWall;
        wallItem.RefreshHeadFlag();

        // When one item becomes the head photo, every other item is set back to a personal wall
        // photo, so only this one keeps the Face type.
        if (toHeadPhoto)
        {
            int index = 0;
            while (index < m_PhotoItemList.Count)
            {
                if (m_PhotoItemList[index] != wallItem)
                {
                    m_PhotoItemList[index].m_PhotoType = EPhotoType.PersonalPhotoWall;
                    m_PhotoItemList[index].RefreshHeadFlag();
                }
                index++;
            }
        }
    }

    public bool HaveThisPicture(string objectName)
    {
        for (int i = 0; i < m_PhotoItemList.Count; i++)
        {
            if (m_PhotoItemList[i].m_ObjectName == objectName)
            {
                return true;
            }
        }
        return false;
    }

    public PhotoWallItem GetNextPhoto(string objectName, bool next)
    {
        // FindIndex returns -1 for an absent name; moving forward then lands on 0 and moving back
        // wraps to the last item. Example: with 5 items, forward from index 4 gives 0 and back
        // from 0 gives 4.
        int index = m_PhotoItemList.FindIndex(a => objectName == a.m_ObjectName);
        if (next)
        {
            index++;
            if (index >= m_PhotoItemList.Count)
            {
                index = 0;
            }
        }
        else
        {
            index--;
            if (index < 0)
            {
                index = m_PhotoItemList.Count - 1;
            }
        }
        // An empty list gives null, which PicView's previous-page handler uses as its signal to
        // close.
        return m_PhotoItemList.Count > 0 ? m_PhotoItemList[index] : null;
    }

    public void ReleaseAndHide()
    {
        // Stops a load still running on the main behaviour so it cannot add items after the
        // release.
        if (m_Coroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_Coroutine);
        }
        
        while (m_PhotoItemList.Count > 0)
        {
            PhotoWallItem wallItem = m_PhotoItemList[0];
            m_PhotoItemList.RemoveAt(0);
            wallItem.RelaseImage();
            wallItem.gameObject.SetActive(false);
            m_PhotoItemPool.Add(wallItem);
            // Each pooled item is moved to the end of its parent's children.
            wallItem.transform.SetAsLastSibling();
        }
        // Allows the next InitPicGroup to load the wall again.
        m_Inited = false;
    }
}
