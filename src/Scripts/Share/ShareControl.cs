/*
 * Hosts the share panel, which survives scene loads and starts hidden. ShowUI picks the photo or
 * text sub-panel from the given share type, or keeps the last type when none is given, then shows
 * the panel. Free puts the panel back under a parent, resets its layout, releases the photo loader
 * and hides it.
 */
using StaticData;
using UnityEngine;
using Protocols;

/// <summary>
/// 分享控制
/// </summary>
public class ShareControl : MonoBehaviour
{
    /// <summary>
    /// 分享图片控制器
    /// </summary>
    [SerializeField]
    public SharePhotoControl m_SharePhotoCtrl;

	/// <summary>
	/// 分享文字控制器
	/// </summary>
	[SerializeField]
	public ShareTextControl m_ShareTextCtrl;
	/// <summary>
	/// 关闭按钮
	/// </summary>
	[SerializeField]
	private GameObject m_CloseBtn;

    /// <summary>
    /// 分享类型
    /// </summary>
    EShareType m_CurShareType;
    Transform m_Transform;
    RectTransform m_RectTransform;

    Transform m_PreParent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();
        gameObject.SetActive(false);
    }

    public void Free()
    {
        Transform baseT = CommonUI.Instance.GetTransform();
        // Reparenting only happens when the panel was moved off the common UI root. The previous
        // parent is used only if it is still active.
        if (m_Transform.parent != baseT)
        {
            if (m_PreParent != null && m_PreParent.gameObject.activeSelf)
            {
                m_Transform.SetParent(m_PreParent);
            }
            else
            {
                m_Transform.SetParent(baseT);
            }
            // A zero anchored position and size delta make the panel fill its parent's anchors.
            m_RectTransform.anchoredPosition3D = Vector3.zero;
            m_RectTransform.sizeDelta = Vector2.zero;
            m_Transform.localScale = Vector3.one;
        }
        m_SharePhotoCtrl.Free();

        m_PreParent = baseT;
        gameObject.SetActive(false);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
        Free();
    }

	/// <summary>
	/// GameServer发送分享信息显示到界面上显示到界面上
	/// </summary>
	public void OnHandlePlayerShareNtf(StaticData.ShareStaticData data)
	{
		if (data != null)
		{
			m_ShareTextCtrl.InitTextContent(data.ShowText,data.RewardResource);
			ShowUI(null, EShareType.ShareText, true);
		}
	}



    public void ShowUI(Transform parentTran, object uiData, bool top)
    {
        // A null type keeps the previous choice.
        if (uiData != null)
            m_CurShareType = (EShareType)uiData;
        if (m_CurShareType == EShareType.SharePhoto)
        {
            m_SharePhotoCtrl.gameObject.SetActive(true);
            // Runs on GameMain's coroutine runner, since this object stays inactive until the end
            // of ShowUI.
            GameMain.maingame.StartCoroutine(m_SharePhotoCtrl.InitPhotoShot(m_Transform.parent));

            m_ShareTextCtrl.gameObject.SetActive(false);
        }
        else if (m_CurShareType == EShareType.ShareText)
        {
			m_SharePhotoCtrl.gameObject.SetActive(false);
            m_ShareTextCtrl.gameObject.SetActive(true);
        }
        gameObject.SetActive(true);
    }
}
