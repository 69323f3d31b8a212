/*
 * Base layout element: the container calls RefreshElem, subclasses set Width and Height there, and
 * the container then reads them through GetWidth and GetHeight; the RectTransform is looked up
 * once and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseAutoLayoutElem : MonoBehaviour
{
    [SerializeField]
    EAutoLayoutElemType m_ElemType;

    private RectTransform m_RectTran;
    protected float Width { get; set; }
    protected float Height { get; set; }

    protected RectTransform MyRectTran
    {
        get
        {
            if (m_RectTran == null) m_RectTran = GetComponent<RectTransform>();
            return m_RectTran;
        }
    }

    protected EAutoLayoutElemType ElemType
    {
        get { return m_ElemType; }
    }

    public virtual void RefreshElem()
    {

    }

    public virtual float GetWidth()
    {
        return Width;
    }

    public virtual float GetHeight()
    {
        return Height;
    }
}
