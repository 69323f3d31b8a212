/*
 * A detail popup that shows a text passed in by VipFairyControl and hides itself when closed.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class VipSpecialInforWnd : MonoBehaviour
{
    [SerializeField]
    private Text m_Infor;

    public void RefreshUI(string str)
    {
        m_Infor.text = str;
    }

    public void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    public void OnClickClose()
    {
        SetViewVisible(false);
    }
}
