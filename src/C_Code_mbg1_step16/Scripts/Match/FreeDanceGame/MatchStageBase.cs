/// <summary>
/// Holds a stage's header values (BPM, offset, dance time and beat denominator) for subclasses that
/// implement ParseStageData over raw bytes. ParseHeaderFlag recognises a single header line by its
/// prefix, removes the prefix through EraseFlag and parses the remainder. ClearBaseStageData
/// restores the defaults, including a denominator of 4.
/// </summary>
public abstract class MatchStageBase
{
	protected int	m_nBeatD = 4;	// 节拍分母值
	protected float m_fBPM;
	protected float m_fOffset;
	protected float m_fDance;

	public abstract void ParseStageData(byte[] szStageData);

	public float BPM
	{
		get { return m_fBPM; }
	}
	public int BeatD
	{
		get { return m_nBeatD; }
	}
	public float Offset
	{
		get { return m_fOffset; }
	}
	public float Dance
	{
		get { return m_fDance; }
	}

	public bool IsNumStarts(string strContent)
	{
		if (null != strContent && strContent.Length > 0)
		{
			char ch = strContent[0];
			if (ch >= '0' && ch <= '9')
				return true;
		}
		return false;
	}

	/// <summary>
	/// Removes the flag from the front when it is present, e.g. "#BPM:120" becomes "120" and the
	/// method returns true. Otherwise strContent is left unchanged.
	/// </summary>
	public bool EraseFlag(ref string strContent, string strFlag)
	{
		if (strContent.StartsWith(strFlag))
		{
			int nLength = strContent.Length - strFlag.Length;
			strContent = strContent.Substring(strFlag.Length, nLength);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Prefixes are tried in order, and any other line returns false. Numbers are parsed with the
	/// invariant culture, so "120.5" reads the same everywhere, and malformed text makes Parse
	/// throw.
	/// </summary>
	protected bool ParseHeaderFlag(ref string strContent)
	{
		if (EraseFlag(ref strContent, "#BPM:"))
		{
			m_fBPM = float.Parse(strContent, System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (EraseFlag(ref strContent, "#Offset:"))
		{
			m_fOffset = float.Parse(strContent, System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (EraseFlag(ref strContent, "#DanceTime:"))
		{
			m_fDance = float.Parse(strContent, System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (EraseFlag(ref strContent, "#Beat:"))
		{
			// Only the part after the last '/' is kept, so "3/4" sets the denominator to 4. A
			// value without '/' is parsed whole.
			string[] beat = strContent.Split('/');
			m_nBeatD = int.Parse(beat[beat.Length - 1]);
		}
		else
		{
			return false;
		}
		return true;
	}

	protected void ClearBaseStageData()
	{
		m_fBPM = 0;
		m_fOffset = 0;
		m_fDance = 0;
		m_nBeatD = 4;
	}
}
