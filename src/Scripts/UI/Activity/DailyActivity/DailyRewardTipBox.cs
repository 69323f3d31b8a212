/*
 * Pop-up for one chest that shows the activity points it needs and its reward items, with a claim
 * button enabled only when canReceive is true. ShowView moves the given reward items under
 * m_Parent and remembers the chest id. Claiming hides the box and asks DailyActivityControl for
 * that chest's reward, while closing hides it and has the control collect the reward items
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;

public class DailyRewardTipBox : MonoBehaviour
{
    [SerializeField]
    private Transform m_Parent;

    [SerializeField]
    private Text m_TargetActivity = null;

    [SerializeField]
    private DailyActivityControl m_Control = null;

    [SerializeField]
    private Button m_RewardButton;

    private int m_ChestId;

    public void ShowView(List<DailyActivityRewardItem> list, List<DailyActivityRewardItem> vipList, int activityPoints, int chestId, bool canReceive)
    {
        // The button stays visible when the chest cannot be claimed, only becoming
        // non-interactable.
        m_RewardButton.interactable = canReceive;

        //Add reward item
        m_ChestId = chestId;
        m_TargetActivity.text = activityPoints.ToString();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].transform.SetParent(m_Parent);
                list[i].transform.localPosition = Vector3.zero;
                list[i].transform.localScale = Vector3.one;
                list[i].gameObject.SetActive(true);
            }
        }
     
        if (vipList != null)
        {
            for (int i = 0; i < vipList.Count; ++i)
            {
                vipList[i].transform.SetParent(m_Parent);
                vipList[i].transform.localPosition = Vector3.zero;
                vipList[i].transform.localScale = Vector3.one;
                vipList[i].gameObject.SetActive(true);
            }
        }

        gameObject.SetActive(true);
        // GetComponentInChildren also checks the button's own object, and the outline colour
        // switches between two half-transparent tints to match whether claiming is allowed.
        var outline = m_RewardButton.GetComponentInChildren<Outline>();
        outline.effectColor = canReceive ? new Color(0.23f, 0.5f, 0.96f, 0.5f) : new Color(0.49f, 0.55f, 0.67f, 0.5f);
    }

    public void OnClickGetReward()
    {
        gameObject.SetActive(false);
        m_Control.GetReward(m_ChestId);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
        m_Control.CollectionRewardItem();
    }
}
