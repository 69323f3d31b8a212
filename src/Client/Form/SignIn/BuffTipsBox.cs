/*
 * Shows a tip panel for the sign-in mood the player picked. RefreshUI fills the title, mood and
 * buff texts from localized tips. It then starts a coroutine that waits for the "biaoqing" atlas
 * and sets the mood icon from it. The loaded atlas is kept so that OnDestroy can release it. The
 * OK button hides the panel and triggers the sign-in close guide step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using StaticData;

public class BuffTipsBox : MonoBehaviour
{
    [SerializeField]
    private Image m_MoodImg;

    [SerializeField]
    private Text m_MoodTxt;

    [SerializeField]
    private Text m_BuffTxt;

    [SerializeField]
    private RectTransform m_BtnOk;

    [SerializeField]
    private Text m_Title;

    public RectTransform BtnOK
    {
        get { return m_BtnOk; }
    }

    private AtlasLoader m_atlasLoader;

    /// <summary>
    /// Set by RefreshUI before the icon coroutine starts; LoadIcon reads its Icon name once the
    /// atlas is ready.
    /// </summary>
    private SignInMoodStaticData m_SignInMoodStaticData;

    void OnDestroy()
    {
        if (m_atlasLoader != null)
        {
            m_atlasLoader.ReleaseAtlas();
        }
    }

    public void RefreshUI(SignInMoodStaticData data, string buffStr)
    {
        m_SignInMoodStaticData = data;
        m_Title.text = SystemTips.GetTipsContent("TipsBox_SystemTipsTitle");
        m_MoodTxt.text = SystemTips.GetTipsContent("SignIn_SelectMoodTxt", data.Name);
        m_BuffTxt.text = SystemTips.GetTipsContent("SignIn_BuffDesc", buffStr);
        // The coroutine runs on GameMain.maingame rather than on this object, so deactivating the
        // panel does not stop it.
        GameMain.maingame.StartCoroutine(LoadIcon());
    }

    public void OnClickOKBtn()
    {
        this.SetViewVisible(false);
        GuideData.Instance.Trigger(EGuideStep.SignIn_SignInClose);
    }

    public void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    private IEnumerator LoadIcon()
    {
        AtlasLoader loader = AtlasLoader.LoadAtlas("biaoqing");
        while (!loader.AssetReady)
        {
            yield return null;
        }
        if (loader != null)
        {
            // This is the only place the field is set, so OnDestroy releases nothing until an
            // atlas has finished loading.
            m_atlasLoader = loader;
            Sprite spr = loader.GetSprite(m_SignInMoodStaticData.Icon);
            if (spr != null)
            {
                m_MoodImg.sprite = spr;
            }
            else
            {
                Debug.LogError("have not find the atlas:" + m_SignInMoodStaticData.Icon + " from biaoqing.ats");
            }
        }
    }
}
