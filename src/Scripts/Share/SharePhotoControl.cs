/*
 * Prepares the captured photo for sharing. InitPhotoShot, started by ShareControl, copies the
 * share type and file name and builds the large photo's path. It loads and shows the photo when it
 * exists locally, and shows the platform button only on the matching platform ID. Share buttons
 * pass that path and a type-based text to ShareLogic, and Free releases the loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// 分享图片处理
/// </summary>
public class SharePhotoControl : MonoBehaviour
{
    [SerializeField]
    RawImage m_PhotoTexture;
	[SerializeField]
	public Button m_MOMOBtn;

    PhotoFtpLoader m_PhotoFtpLoader;
    string m_FileName;
	Protocols.EPlayerShareType type;
    string m_WholeFileName;

    public IEnumerator InitPhotoShot(object uiData)
    {
		type = ShareLogic.Instance.EPShareType;
        m_FileName = CaptureData.capturedata.m_FileName;
        // Example: relative path "shots" and file "a" give "shots/a_Big" followed by the photo
        // extension.
        m_WholeFileName = CaptureData.capturedata.m_RelativePath + "/" + m_FileName + "_" + EPhotoSize.Big.ToString() + GlobalDefine.PHOTO_EXTENSION;
        m_PhotoTexture.gameObject.SetActive(false);
        IEnumerator itor = null;
        if (PhotoFtpLoader.JudgeHasTextureLocal(m_FileName, CaptureData.capturedata.m_RelativePath, EPhotoSize.Big))
        {
            m_PhotoFtpLoader = PhotoFtpLoader.LoadPhoto(m_FileName, CaptureData.capturedata.m_RelativePath, EPhotoSize.Big);
            itor = m_PhotoFtpLoader.LoadTextureLocal();
        }
        // Steps the local load by hand, yielding one frame per step. When no local copy exists,
        // the loop is skipped and the texture stays null.
        while (itor != null && itor.MoveNext())
        {
            yield return null;
        }

        m_PhotoTexture.texture = itor != null ? m_PhotoFtpLoader.m_PhotoInfo.Texture : null;
        if (m_PhotoTexture.texture != null)
        {
            m_PhotoTexture.gameObject.SetActive(true);
        }

		//专属于陌陌 ====================================================
		if (PCommonLogic.PlatformID == Protocols.EPID.MOMO) {
			m_MOMOBtn.gameObject.SetActive (true);
		} else {
			m_MOMOBtn.gameObject.SetActive (false);
		}
    }

    #region 分享命令包装
    /// <summary>
    /// 分享到陌陌大厅
    /// </summary>
    public void OnClickShareToMoMoBtn()
    {
		//要求只有实名用户才能分享
        if (LoginLogic.loginLogic.MMUseData.UserType == EMMUserType.NormalUser)
        {
            // Only a normal user type calls the platform method. Any other type gets a tip and the
            // share panel closes.
            PCommonLogic.CallPlatformMethod("shareFeedByApi", new string[] { GetContentByScenes(), m_WholeFileName });
        }
        else
        {
			//如果是游客，弹出绑定提示信息
			CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("BindGuestCanNotShare"),false);
            CommonUI.Instance.ShareControl.HideUI();
        }
    }
    /// <summary>
    /// 分享到QQ
    /// </summary>
    public void OnClickShareToQQBtn()
    {

        SharePhoto(0);
    }
    /// <summary>
    /// 分享到微信
    /// </summary>
    public void OnClickShareToWeChatBtn()
    {
		SharePhoto(2);
    }
    /// <summary>
    /// 分享图片
    /// </summary>
    private void SharePhoto(byte platForm)
    {
		LoadingControl.ShowLoading (false);
		Debug.Log(m_WholeFileName);
		Debug.Log(GetContentByScenes());
		Debug.Log(platForm);
		Debug.Log(type);
		// The platform byte travels as a decimal string, e.g. 2 becomes "2".
		ShareLogic.Instance.SharePhoto(m_WholeFileName, GetContentByScenes(), platForm.ToString(),type);
    }

    #endregion

    #region 分享参数获取
    /// <summary>
    /// 根据不同界面获取不同的分享参数
    /// </summary>
    /// <returns></returns>
    private string GetContentByScenes()
    {
		// The text comes from tip key "PlayerShareType_" plus the type name, e.g. World gives
		// "PlayerShareType_World".
		string str = SystemTips.GetTipsContent("PlayerShareType_"+type.ToString());
		return str;
    }
    #endregion

	public void Free(){
		if(m_PhotoFtpLoader != null){
			m_PhotoFtpLoader.RelaseLoader();
			m_PhotoFtpLoader = null;
		}
	}
}
