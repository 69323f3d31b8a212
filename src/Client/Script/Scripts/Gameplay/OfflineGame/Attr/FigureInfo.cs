/// <summary>
/// 时装资料（策划配置）
/// </summary>
public class FigureInfo
{
    /// <summary>
    /// The string fields default to empty rather than null.
    /// </summary>
    public int m_nFigureID; // ID
    public string m_strFigureRes = string.Empty;
    public string m_strIdleAni = string.Empty;
    public string m_strSpecialAni = string.Empty;
}
