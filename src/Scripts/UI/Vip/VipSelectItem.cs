/*
 * Holds one card option's display text and the item id that VipOpenControl matches against its
 * card list.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class VipSelectItem : MonoBehaviour
{
    [SerializeField]
    private Text m_NameTxt = null;
    private int m_Id;

    public Text NameTxt
    {
        get { return m_NameTxt; }
        set { m_NameTxt = value; }
    }

    public int id
    {
        get { return m_Id; }
        set { m_Id = value; }
    }

    public void SetText(string name)
    {
        m_NameTxt.text = name;
    }
}
