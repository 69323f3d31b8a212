/*
 * Fills one dance group row's texts from the group's base info. They are the name, the id after
 * "ID:", the level after "LV." and the members as count over maximum, such as 12/30.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class ApplyDGInfoElem : MonoBehaviour
{
    [SerializeField]
    private Text m_DGNameText;
    [SerializeField]
    private Text m_DGIdText;
    [SerializeField]
    private Text m_DGLevelText;
    [SerializeField]
    private Text m_MemberCountText;

    public void InitDanceGroupInfo(BasicDanceGroup danceGroup)
    {
        DanceGroupBaseInfo info = danceGroup.DanceGroupInfo;
        m_DGNameText.text = info.name;
        m_DGIdText.text = "ID:" + info.id;
        m_DGLevelText.text = "LV." + info.level;
        m_MemberCountText.text = info.memberCount + "/" + info.MaxMemberCount;
    }
}
