/*
 * Shows one player's photo wall. RefreshView records the role id and opens the personal wall, and
 * a type button calls OnClickChangeWall to switch walls. ShowPicGroup loads only the group whose
 * type matches, hides the rest, and highlights the matching type button.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class PhotoWallInfoView : MonoBehaviour {

    //照片墙内容
    [SerializeField]
    private PicGroup[] m_PicGroups;

    //照片墙照片类型
    [SerializeField]
    private PhotoWallTypeInfo[] m_PhotoWallTypes;

    [SerializeField]
    private PersonalBoardControl m_PersonalBoardControl;

    /// <summary>
    /// RoleId 
    /// </summary>
    private ulong m_RoleId;

    public void OnClickChangeWall(PhotoWallTypeInfo wallType)
    {
        ShowPicGroup(wallType.CurPhotoType);
    }

    /// <summary>
    /// 展示照片wall
    /// </summary>
    private void ShowPicGroup(EPhotoType photoType)
    {
        // Only the matching group is loaded for m_RoleId; the others are hidden, not released.
        for (int i = 0; i < m_PicGroups.Length; i++)
        {
            if (m_PicGroups[i].m_PhotoType == photoType)
            {
                m_PicGroups[i].InitPicGroup(m_RoleId, m_PersonalBoardControl);
            }
            else
            {
                m_PicGroups[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < m_PhotoWallTypes.Length; i++)
        {
            m_PhotoWallTypes[i].OnSelectChangeUI(photoType == m_PhotoWallTypes[i].CurPhotoType);
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    /// <param name="attrData"></param>
    public void RefreshView(PlayerAttrData attrData)
    {
        m_RoleId = attrData.RoleId;
        ShowPicGroup(EPhotoType.PersonalPhotoWall);
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void ClearData()
    {
        // Releases and hides every group, whichever one was shown.
        for (int i = 0; i < m_PicGroups.Length; i++)
        {
            m_PicGroups[i].ReleaseAndHide();
        }
    }
}
