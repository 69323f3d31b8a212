/*
 * Marks one photo wall type button; PhotoWallInfoView calls OnSelectChangeUI to show its highlight
 * only when its CurPhotoType is the wall being shown.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class PhotoWallTypeInfo : MonoBehaviour
{
    public EPhotoType CurPhotoType;

    /// <summary>
    /// 选中状态特效
    /// </summary>
    [SerializeField]
    private Image m_SelectedImg;

    /// <summary>
    /// 选中后状态发送变化
    /// </summary>
    /// <param name="isSelect"></param>
    public void OnSelectChangeUI(bool isSelect)
    {
        m_SelectedImg.gameObject.SetActive(isSelect);
    }
}
