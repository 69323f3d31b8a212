using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class NoviceTeachMatchStage : MatchStageBase
{
    private List<string> m_SectionLines = new List<string>();
    private List<float> m_ShowTimes = new List<float>();
    private Dictionary<string, string> m_Settings = new Dictionary<string, string>();

    public List<string> SectionLines
    {
        get { return m_SectionLines; }
    }

    public List<float> ShowTimes
    {
        get { return m_ShowTimes; }
    }

    public float GetSetting(string key, float defaultValue)
    {
        string value;
        float result;
        return m_Settings.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
    }

    public override void ParseStageData(byte[] szStageData)
    {
        ClearBaseStageData();
        m_SectionLines.Clear();
        m_ShowTimes.Clear();
        m_Settings.Clear();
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
            else if (EraseFlag(ref line, "#ShowTime:"))
            {
                string[] showTime = line.Split(',');
                for (int j = 0; j < showTime.Length; j++)
                {
                    m_ShowTimes.Add(float.Parse(showTime[j], CultureInfo.InvariantCulture));
                }
            }
            else if (line.StartsWith("#") && line.Contains(":"))
            {
                int sep = line.IndexOf(':');
                m_Settings[line.Substring(1, sep - 1)] = line.Substring(sep + 1);
            }
            else if (inSection && line.Length > 0)
            {
                m_SectionLines.Add(line);
            }
        }
    }
}
