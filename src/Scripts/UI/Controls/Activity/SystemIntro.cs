/*
 * Text popup: ShowView sets the text, brings the panel in front of its siblings and shows it;
 * closing only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemIntro : MonoBehaviour
{
    [SerializeField]
    private Text m_Content;

    public void ShowView(string content)
    {
        m_Content.text = content;
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        HideView();
    }
}
