/*
 * Turns the stage's section lines into OsuMatchOperator subclasses. ParseStageData lets the base
 * class read the data, clears the old list and parses each line, skipping lines that give null.
 * Times after a line's start time become offsets added to CircleTime.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// A Bubble chart (Res/Stage/*_Bubble.txt, as the server sends it): its section lines, as the tutorial's stage reads
/// them, made into the operators of the bubbles. A line is "TYPE,X,Y,ROTATION,TIME[,...]": 0 a solo bubble, 1 a combo
/// bubble (TIME of each click), 2 a press (TIME,END,TAILS), 3 a line slide (TIME,END,OFFSETX), 4 a short swipe.
public class OsuMatchStage : NoviceTeachMatchStage
{
    private List<OsuMatchOperator> m_OsuOperators = new List<OsuMatchOperator>();

    public List<OsuMatchOperator> OsuOperators
    {
        get { return m_OsuOperators; }
    }

    public override void ParseStageData(byte[] szStageData)
    {
        base.ParseStageData(szStageData);
        // Cleared so that parsing again replaces the list instead of appending to it.
        m_OsuOperators.Clear();
        for (int i = 0; i < SectionLines.Count; i++)
        {
            OsuMatchOperator osuOperator = ParseOperator(SectionLines[i]);
            if (osuOperator != null)
            {
                m_OsuOperators.Add(osuOperator);
            }
        }
    }

    private OsuMatchOperator ParseOperator(string line)
    {
        string[] values = line.Split(',');
        // Lines with fewer than five fields are skipped without error.
        if (values.Length < 5)
        {
            return null;
        }
        float[] f = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // The invariant culture makes "1.5" parse the same on any device locale; a non-numeric
            // field throws FormatException out of ParseStageData.
            f[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        Vector2 pos = new Vector2(f[1], f[2]);
        float fTime = f[4];
        float fCircle = OsuMatchOperator.CircleTime;
        OsuMatchOperator osuOperator;
        // Any type number not listed, including 0, becomes a one-click bubble.
        switch ((int)f[0])
        {
            case 1:
                OsuOperatorMultiClick multiClick = new OsuOperatorMultiClick();
                // Copies every field from TIME onward, so "1,100,200,0,2.0,2.5" gives click times
                // {2.0, 2.5}.
                float[] clickTime = new float[values.Length - 4];
                System.Array.Copy(f, 4, clickTime, 0, clickTime.Length);
                multiClick.InitMultiClick(clickTime);
                osuOperator = multiClick;
                break;
            case 2:
                OsuOperatorLongPress longPress = new OsuOperatorLongPress();
                // With TIME 2.0 and END 3.0, fPressUp is 1.0 + 1.0 = 2.0; with no END field, it is
                // CircleTime.
                float fPressUp = (values.Length > 5 ? f[5] - fTime : 0f) + fCircle;
                // A missing or non-positive TAILS count gives one tail.
                int nTailCount = values.Length > 6 ? Mathf.Max(1, (int)f[6]) : 1;
                float[] tailTime = new float[nTailCount];
                for (int i = 0; i < nTailCount; i++)
                {
                    // Tails are spaced evenly from CircleTime up to the release. With 4 tails and
                    // fPressUp 2.0 they fall at 1.0, 1.25, 1.5 and 1.75.
                    tailTime[i] = fCircle + (fPressUp - fCircle) * i / nTailCount;
                }
                longPress.InitLongPress(fPressUp, tailTime);
                osuOperator = longPress;
                break;
            case 3:
                OsuOperatorLineSlide lineSlide = new OsuOperatorLineSlide();
                // The slide end follows the same rule as the press release, and OFFSETX defaults
                // to 0.
                lineSlide.InitLineSlide((values.Length > 5 ? f[5] - fTime : 0f) + fCircle, values.Length > 6 ? f[6] : 0f);
                osuOperator = lineSlide;
                break;
            case 4:
                osuOperator = new OsuOperatorOneSlide();
                break;
            default:
                osuOperator = new OsuOperatorOneClick();
                break;
        }
        // The shared fields are set last, for every type; the fourth field is the rotation.
        osuOperator.InitOperatorBasic(fTime, OsuMatchOperator.BadTime, pos, f[3]);
        return osuOperator;
    }
}
