/*
 * Puts one dance-group notice message into its text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class DGNotesInfoElem : MonoBehaviour {

    [SerializeField]
    Text m_MessageText;

    public void InitDGNotesInfo(string info)
    {
        m_MessageText.text = info;
    }
}
