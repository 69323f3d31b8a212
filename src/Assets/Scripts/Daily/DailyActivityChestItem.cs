/*
 * Shows one milestone chest on the daily activity bar. Init stores the chest's points, index and
 * click callback. Refresh picks the closed or opened sprite and the glow from the chest's status.
 * A click passes the stored index back to the owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using Protocols;

public class DailyActivityChestItem : MonoBehaviour {

    [SerializeField] private Sprite[] ChestSprite;
    [SerializeField] private Sprite[] OpenedSprite;
    [SerializeField] private Image m_ChestImage;
    [SerializeField] private Text m_StageText;
    [SerializeField] private Image m_Light;
    [SerializeField] private GameObject m_ChestButton;

    private int m_TargetId;
    private int m_PositionIndex;    // 0为左，1为中，2为右
    private int m_ActivityPoins;
    private Action<int> m_ClickAction;

    public void Init(int activityPoints, int targetId, int positionIndex, Action<int> action)
    {
        m_ActivityPoins = activityPoints;
        m_StageText.text = activityPoints.ToString();
        m_TargetId = targetId;
        m_PositionIndex = positionIndex;
        m_ClickAction = action;
    }

    public void Refresh(int status)
    {
        if (status == 0)    // 未到达
        {
            // m_PositionIndex selects the left, middle or right artwork, so both sprite arrays
            // need at least three entries.
            m_ChestImage.sprite = ChestSprite[m_PositionIndex];
            m_Light.gameObject.SetActive(false);
        }
        else if (status == 1)   // 可领取
        {
            m_ChestImage.sprite = ChestSprite[m_PositionIndex];
            m_Light.gameObject.SetActive(true);

        }
        else    // 已领取
        {
            m_ChestImage.sprite = OpenedSprite[m_PositionIndex];
            m_Light.gameObject.SetActive(false);
        }

        // Only a claimed chest (status 2) stops answering clicks, so unreached chests still open
        // the reward preview.
        m_ChestButton.GetComponent<Button>().enabled = (status != 2);
    }

    public void OnClickChest()
    {
        if (m_ClickAction != null)
            m_ClickAction(m_TargetId);
    }
}
