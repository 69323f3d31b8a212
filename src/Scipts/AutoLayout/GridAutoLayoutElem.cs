/*
 * Grid cell that, unless m_FixedWidth is set, resizes itself to its Image's preferred size (so an
 * Image is then required) and caches the resulting size for the grid.
 */
using UnityEngine;

public class GridAutoLayoutElem : BaseAutoLayoutElem
{
    [SerializeField]
    private bool m_FixedWidth;

    public override void RefreshElem()
    {
        base.RefreshElem();
        if (!m_FixedWidth)
        {
            UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
            MyRectTran.sizeDelta = new Vector2(image.preferredWidth, image.preferredHeight);
        }
        Width = MyRectTran.sizeDelta.x;
        Height = MyRectTran.sizeDelta.y;
    }
}
