/*
 * Column counterpart of the row element: it sizes itself by its inspector type before the column
 * stacks it. An Image takes its preferred width and height, and a Text or InputField takes its
 * text's preferred height plus 1 with its width kept. A GridLayout refreshes the GridAutoLayout on
 * the same object and copies its size. With m_FixedHeight set, nothing is resized and the current
 * sizeDelta is reported, width included. Types without a case keep their previous Width and
 * Height.
 */
using UnityEngine;
using UnityEngine.UI;

public class VerticalAutoLayoutElem : BaseAutoLayoutElem
{
    [SerializeField]
    bool m_FixedHeight;

    public override void RefreshElem()
    {
        base.RefreshElem();
        switch (ElemType)
        {
            case EAutoLayoutElemType.Image:
                if (!m_FixedHeight)
                {
                    Image image = GetComponent<Image>();
                    MyRectTran.sizeDelta = new Vector2(image.preferredWidth, image.preferredHeight);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            case EAutoLayoutElemType.Text:
                if (!m_FixedHeight)
                {
                    Text text = GetComponent<Text>();
                    MyRectTran.sizeDelta = new Vector2(MyRectTran.sizeDelta.x, text.preferredHeight + 1);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            case EAutoLayoutElemType.InputField:
                if (!m_FixedHeight)
                {
                    InputField input = GetComponent<InputField>();
                    MyRectTran.sizeDelta = new Vector2(MyRectTran.sizeDelta.x, input.textComponent.preferredHeight + 1);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            //以子容器的自动排版来决定自身的排版
            case EAutoLayoutElemType.GridLayout:
                if (!m_FixedHeight)
                {
                    // Width and Height come from the grid's own layout pass; the RectTransform
                    // size is not changed.
                    GridAutoLayout grid = GetComponent<GridAutoLayout>();
                    grid.RefreshLayout();
                    Height = grid.GetHeight();
                    Width = grid.GetWidth();
                }
                else
                {
                    Width = MyRectTran.sizeDelta.x;
                    Height = MyRectTran.sizeDelta.y;
                }
                break;
        }
    }
}
