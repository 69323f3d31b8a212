/*
 * Shows one person's share of a red envelope: name, amount and portrait, plus a highlight when the
 * row is the main player's and a tag for the best share.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnvelopeRewardElem : MonoBehaviour {

    [SerializeField]
    Text m_ReceiverName;
    [SerializeField]
    Text m_Quantity;
    [SerializeField]
    GameObject m_BestTag;
    [SerializeField]
    Image m_Bg;
    [SerializeField]
    FaceItem m_Head;

    public void Refresh(Protocols.RedEnvelopeState info)
    {
        m_ReceiverName.text = info.openerName;
        m_Quantity.text = info.amount.ToString();
        // Refresh always hides the best tag, so ShowBesg must be called after it to mark the top
        // amount.
        m_BestTag.SetActive(false);
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == info.openerId)
        {
            m_Bg.enabled = true;
        }
        else
        {
            m_Bg.enabled = false;
        }
        m_Head.InitImageItem(info.openerId,(Protocols.ESex) info.sex);
    }

    public void ShowBesg()
    {
        m_BestTag.SetActive(true);
    }

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
