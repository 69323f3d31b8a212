/*
 * Parses a UTF-8 text stage into audition show-time spans, section bounds and per-round arrow
 * operators, exposed as lists that each parse replaces. Every trimmed line is first offered to
 * ParseHeaderFlag and skipped if that accepts it. "#ShowTime:" lines give begin,end pairs;
 * "#Begin", "#Section" and "#End" lines open or close sections; numbered lines inside a section
 * become operators. AuSectionBegin and AuSectionEnd hold the first and last round of each section
 * that had rounds.
 */
using System.Collections.Generic;
using System.Text;

public class AuditionMatchStage : MatchStageBase
{
    private List<int> m_AuShowTimeBegin = new List<int>();
    private List<int> m_AuShowTimeEnd = new List<int>();
    private List<int> m_AuSectionBegin = new List<int>();
    private List<int> m_AuSectionEnd = new List<int>();
    private List<AuditionMatchOperator> m_AuOperator = new List<AuditionMatchOperator>();

    public List<int> AuShowTimeBegin
    {
        get { return m_AuShowTimeBegin; }
    }

    public List<int> AuShowTimeEnd
    {
        get { return m_AuShowTimeEnd; }
    }

    public List<int> AuSectionBegin
    {
        get { return m_AuSectionBegin; }
    }

    public List<int> AuSectionEnd
    {
        get { return m_AuSectionEnd; }
    }

    public List<AuditionMatchOperator> AuOperator
    {
        get { return m_AuOperator; }
    }

    public override void ParseStageData(byte[] szStageData)
    {
        // Every list is reset before the null check, so a null stage leaves this stage empty
        // rather than holding the previous parse.
        ClearBaseStageData();
        m_AuShowTimeBegin.Clear();
        m_AuShowTimeEnd.Clear();
        m_AuSectionBegin.Clear();
        m_AuSectionEnd.Clear();
        m_AuOperator.Clear();
        if (szStageData == null)
        {
            return;
        }

        // inSection says whether numbered lines count; lastRound is the last round of the open
        // section, 0 until that section has one.
        bool inSection = false;
        int lastRound = 0;
        string[] lines = Encoding.UTF8.GetString(szStageData).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (ParseHeaderFlag(ref line))
            {
                continue;
            }
            if (EraseFlag(ref line, "#ShowTime:"))
            {
                // The first field goes to the begin list, the second to the end list; int.Parse
                // throws on a non-numeric field, and a line with no comma has no second field.
                string[] showTime = line.Split(',');
                m_AuShowTimeBegin.Add(int.Parse(showTime[0]));
                m_AuShowTimeEnd.Add(int.Parse(showTime[1]));
            }
            else if (line.StartsWith("#Begin") || line.StartsWith("#Section") || line.StartsWith("#End"))
            {
                // A marker closes the open section and records its last round only if it had one,
                // so an empty section adds neither a begin nor an end.
                if (inSection && lastRound > 0)
                {
                    m_AuSectionEnd.Add(lastRound);
                }
                // #End leaves no section open; #Begin and #Section open a new one. Example:
                // #Begin, 1:4, 2:86, #Section, 5:2, #End gives begins [1,5] and ends [2,5].
                inSection = !line.StartsWith("#End");
                lastRound = 0;
            }
            else if (inSection && IsNumStarts(line))
            {
                string[] round = line.Split(':');
                int roundNum = int.Parse(round[0]);
                List<EAuditionBallType> balls = new List<EAuditionBallType>();
                // A line without a colon yields a round with no balls.
                string keys = round.Length > 1 ? round[1] : string.Empty;
                // Key digits 4, 8, 6 and 2 map to Left, Up, Right and Down; any other character is
                // skipped, so "4x8" yields Left, Up.
                for (int k = 0; k < keys.Length; k++)
                {
                    switch (keys[k])
                    {
                        case '4':
                            balls.Add(EAuditionBallType.Left);
                            break;
                        case '8':
                            balls.Add(EAuditionBallType.Up);
                            break;
                        case '6':
                            balls.Add(EAuditionBallType.Right);
                            break;
                        case '2':
                            balls.Add(EAuditionBallType.Down);
                            break;
                    }
                }
                // The first round line of a section marks its begin.
                if (lastRound == 0)
                {
                    m_AuSectionBegin.Add(roundNum);
                }
                lastRound = roundNum;
                m_AuOperator.Add(new AuditionMatchOperator(roundNum, balls));
            }
        }
        // A stage that ends without #End still closes its last section here.
        if (inSection && lastRound > 0)
        {
            m_AuSectionEnd.Add(lastRound);
        }
    }
}
