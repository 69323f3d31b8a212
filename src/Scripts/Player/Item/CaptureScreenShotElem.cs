/*
 * Shows a capture-and-share button with a reward dot. On start it asks the server whether the
 * assigned share type can still earn a reward, and the relayed reply sets the dot. Clicking
 * captures the main and UI cameras with the logo visible, records the share type in ShareLogic and
 * opens the photo share panel.
 */
using StaticData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 截图分享按钮元素
/// </summary>
public class CaptureScreenShotElem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_RewardIcon;
    [SerializeField]
    private GameObject m_LogoGameObject;

    public Button m_Btn;
    Transform m_RoleCameTLDock;
    Transform m_RoleCamBRDock;
    List<Camera> m_SharePhotoCamera = new List<Camera>();

	Protocols.EPlayerShareType m_EPShareType;
	/// <summary>
	/// Must be called before Start, which sends the state request with this type.
	/// </summary>
	public void InitType(Protocols.EPlayerShareType shareType){
		m_EPShareType = shareType;
	}

	private void OnEnable()
	{
		EventManager.AddL2UEventListener<Protocols.PlayerGetShareTypeStateRsp>("L2U_PlayerGetShareTypeStateRsp", HandlePlayerGetShareTypeStateRsp);
	}
	private void OnDisable()
	{
		EventManager.RemoveL2UEventListener<Protocols.PlayerGetShareTypeStateRsp>("L2U_PlayerGetShareTypeStateRsp", HandlePlayerGetShareTypeStateRsp);
	}

    void Start()
    {
        m_SharePhotoCamera.Add(Camera.main);
        m_SharePhotoCamera.Add(UIManager.uimanager.UICamera);
        m_LogoGameObject.SetActive(false);

		//获取分享状态
		Protocols.PlayerGetShareTypeStateReq req = new Protocols.PlayerGetShareTypeStateReq();
		req.shareType = m_EPShareType;
		ClientNet.SendMessage(req);
		NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_PLAYER_GET_SHARETYPE_STATE_RSP);
        // 红点默认关闭
        m_RewardIcon.SetActive(false);
    }

	//界面上是否显示红点
	private void HandlePlayerGetShareTypeStateRsp(Protocols.PlayerGetShareTypeStateRsp rsp)
	{
		m_RewardIcon.SetActive(rsp.canReward);
	}

    public void OnClickCaptureToShareBtn()
    {
        // The logo is shown only for the capture call and hidden right after it.
        m_LogoGameObject.SetActive(true);
        CaptureData.CaptureImage(m_SharePhotoCamera);
		// Set before ShowUI because the photo panel reads the type from ShareLogic when it
		// initialises.
		ShareLogic.Instance.EPShareType = m_EPShareType;
		CommonUI.Instance.ShareControl.ShowUI(null, EShareType.SharePhoto, true);
        m_LogoGameObject.SetActive(false);
    }
}
