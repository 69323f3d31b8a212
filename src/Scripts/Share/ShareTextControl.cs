/*
 * Shows a server-provided share text with its reward amount and forwards the text to the platform
 * share calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareTextControl : MonoBehaviour {
	[SerializeField]
	private Text m_Content;
	[SerializeField]
	private Text m_RewardCount;

	[SerializeField]
	private RenderTexture m_Texture;

	[SerializeField]
	public Button m_MOMOBtn;

	string m_PhotoFilePath;

    public void InitTextContent(string showText,string rewardInfo){
		m_Content.text = showText;
		m_RewardCount.text = GetRewardCount (rewardInfo);
    }

    /// <summary>
    /// 分享到陌陌大厅
    /// </summary>
    public void OnClickShareToMoMoBtn()
    {
		// Stays disabled until ShareLogic's share result callback re-enables it.
		m_MOMOBtn.interactable = false;
		if (LoginLogic.loginLogic.MMUseData.UserType == EMMUserType.NormalUser)
        {
			PCommonLogic.CallPlatformMethod("shareFeedByApi", new string[] { m_Content.text, m_PhotoFilePath });
        }
		else
		{
			CommonUI.Instance.BubbleTips.Push(string.Empty, false);
		}
    }
    /// <summary>
    /// 分享到QQ
    /// </summary>
    public void OnClickShareToQQBtn()
    {
		ShareText(0);
    }
    /// <summary>
    /// 分享到微信
    /// </summary>
    public void OnClickShareToWeChatBtn()
    {
		byte platformType = 2;
		ShareText(platformType);
    }
	private void ShareText(byte platformType)
    {
		// The platform byte is sent as a decimal string, so 2 becomes "2".
		ShareLogic.Instance.ShareText(m_PhotoFilePath,m_Content.text, platformType.ToString());
    }
	//获取奖励数量
	string GetRewardCount(string rewardInfo){
		// rewardInfo needs at least two comma-separated fields. The second is shown after a plus
		// sign, e.g. "x,50" gives "+50".
		string[] temp = rewardInfo.Split (new char[]{','});
		string count = "+"+temp [1];
		return count;
	}
}
