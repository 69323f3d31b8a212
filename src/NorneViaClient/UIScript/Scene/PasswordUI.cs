/*
 * A password prompt for joining a scene: ShowUI remembers the scene id, and submitting either
 * rejects a password longer than six characters with a tip or sends a join request carrying it.
 * The prompt is cleared and hidden after every submit or cancel.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
public class PasswordUI : MonoBehaviour {
    [SerializeField] InputField m_PasswordInput;

    private int m_SceneId;

    public void ShowUI(int sceneId)
    {
        this.m_SceneId = sceneId;
        gameObject.SetActive(true);
    }
    public void OnClickSubmitPassword()
    {
        if (m_PasswordInput.text.Length > 6)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
            SystemTips.GetTipsContent("ScenePwdIsTooLong"),
            string.Empty, null), null);
        }
        else
        {
            SceneLogic.Instance.PlayerJoinSceneReq(m_SceneId, m_PasswordInput.text, 4);
        }
        // Runs on both branches, so an overlong entry also closes the prompt and the player must
        // reopen it to retry.
        HideUI();
    }
    public void OnClickCancelPassword()
    {
        HideUI();
    }

    /// <summary>
    /// Resets the field and the scene id so a later ShowUI starts empty.
    /// </summary>
    private void HideUI()
    {
        m_PasswordInput.text = string.Empty;
        m_SceneId = 0;
        gameObject.SetActive(false);
    }

}
