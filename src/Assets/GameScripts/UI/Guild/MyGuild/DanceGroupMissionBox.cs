/*
 * Stores the mission response in the dance group data, then shows one button per mission. The
 * button pool grows from the prefab as needed and never shrinks; buttons past the mission count
 * are hidden. A button can be clicked only when its mission's count has reached the requirement
 * and its reward has not been drawn. Clicking sends a draw-reward request for that mission's type.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class DanceGroupMissionBox : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_ItemContainer;
    [SerializeField]
    private Button m_ItemPrefab;

    private List<Button> m_Items = new List<Button>();

    public void SetDanceGroupMission(GetDGActivityMissionInfoRsp rsp)
    {
        MyDanceGroupData.s_MyDanceGroupData.SetDGMissoin(rsp);
        // A null MissionSet counts as empty, so every pooled button is hidden.
        int count = rsp.MissionSet != null ? rsp.MissionSet.Count : 0;
        for (int i = 0; i < count; i++)
        {
            if (i >= m_Items.Count)
            {
                Button newItem = Instantiate(m_ItemPrefab.gameObject).GetComponent<Button>();
                newItem.transform.SetParent(m_ItemContainer);
                newItem.transform.localScale = Vector3.one;
                m_Items.Add(newItem);
            }
            DGActivityMissionBody mission = rsp.MissionSet[i];
            Button item = m_Items[i];
            item.GetComponentInChildren<Text>().text = SystemTips.GetTipsContent("DG_Mission_" + mission.MissionType) + " " + mission.CurrentCount + "/" + mission.RequiredCount;
            // For example, 3/5 is disabled, and 5/5 with the reward not yet drawn is enabled.
            item.interactable = !mission.HasDrawn && mission.CurrentCount >= mission.RequiredCount;
            DanceGroupMissionTypes missionType = mission.MissionType;
            // Buttons are reused across calls. Without this, a reused button would also send
            // requests for the missions it showed before.
            item.onClick.RemoveAllListeners();
            // The listener captures this row's own mission type.
            item.onClick.AddListener(() => OnClickDrawReward(missionType));
            item.gameObject.SetActive(true);
        }
        for (int i = count; i < m_Items.Count; i++)
        {
            m_Items[i].gameObject.SetActive(false);
        }
    }

    private void OnClickDrawReward(DanceGroupMissionTypes missionType)
    {
        DrawDGActivityMissionRewardReq req = new DrawDGActivityMissionRewardReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        req.MissionType = missionType;
        ClientNet.SendMessage(req);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
