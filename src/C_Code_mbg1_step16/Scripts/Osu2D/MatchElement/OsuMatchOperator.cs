/*
 * Base data for one bubble: start time, position and rotation. CircleTime (1.0 s to the hit point)
 * and BadTime (0.3 s tolerance) are static, so changing them changes every element.
 */
using UnityEngine;

public class OsuMatchOperator
{
    public static float CircleTime = 1.0f;
    public static float BadTime = 0.3f;

    public float OperatorTime { get; private set; }
    public Vector2 Position { get; private set; }
    public float Rotation { get; private set; }

    public void InitOperatorBasic(float fOperatorTime, float fJudgeTime, Vector2 position, float fRotation)
    {
        OperatorTime = fOperatorTime;
        Position = position;
        Rotation = fRotation;
    }
}
