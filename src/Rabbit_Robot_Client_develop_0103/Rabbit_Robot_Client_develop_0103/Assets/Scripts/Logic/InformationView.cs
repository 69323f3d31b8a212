/*
 * Information popup that brings itself to the front, fills its text from SystemTips and sizes its
 * content to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InformationView : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private RectTransform m_Content;


    public void ShowView()
    {
        transform.SetAsLastSibling();
        m_Text.text = SystemTips.GetInformationTip();
        // The content height follows the text's preferred height, so it must be read after the
        // text is assigned.
        m_Content.sizeDelta = new Vector2(-235.5f, m_Text.preferredHeight);
        SetViewVisible(true);
    }

    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }


    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
