/*
 * GuideBody holds the display settings of one guide marker. WorldPosition and Rect are filled in
 * when the guide is shown; Clone copies every field to a new instance. GuidePosData carries the
 * target position that CommonGuide copies onto a body.
 */
using UnityEngine;

public class GuideBody
{
    public string Desc;
    public Vector2 Offset = Vector2.zero;
    public EGuideDirection Direction;
    public EGuideStep Step;
    /// <summary>
    /// By default a body shows a rectangle frame on the Default sorting layer, and is both forced
    /// (screen dimmed) and clickable (pulsing marker).
    /// </summary>
    public EGuideFrame Frame = EGuideFrame.Rectangle;
    public string EffectSortingLayerName = "Default";
    public int EffectSortingOrder;
    public bool IsCountdown;
    public int CountdownTime;
    public bool IsForce = true;
    public bool IsClickable = true;

    public Vector3 WorldPosition;
    /// <summary>
    /// Rect is relative to WorldPosition once that point is converted into local space. Its centre
    /// is at (x + width/2, y + height/2).
    /// </summary>
    public Rect Rect;
    
    public GuideBody Clone()
    {
        GuideBody body = new GuideBody();
        body.Desc = Desc;
        body.Direction = Direction;
        body.Step = Step;
        body.IsCountdown = IsCountdown;
        body.CountdownTime = CountdownTime;

        body.WorldPosition = WorldPosition;
        body.Rect = Rect;
        body.Offset = Offset;
        body.Frame = Frame;
        body.EffectSortingLayerName = EffectSortingLayerName;
        body.EffectSortingOrder = EffectSortingOrder;
        body.IsForce = IsForce;
        body.IsClickable = IsClickable;

        return body;
    }
}

public class GuidePosData
{
    public Vector3 WorldPosition;
    public Rect Rect;

    public GuidePosData(Vector3 worldPos, Rect rect)
    {
        WorldPosition = worldPos;
        Rect = rect;
    }
}
