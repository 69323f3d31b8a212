/*
 * Moves a panel next to the mouse on a button click, flipping it to the left or above near the
 * screen edges. It then converts the point to local coordinates centred on the screen.
 */
using UnityEngine;

public class AutoBoundary : MonoBehaviour
{
    [SerializeField]
    private RectTransform target;

    public void OnClickButton()
    {
        Vector3 pos = Input.mousePosition;
        ShowBox(pos, target);
    }

    private void ShowBox(Vector3 pos, RectTransform trans)
    {
        // 必须转换为布局局部坐标
        Vector3 newpos = trans.localPosition;

        // The scale maps screen pixels to a 960-wide layout, capped at 1. On a 1920-wide screen
        // the scale is 0.5. A 200-wide panel clicked at x = 1800 overflows (1800 > 1920 - 215), so
        // x becomes 1800 - 107.5 = 1692.5, and local x is (1692.5 - 960) * 0.5 = 366.25.
        float scale = 960f / Screen.width;
        if (scale > 1f)
        {
            scale = 1f;
        }

        // 判断是否越界
        // 鼠标右方超出
        if ((pos.x > (Screen.width - (trans.rect.width + 15f))))
        {
            newpos.x = pos.x - (trans.rect.width + 15f) / 2f;
        }
        // 鼠标右方不超出
        else
        {
            newpos.x = pos.x + (trans.rect.width + 15f) / 2f;
        }
        // 判断是否越界
        // 鼠标下方不超出
        if (pos.y > (trans.rect.height + 30f))
        {
            newpos.y = pos.y - trans.rect.height / 2f;
        }
        // 鼠标下方超出
        else
        {
            newpos.y = pos.y + trans.rect.height / 2f;
        }

        target.localPosition = new Vector3((newpos.x - Screen.width / 2f) * scale, (newpos.y - Screen.height / 2f) * scale, 0);
    }
}
