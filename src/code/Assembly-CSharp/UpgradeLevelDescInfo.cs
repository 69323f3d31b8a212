/// <summary>
/// Upgrade description entry: a description type plus title and content strings.
/// </summary>
public struct UpgradeLevelDescInfo
{
    public EUpgradeDescType DescType;
    public string Title;
    public string Content;
}
