/*
 * Turns stage bytes, read as UTF-8 and split on newlines, into SectionLines: the trimmed,
 * non-empty lines between a #Section or #Begin marker and an #End marker. Lines the inherited
 * ParseHeaderFlag accepts are skipped before any marker check. Null data leaves both the base data
 * and the lines cleared.
 */
using System.Collections.Generic;
using System.Text;

public class NoviceTeachMatchStage : MatchStageBase
{
    private List<string> m_SectionLines = new List<string>();

    public List<string> SectionLines
    {
        get { return m_SectionLines; }
    }

    public override void ParseStageData(byte[] szStageData)
    {
        ClearBaseStageData();
        m_SectionLines.Clear();
        if (szStageData == null)
        {
            return;
        }
        bool inSection = false;
        string[] lines = Encoding.UTF8.GetString(szStageData).Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i].Trim();
            if (ParseHeaderFlag(ref line))
            {
                continue;
            }
            if (line.StartsWith("#Section") || line.StartsWith("#Begin"))
            {
                inSection = true;
            }
            else if (line.StartsWith("#End"))
            {
                inSection = false;
            }
            else if (inSection && line.Length > 0 && !(line.StartsWith("#") && line.Contains(":")))
            {
                m_SectionLines.Add(line);
            }
        }
    }
}
