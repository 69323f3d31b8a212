/*
 * Base container that keeps an inspector-set element list and asks each non-null element to
 * recompute its size on every refresh. It refreshes once at Start and again after each add or
 * remove. Subclasses extend RefreshLayout to position elements and set Width and Height, which
 * stay 0 here.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BaseAutoLayout : MonoBehaviour
{
    [SerializeField]
    List<BaseAutoLayoutElem> m_ElemList;
    protected float Width { get; set; }
    protected float Height { get; set; }

    protected List<BaseAutoLayoutElem> ElemList
    {
        get { return m_ElemList; }
    }

    public virtual void RefreshLayout()
    {
        if (m_ElemList != null)
        {
            for (int i = 0; i < m_ElemList.Count; i++)
            {
                BaseAutoLayoutElem elem = m_ElemList[i];
                if (elem != null) elem.RefreshElem();
            }
        }
    }

    public virtual void AddElem(BaseAutoLayoutElem elem)
    {
        m_ElemList.Add(elem);
        RefreshLayout();
    }

    public virtual void RemoveElem(BaseAutoLayoutElem elem)
    {
        // Goes through the index overload so subclass overrides of it also run; an element not in
        // the list is ignored.
        int index = m_ElemList.IndexOf(elem);
        if (index >= 0) RemoveElem(index);
    }

    public virtual void RemoveElem(int index)
    {
        m_ElemList.RemoveAt(index);
        RefreshLayout();
    }
	
    public virtual float GetWidth()
    {
        return Width;
    }

    public virtual float GetHeight()
    {
        return Height;
    }

    protected virtual void Start()
    {
        RefreshLayout();
    }
}
