/*
 * Runs the password prompt for joining a wedding room. OnPrepareShow clears the field, keeps the
 * scene id and opens the prompt. OnJoinWeddingRoomWithPW checks the input and sends the join
 * request for that id. The prompt closes after every attempt, whether a request went out or a tip
 * was shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordUIControl : MonoBehaviour 
{
    [SerializeField]   InputField m_InputPassword;
    [SerializeField]   WeddingHallControl m_WeddingHallControl;

    int m_SceneId;

    public void  OnPrepareShow(int sceneId)
    {
        m_InputPassword.text = string.Empty;
        m_SceneId = sceneId;
        gameObject.SetActive(true);
    }

    
    public void OnJoinWeddingRoomWithPW()
    {
        // Empty input still sends a join request with an empty password. Non-empty input must pass
        // IsNumStr and be at most 6 characters, so a 7-character entry only shows the too-long
        // tip.
        if (m_InputPassword.text.Length > 0)
        {
            if (GlobalFunc.IsNumStr(m_InputPassword.text))
            {
                if (m_InputPassword.text.Length <= 6)
                {
                    SceneLogic.Instance.PlayerJoinSceneReq(m_SceneId, m_InputPassword.text);
                }
                else
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdIsTooLong"), string.Empty, null), null);
                }
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdInvalid"), string.Empty, null), null);
            }

           
        }
        else
        {
            SceneLogic.Instance.PlayerJoinSceneReq(m_SceneId, m_InputPassword.text);
        }

        gameObject.SetActive(false);

    }

    
    public void OnCancelJoinWeddingRoom()
    {
        gameObject.SetActive(false);
    }
    
    void OnDisable()
    {
        m_InputPassword.text = string.Empty;
    }
}
