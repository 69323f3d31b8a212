/*
 * Flow layout that places elements left to right from the top-left padding. It wraps to a new row
 * when an element's right edge plus right padding would exceed m_PreferredWidth. Width becomes the
 * widest row and Height covers all rows, gaps and paddings. Every element must be a
 * GridAutoLayoutElem.
 */
using UnityEngine;

public class GridAutoLayout : BaseAutoLayout
{
    [SerializeField]
    float m_TopPadding;
    [SerializeField]
    float m_BottomPadding;

    [SerializeField]
    float m_LeftPadding;
    [SerializeField]
    float m_RightPadding;
    [SerializeField]
    float m_HSpace;  //水平（横向）方向间距
    [SerializeField]
    float m_VSpace;  //垂直（纵向）方向间距
    [SerializeField]
    float m_PreferredWidth;

    public override void RefreshLayout()
    {
        // Elements are refreshed first so the sizes used below are current.
        base.RefreshLayout();
        if (ElemList.Count > 0)
        {
            float leftPos = m_LeftPadding;
            float bottomPos = -m_TopPadding;
            Width = 0;
            float elemMaxHeigth = ElemList[0].GetHeight();
            for (int i = 0; i < ElemList.Count; i++)
            {
                GridAutoLayoutElem elem = ElemList[i] as GridAutoLayoutElem;
                float maxPos = leftPos + elem.GetWidth() + m_RightPadding;
                // Example: left and right padding 10, HSpace 5, preferred width 100 and widths of
                // 40: the first element fits at x 10, and the second gives 55 + 40 + 10 = 105, so
                // it wraps.
                if (maxPos > m_PreferredWidth)  //空间不足，换行
                {
                    bottomPos -= elemMaxHeigth;  //逐行向下移动上一行的高度
                    bottomPos -= m_VSpace;
                    // Removes the trailing gap and adds the right padding to get the finished
                    // row's right edge.
                    leftPos -= m_HSpace;
                    leftPos += m_RightPadding;
                    if (leftPos > Width) Width = leftPos;
                    leftPos = m_LeftPadding;
                    elemMaxHeigth = 0;
                }
                if (elem.GetHeight() > elemMaxHeigth) elemMaxHeigth = elem.GetHeight();
                RectTransform rectTran = elem.GetComponent<RectTransform>();
                rectTran.anchoredPosition3D = new Vector3(leftPos, bottomPos, 0);
                leftPos += elem.GetWidth();
                leftPos += m_HSpace;
            }
            leftPos -= m_HSpace;
            leftPos += m_RightPadding;
            if (leftPos > Width) Width = leftPos;
            Height = -bottomPos + elemMaxHeigth + m_BottomPadding;
        }
    }
}
