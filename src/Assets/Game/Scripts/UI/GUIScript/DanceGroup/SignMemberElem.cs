/*
 * Fills one row of the dance group activity sign-in member list from a DGActivitySignInMemberBody,
 * and frees its face image when the row is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class SignMemberElem : MonoBehaviour {
	[SerializeField]
	FaceItem m_FaceItem;
	[SerializeField]
	Text m_MemberName;
	[SerializeField]
	Text m_MemberLevel;
	[SerializeField]
	Text m_StatusName;
	[SerializeField]
	Text m_JobName;
	[SerializeField]
	Image m_MemberVip;
	[SerializeField]
	Image m_Sex;
	[SerializeField]
	Image m_isOnline;
	[SerializeField]
	Sprite m_SelfSprite;
	[SerializeField]
	Sprite m_OtherAprite;
	[SerializeField]
	Color m_PinkColor;
	[SerializeField]
	Color m_BuleColor;
	[SerializeField]
	GameObject m_SignLogo;
	public Protocols.DGActivitySignInMemberBody MemberInfo
	{
		get;
		set;
	}
	public void InitMemberElem(Protocols.DGActivitySignInMemberBody memberInfo)
	{
		// Each call starts from the other-member sprite and the m_PinkColor outline, then switches
		// to m_SelfSprite and m_BuleColor for the local player. This way reused rows never keep
		// the self style.
		GetComponent<Image>().sprite = m_OtherAprite;
		m_MemberName.GetComponent<Outline>().effectColor = m_PinkColor;
		if(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == memberInfo.MemberInfo.id){
			GetComponent<Image>().sprite = m_SelfSprite;
			m_MemberName.GetComponent<Outline>().effectColor = m_BuleColor;
		}
		this.MemberInfo = memberInfo;
		m_MemberName.text = memberInfo.MemberInfo.name;
		m_MemberLevel.text = "lv." + memberInfo.MemberInfo.level.ToString();
		m_MemberVip.sprite = CommonUI.Instance.GetVipSmallSprite(memberInfo.MemberInfo.isVIP,memberInfo.MemberInfo.vipLevel);
		m_MemberVip.SetNativeSize();
		// The VIP sprite is set even for non-VIP members, but the icon is then hidden.
		m_MemberVip.gameObject.SetActive(memberInfo.MemberInfo.isVIP);
		//	性别
		m_Sex.sprite = CommonUI.Instance.GetSexSmallSprite(memberInfo.MemberInfo.isMale ? Protocols.ESex.Male : Protocols.ESex.Female);
		m_Sex.SetNativeSize();
	
		//show face item
		m_FaceItem.InitImageItem(memberInfo.MemberInfo.id,memberInfo.MemberInfo.isMale ? Protocols.ESex.Male : Protocols.ESex.Female);
		m_StatusName.text = memberInfo.MemberInfo.statusName;
		m_JobName.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(memberInfo.MemberInfo.job);

		// The m_isOnline image is shown when the member is offline and hidden when they are
		// online.
		if(!memberInfo.MemberInfo.isOnline){
			m_isOnline.gameObject.SetActive(true);
		}else{
			m_isOnline.gameObject.SetActive(false);
		}
		// The sign logo marks members who have already signed in.
		if(memberInfo.IsSignedIn){
			m_SignLogo.SetActive(true);
		}else{
			m_SignLogo.SetActive(false);
		}
	}

	private void OnDisable()
	{
		// Releases the face image loaded by InitImageItem each time the row is disabled;
		// InitMemberElem loads it again when the row is next filled.
		m_FaceItem.RelaseImage();	
	}
}
