/*
 * Sizes a row element by its inspector type before the row positions it. An Image takes its
 * preferred width and height, and a Text or InputField takes its text's preferred width plus 1
 * while keeping its height. A GridLayout refreshes the GridAutoLayout on the same object and
 * copies that grid's size. With m_FixedWidth set, no resizing happens and the current sizeDelta is
 * reported. Types without a case keep their previous Width and Height.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalAutoLayoutElem : BaseAutoLayoutElem
{
    [SerializeField]
    private bool m_FixedWidth;

    public override void RefreshElem()
    {
        base.RefreshElem();
        switch (ElemType)
        {
            case EAutoLayoutElemType.Image:
                if (!m_FixedWidth)
                {
                    Image image = GetComponent<Image>();
                    MyRectTran.sizeDelta = new Vector2(image.preferredWidth, image.preferredHeight);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            case EAutoLayoutElemType.Text:
                if (!m_FixedWidth)
                {
                    Text text = GetComponent<Text>();
                    MyRectTran.sizeDelta = new Vector2(text.preferredWidth + 1, MyRectTran.sizeDelta.y);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            case EAutoLayoutElemType.InputField:
                if (!m_FixedWidth)
                {
                    InputField input = GetComponent<InputField>();
                    MyRectTran.sizeDelta = new Vector2(input.textComponent.preferredWidth + 1, MyRectTran.sizeDelta.y);
                }
                Width = MyRectTran.sizeDelta.x;
                Height = MyRectTran.sizeDelta.y;
                break;
            //以子容器的自动排版来决定自身的排版
            case EAutoLayoutElemType.GridLayout:
                if (!m_FixedWidth)
                {
                    // Only Width and Height change here; the RectTransform size is left as it is.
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
