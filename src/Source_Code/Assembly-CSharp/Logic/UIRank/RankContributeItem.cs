/*
 * Contribution ranking row: the base fills the common fields, then the dance group name is shown
 * from the contribution info.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class RankContributeItem : RankBaseItem
{

    [SerializeField]
    Text m_TxtGroupName;
    public override void RefreshData(RankBaseInfo rankInfo)
    {

        base.RefreshData(rankInfo);
        RankContributeInfo contributeInfo = rankInfo as RankContributeInfo;
        m_TxtGroupName.text = contributeInfo.DanceGrounName;

    }

}
