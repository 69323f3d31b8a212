/*
 * Shared tip view that can be moved under any transform and later returned to the CommonUI root.
 * AttachTo reparents it and resets its local position and scale, and it can move the view last
 * among its siblings so it draws on top. ShowUI attaches only when a parent is given, while Free
 * moves the view back under CommonUI and hides it.
 */
using UnityEngine;

public class BuffTips : MonoBehaviour, IStaticAttachedCommonUI
{
    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top)
        {
            transform.SetAsLastSibling();
        }
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void Free()
    {
        Transform curTran = CommonUI.Instance.GetTransform();
        if (transform.parent != curTran)
        {
            transform.SetParent(curTran);
        }
        gameObject.SetActive(false);
    }
}
