/*
 * Slide-out panel of business cards for the spectators in the waiting room. Opening refreshes the
 * cards from the room's audience players and springs the panel to the right position. Closing
 * clears every card and snaps the panel back to the left. InitUI must run before the panel closes,
 * because closing moves m_TransformSelf. The panel also closes itself when a refresh finds no
 * spectators.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCardManager : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_PlayerCardParent;
    [SerializeField]
    private BusinessCardItem m_PreCommonRewardItem;
    [SerializeField]
    private Transform m_LeftPos;
    [SerializeField]
    private Transform m_RightPos;
    [SerializeField]
    private Transform m_DirectImage;

    /// <summary>
    /// Card items shown by index against the audience list; the first dataList.Count entries are
    /// active.
    /// </summary>
    private List<BusinessCardItem> m_BusinessCardList = new List<BusinessCardItem>();
    
    private bool m_IsOpen = false;

    public bool IsOpen
    {
        get { return m_IsOpen; }
    }

    private RectTransform m_TransformSelf;

    public void InitUI()
    {
        m_TransformSelf = GetComponent<RectTransform>();
        m_IsOpen = false;
        ShowCards(m_IsOpen);
    }

    public void RefreshPlayerList()
    {
        List<BusinessCardInfo> dataList = new List<BusinessCardInfo>();
        List<WaitRoomPlayerInfo> infoList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Audiance);
        for (int i = 0; i < infoList.Count; i++)
        {
            dataList.Add(infoList[i].ConverToBusinessCardInfo());
        }

        // More cards than players hides the extras. Otherwise existing cards are shown and new
        // ones are instantiated for the rest, under m_PlayerCardParent.
        if (m_BusinessCardList.Count > dataList.Count)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                m_BusinessCardList[i].gameObject.SetActive(true);
            }
            for (int i = dataList.Count; i < m_BusinessCardList.Count; i++)
            {
                m_BusinessCardList[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int count = m_BusinessCardList.Count;
            for (int i = 0; i < dataList.Count; i++)
            {
                if (i < count)
                {
                    m_BusinessCardList[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject obj = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    BusinessCardItem cardItem = obj.GetComponent<BusinessCardItem>();
                    cardItem.InitTemplate(m_PlayerCardParent);
                    m_BusinessCardList.Add(cardItem);
                }
            }
        }

        // Active cards are matched to players by position, so card i shows dataList[i].
        for (int i = 0; i < m_BusinessCardList.Count; i++)
        {
            if (m_BusinessCardList[i].gameObject.activeSelf)
            {
                BusinessCardItem item = m_BusinessCardList[i];
                item.RefreshUI(dataList[i]);
            }
        }

        // With no spectators left the panel closes, which also clears the cards.
        if (infoList.Count == 0)
        {
            m_IsOpen = false;
            ShowCards(IsOpen);
        }
    }

    public void ClearPlayerList()
    {
        // Empties the list from the front and lets each non-null card clean itself up, so the next
        // open creates cards anew.
        while (m_BusinessCardList.Count > 0)
        {
            BusinessCardItem item = m_BusinessCardList[0];
            m_BusinessCardList.RemoveAt(0);
            if (item != null)
            {
                item.ClearData();
            }
        }
    }

    public void OnClickShowCards()
    {
        if (!m_IsOpen)
        {
            List<WaitRoomPlayerInfo> infoList = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Audiance);
            // Opening with no spectators shows a tip and leaves the panel closed; closing needs no
            // check.
            if (infoList.Count <= 0)
            {
                CommonUI.Instance.BubbleTips.Push("There's no spectators right now!", false);
                return;
            }
        }
      
        m_IsOpen = !m_IsOpen;
        ShowCards(m_IsOpen);
    }

    private void ShowCards(bool toShow)
    {
        if (toShow)
        {
            RefreshPlayerList();
            // Springs to the right position over 0.5 seconds, and only when the tween ends turns
            // the arrow 180 degrees.
            TweenPosition.Tween(gameObject, m_RightPos.localPosition, 
                true, EaseType.Spring, LoopType.None, 0.5f, () =>{
                m_DirectImage.localRotation = Quaternion.Euler(new Vector3(0,0,180));
            });
        }
        else
        {
            ClearPlayerList();
            // Stops any running tween before snapping, so an opening tween cannot move the panel
            // after it closes.
            TweenPosition.Deactive(gameObject);
            m_TransformSelf.localPosition = m_LeftPos.localPosition;
            m_DirectImage.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
