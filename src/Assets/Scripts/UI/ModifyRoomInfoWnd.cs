/*
 * Edits the current room's name and password. OnShow copies both from WaitRoomLogic and disables
 * the guide. OnAffirmChange validates the input and sends the change through SceneLogic, and Hide
 * clears the fields and re-enables the guide.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ModifyRoomInfoWnd : MonoBehaviour
{
    [SerializeField]
    private InputField m_RoomName;
    [SerializeField]
    private InputField m_RoomPassWord;

    public void OnShow()
    {
        m_RoomName.text = WaitRoomLogic.waitRoomlogic.BriefInfo.sceneName;
        m_RoomPassWord.text = WaitRoomLogic.waitRoomlogic.PassWord;
        gameObject.SetActive(true);

        EventManager.BroadcastU2UEvent<bool>("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnCancelChange()
    {
        Hide(); 
    }

    public void OnAffirmChange()
    {
        string sceneName = m_RoomName.text;
        string pwd = m_RoomPassWord.text;

        // Names longer than 16 characters are refused; Length counts UTF-16 code units.
        int sceneNameLength = sceneName.Length;
        if (sceneNameLength > 16)//invald
        {
 
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("SceneNameIsTooLong"), string.Empty, null));
            return;
        }
         //check the length and Valid of the pwd
        if(pwd.Length == 0)
        {
            // An empty password is sent without the other password checks.
            SceneLogic.Instance.PlayerChangeSceneBriefInfoReq(sceneName, pwd);
            Hide();
            return;
        }
        // A non-empty password must pass IsNumStr and be at most 6 characters long; e.g. a
        // 7-character password that passes IsNumStr is still refused as too long.
        if(!GlobalFunc.IsNumStr(pwd))
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdInvalid"), string.Empty, null));
            return;
        }
        if (pwd.Length > 6)//invalid
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdIsTooLong"), string.Empty, null));
            return;
        }
        SceneLogic.Instance.PlayerChangeSceneBriefInfoReq(sceneName, pwd);
        Hide();
    }

    /// <summary>
    /// Called only after a successful send or a cancel, so a refused entry leaves the window open
    /// for correction.
    /// </summary>
    void Hide()
    {
        m_RoomName.text = string.Empty;
        m_RoomPassWord.text = string.Empty;
        gameObject.SetActive(false);

        EventManager.BroadcastU2UEvent<bool>("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
