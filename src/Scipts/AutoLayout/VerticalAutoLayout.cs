/*
 * Single-column layout that stacks elements downward from the top padding at x 0, with a per-gap
 * space from m_Spaces. Height is the distance down to the bottom padding, and width is the widest
 * element, computed on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class VerticalAutoLayout : BaseAutoLayout
{
    [SerializeField]
    float m_TopPadding;  //顶部填充
    [SerializeField]
    float m_BottomPadding;  //底部填充
    [SerializeField]
    List<float> m_Spaces;  //子控件之间的间距

    public override void RefreshLayout()
    {
        base.RefreshLayout();
        // One space per gap is required; otherwise elements are refreshed but not moved, as always
        // happens with an empty list.
        if (m_Spaces.Count != ElemList.Count - 1)
        {
            Debug.LogError("Space not set !");
            return;
        }
        float bottomPos = -m_TopPadding;
        for (int i = 0; i < ElemList.Count; i++)
        {
            VerticalAutoLayoutElem elem = ElemList[i] as VerticalAutoLayoutElem;
            RectTransform rectTran = elem.GetComponent<RectTransform>();
            rectTran.anchoredPosition3D = new Vector3(0, bottomPos, 0);
            bottomPos -= elem.GetHeight();
            if (i == ElemList.Count - 1) bottomPos -= m_BottomPadding;
            else bottomPos -= m_Spaces[i];
            // Rewritten on every pass, so only the last value, which includes the bottom padding,
            // counts. Example: top 5, heights 30 and 20, space 4 and bottom 6 give positions -5
            // and -39 and Height 65.
            Height = Mathf.Abs(bottomPos);
        }
    }

    public override float GetWidth()
    {
        float width = 0;
        for (int i = 0; i < ElemList.Count; i++)
        {
            if (width < ElemList[i].GetWidth())  //取最大的格子宽度作为容器宽度
            {
                width = ElemList[i].GetWidth();
            }
        }
        return width;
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
        // Drops the gap above the removed element, or the gap below it for index 0.
        if (m_Spaces.Count != 0) m_Spaces.RemoveAt(index > 0 ? index - 1 : 0);  //去掉该格子与前一格子之间的间距
        base.RemoveElem(index);
    }
}
