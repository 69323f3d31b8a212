/*
 * Dialog for creating a dance room: OnOKClick validates the room name and optional password, sends
 * a create-scene request and records the password on WaitRoomLogic. Show and Hide both reset the
 * inputs to the default room name and an empty password.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class CreateRoomUI : MonoBehaviour
{
    [SerializeField]
    private InputField m_RoomNameInput;
    [SerializeField]
    private InputField m_PasswordInput;

    [SerializeField]
    private DanceLobbyControl m_DanceLobbyControl;

    public void OnOKClick()
    {
        // Accepted input is a name of 1 to 16 characters and a password that is empty or digits
        // only, up to 6 long: "1234567" gets the length tip and "12a" the format tip. An empty
        // name does nothing, and the dialog hides in every case, including after an error tip.
        if (m_RoomNameInput.text.Length > 0)
        {
            if (m_RoomNameInput.text.Length <= 16)
            {
                if (m_PasswordInput.text.Length == 0)
                {
                    SceneLogic.Instance.PlayerCreateSceneReq(ESceneTypeDef.DanceScene, m_RoomNameInput.text, m_PasswordInput.text, 0);
                    WaitRoomLogic.waitRoomlogic.PassWord = m_PasswordInput.text;
                }
                else
                {
                    // Format is checked before length, so a long password that contains letters
                    // reports the format error.
                    if (GlobalFunc.IsNumStr(m_PasswordInput.text))
                    {
                        if (m_PasswordInput.text.Length <= 6)
                        {
                            SceneLogic.Instance.PlayerCreateSceneReq(ESceneTypeDef.DanceScene, m_RoomNameInput.text, m_PasswordInput.text, 0);
                            WaitRoomLogic.waitRoomlogic.PassWord = m_PasswordInput.text;
                        }
                        else
                        {
                            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Password length cannot exceed 6 characters", string.Empty, null), null, false);
                        }

                    }
                    else
                    {
                        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Password format error (only accepts numbers)", string.Empty, null), null, false);
                    }
                }
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Room Name cannot exceed 16 characters", string.Empty, null), null, false);
            }
        }
        Hide();
    }

    public void OnCancelClick()
    {
        // During the guide step that waits for the create click, cancelling asks the lobby control
        // to show the guide again.
        if (GuideData.Instance.CurrentStep == EGuideStep.CreateWaitRoom_ClickCreate)
        {
            m_DanceLobbyControl.ShowGuide();
        }
        Hide();
    }

    public void Show()
    {
        m_RoomNameInput.text = "Dance together!";
        m_PasswordInput.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        m_RoomNameInput.text = "Dance together!";
        m_PasswordInput.text = string.Empty;
        gameObject.SetActive(false);
    }
}
