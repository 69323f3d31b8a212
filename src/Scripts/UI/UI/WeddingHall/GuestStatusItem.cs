/*
 * Represents one clickable status option in the status popup. InitTemplate must run first: it
 * hides the item, parents it with a reset local position, rotation and scale, and stores the
 * owning popup. RefreshData sets the status and its label and shows the item, and a click passes
 * that status back to SelectStatus.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GuestStatusItem : MonoBehaviour
{
    [SerializeField] Text m_TxtStatus;
    
    EWeddingScenePlayerStatus m_GuestStatus;
    GuestStatusControl m_GuestStatusControl;

    public void InitTemplate(Transform pTrans, GuestStatusControl gsControl)
    {
        gameObject.SetActive(false);

        RectTransform rectTrans = GetComponent<RectTransform>();
        rectTrans.SetParent(pTrans);
        rectTrans.localPosition = Vector3.zero;
        rectTrans.localRotation = Quaternion.identity;
        rectTrans.localScale = Vector3.one;

        m_GuestStatusControl = gsControl;
    }

    public void RefreshData(EWeddingScenePlayerStatus status)
    {
        m_GuestStatus = status;
        // The key is "Wedding_" plus the enum member name, e.g. Guest gives "Wedding_Guest".
        m_TxtStatus.text =  SystemTips.GetTipsContent("Wedding_" + status.ToString() );
        gameObject.SetActive(true);
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }

    public void OnClickChangeStatus()
    {
        m_GuestStatusControl.SelectStatus(m_GuestStatus);
    }
}
