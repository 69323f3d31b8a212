/*
 * Single-row layout that places elements left to right at y 0, with a separate gap from m_Spaces
 * after each element but the last. Width runs from the left padding to the right padding, and
 * height is the tallest element, computed on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalAutoLayout : BaseAutoLayout
{
    [SerializeField]
    float m_LeftPadding;  //左边填充
    [SerializeField]
    float m_RightPadding;  //右边填充
    [SerializeField]
    List<float> m_Spaces;

    public override void RefreshLayout()
    {
        base.RefreshLayout();
        // m_Spaces must hold one entry per gap; otherwise elements are refreshed but not moved,
        // and with no elements this check always fails.
        if (m_Spaces.Count != ElemList.Count - 1)
        {
            Debug.LogError("Space not set !");
            return;
        }

        float leftPos = m_LeftPadding;
        for (int i = 0; i < ElemList.Count; i++)
        {
            HorizontalAutoLayoutElem elem = ElemList[i] as HorizontalAutoLayoutElem;
            RectTransform rectTran = elem.GetComponent<RectTransform>();
            rectTran.anchoredPosition3D = new Vector3(leftPos, 0, 0);
            leftPos += elem.GetWidth();
            if (i == ElemList.Count - 1) leftPos += m_RightPadding;
            else leftPos += m_Spaces[i];
        }
        // Example: left padding 5, widths 30 and 20, space 4 and right padding 6 place the
        // elements at 5 and 39 and give Width 65.
        Width = leftPos;
    }

    public override float GetHeight()
    {
        float height = 0;
        for (int i = 0; i < ElemList.Count; i++)
        {
            if (height < ElemList[i].GetHeight())  //取最大的格子高度作为容器高度
            {
                height = ElemList[i].GetHeight();
            }
        }
        return height;
    }

    public override void AddElem(BaseAutoLayoutElem elem)
    {
        AddElem(elem, 0);
    }

    public void AddElem(BaseAutoLayoutElem elem, float space)
    {
        if (ElemList.Count != 0) m_Spaces.Add(space);
        base.AddElem(elem);
    }

    public override void RemoveElem(int index)
    {
        // Removes the gap before the element; index 0 drops the gap after the first element
        // instead.
        if (m_Spaces.Count != 0) m_Spaces.RemoveAt(index > 0 ? index - 1 : 0);  //去掉该格子与前一格子之间的间距
        base.RemoveElem(index);
    }
}
