/*
 * Data for the operate panel: a player's base info paired with a guild name.
 */
using Protocols;

public struct OperatePanelModel
{
    public PlayerBaseInfo BaseInfo;
    public string GuildName;
}
