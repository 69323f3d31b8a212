/*
 * Drives the shopping street activity panel, where a role icon walks from stage to stage along
 * waypoints while a countdown runs. ReFresh reads ShoppingStreetData from ActivityLogic and sets
 * the claim button. It also works out the time budget of the current leg, marks the finished time
 * slots and fills the reward list from a reusable pool of item views. Each frame, Update reads the
 * live countdown and turns the elapsed time into a waypoint index. The PositionId setter passes
 * that index to RefreshCurPosition, which re-parents the icon and repaints the stage and waypoint
 * sprites. A state notification also calls ReFresh while the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Protocols;
using StaticData;


public class ShoppingStreetBox : MonoBehaviour
{
    /// <summary>
    /// One entry per leg, indexed by target id; each entry's m_Points are the waypoint transforms
    /// the icon passes through before the next stage.
    /// </summary>
    [SerializeField]
    private ShoppingStreetState[] m_StagePoints;

    /// <summary>
    /// Stage anchor transforms indexed by target id; the last entry is where the icon rests once no
    /// further target exists.
    /// </summary>
    [SerializeField]
    private Transform[] m_Stages;

    [SerializeField]
    private GameObject m_GoHomeTip;

    [SerializeField]
    private Text m_CountDownTimeBottom;

    [SerializeField]
    private Image m_roleIcon;

    [SerializeField]
    private Image m_StateIcon;

    [SerializeField]
    private GameObject m_RewardItemPrefab;

    [SerializeField]
    private GameObject m_LayOutGroup;

    [SerializeField]
    private Button m_GetButton;

    [SerializeField]
    private Image[] m_StageIcons;

    [SerializeField]
    private Sprite[] m_Figures;

    /// <summary>
    /// Index 0 marks a passed waypoint (drawn 17x17) and index 1 a waypoint not yet reached (drawn
    /// 8x8).
    /// </summary>
    [SerializeField]
    private Sprite[] m_WayPointStates;

    /// <summary>
    /// Index 0 is a stage after the current target, 1 a passed stage (or the current one once the
    /// icon has left it), 2 the current stage while the icon still stands on it.
    /// </summary>
    [SerializeField]
    private Sprite[] m_StageIconStates;

    /// <summary>
    /// Parallel to m_TimeText with one slot per leg: slot k belongs to the leg that leads to target
    /// k+1.
    /// </summary>
    [SerializeField]
    private GameObject[] m_TimeObjs;

    [SerializeField]
    private Text[] m_TimeText;

    /// <summary>
    /// Reward views reused across refreshes; the list only grows, and Clear hides every entry
    /// before it is refilled.
    /// </summary>
    private List<CommonItemBrief> m_ItemPool = new List<CommonItemBrief>();

    [SerializeField]
    private GameObject m_SystemDescriptionPre;

    private SystemIntro m_SystemIntro;

    private float m_CurTime;

    private int m_TargetId;//下一个目标商店id

    /// <summary>
    /// Length of the current leg in seconds, taken as the difference between the cumulative totals
    /// at the next target and at the current one.
    /// </summary>
    private float m_CurTotleTime;

    /// <summary>
    /// Time the icon spends at the next stage, which is the end of the current leg.
    /// </summary>
    private float m_CurStayTime;

    /// <summary>
    /// The rest of the leg (total minus stay); Update spreads it evenly over the waypoints.
    /// </summary>
    private float m_CurShoppintTime;

    /// <summary>
    /// Time text of the current leg's slot; Update writes the live countdown into it.
    /// </summary>
    private Text m_CurCountDownText;

    private int m_PositionId;

    /// <summary>
    /// Creates the intro prefab on first use as a child of this panel, with zero anchored offset
    /// and zero size delta against its anchors, and caches its SystemIntro component.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get 
        {
            if (m_SystemIntro == null)
            {
                //生成调节
                GameObject go = GameObject.Instantiate(m_SystemDescriptionPre) as GameObject;
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                RectTransform tf = go.GetComponent<RectTransform>();
                tf.anchoredPosition3D = Vector3.zero;
                tf.sizeDelta = Vector2.zero;
                m_SystemIntro = go.GetComponent<SystemIntro>();
            }
            return m_SystemIntro; 
        }
    }

    private int PositionId
    {
        // RefreshCurPosition runs only when the value changes, so Update's per-frame assignment
        // redraws nothing while the icon stays on the same waypoint.
        set
        {
            if (m_PositionId != value)
            {
                m_PositionId = value;
                RefreshCurPosition();   
            }
        }
        get {return m_PositionId;}
    }

    public void OnClickClose()
    {
        SetViewVisble(false);
    }

    public void OnClickGoHome()
    {
        m_GoHomeTip.SetActive(true);
    }

    public void OnClickGoHomeOk()
    {
        m_GoHomeTip.SetActive(false);
        // Sends the current target id and activity id, then hides the panel without waiting for a
        // reply.
        Protocols.PlayerActivityClaimRewardReq req = new Protocols.PlayerActivityClaimRewardReq();
        req.targetId = ActivityLogic.Instance.GetActivityData().ShoppingStreetData.TargetId;
        req.activityId = ActivityLogic.Instance.GetActivityData().ShoppingStreetData.ActivityId;
        ClientNet.SendMessage(req);
        Hide();
    }

    public void OnClickGoHomeClose()
    {
        m_GoHomeTip.SetActive(false);
    }

    public void OnInfoBtnClick()
    {
        this.SystemIntro.ShowView(SystemTips.GetIntroContent("Activity_ShoppingStreet"));
    }

    public void SetViewVisble(bool flag)
    {
        if (flag)
        {
            gameObject.SetActive(true);
            // Moving the panel to the last sibling draws it above the other children of its
            // parent.
            gameObject.transform.SetAsLastSibling();
            ReFresh();
        }
        else
        {
            SystemIntro.HideView();
            gameObject.SetActive(false);
        }
        // Sends the inverse of flag, so the guide is switched off while this panel is visible and
        // back on when it hides.
        EventManager.BroadcastU2UEvent("U2U_GuideEnabled", !flag, MessengerMode.DONT_REQUIRE_LISTENER);
    
    }

    public void ReFresh()
    {
        ShoppingStreetData data = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
        // A claimed activity leaves the whole view as it was, including the button, the countdown
        // texts and the role icon.
        if (data.ClaimStatus == ShoppingStreetStatus.Claimed)
        {
            return;
        }
        if (data.ClaimStatus == ShoppingStreetStatus.Avaliable)
        {
            m_GetButton.interactable = true;
        }
        else
        {
            m_GetButton.interactable = false;
        }
        
        m_TargetId = data.TargetId;
        // A next leg exists only while the target id is below the stage count; otherwise only the
        // bottom countdown is hidden.
        if (m_TargetId < m_Stages.Length)
        {
            List<GameItemBase> items = null;
            // Example: cumulative totals of 600 at target 1 and 1500 at target 2, with a stay time
            // of 300 at target 2, give m_TargetId 1 a 900 s leg, of which 600 s are spent walking.
            m_CurTotleTime = data.GetTotalShoppingTime(m_TargetId + 1) - data.GetTotalShoppingTime(m_TargetId);
            m_CurStayTime = data.GetStayTime(m_TargetId + 1);
            m_CurShoppintTime = m_CurTotleTime - m_CurStayTime;

            // i is 1-based: slots for legs already finished (i up to the target id) show the green
            // "have got" text, and later slots are hidden.
            for (int i = 1; i <= m_TimeObjs.Length ; i++)
            {
                if ( i <= m_TargetId)
                {
                    m_TimeObjs[i - 1].SetActive(true);
                    m_TimeText[i - 1].text = SystemTips.GetTipsContent("All_HaveGet");
                    m_TimeText[i - 1].color = Color.green;
                }
                else
                {
                    m_TimeObjs[i - 1].SetActive(false);
                }
            }

            // Slot m_TargetId is the current leg; it shows the countdown in white, and the bottom
            // text shows the same time in the long form.
            if (m_TargetId + 1 <= m_TimeObjs.Length)
            {
                m_TimeObjs[m_TargetId].SetActive(true);
                m_CountDownTimeBottom.gameObject.SetActive(true);
                m_CurTime = data.CountDownTime;
                m_CurCountDownText = m_TimeText[m_TargetId];
                m_CurCountDownText.text = CalOnlineTime((int)m_CurTime);
                m_CurCountDownText.color = Color.white;
                m_CountDownTimeBottom.text = CalOnlineTime((int)m_CurTime, true);
            }

            // For the last stage the bottom countdown is turned off even though the slot countdown
            // was just set.
            if (m_TargetId == m_Stages.Length - 1)
            {
                m_CountDownTimeBottom.gameObject.SetActive(false);
            }

            // Rewards are listed only for target ids above 0; at 0 the list stays null and every
            // pooled view is simply hidden.
            if (m_TargetId > 0)
            {
                items = data.GetItemList(m_TargetId, GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
            }

            Clear();
            int index;
            if (items != null)
            {
                for (index = 0; index < items.Count; index++)
                {
                    CommonItemInfo itemInfo;
                    if (index < m_ItemPool.Count)
                    {
                        // Any entry that is not exactly GameNormalItem is cast to GameResourceItem
                        // and gets LeftTime 0; normal items carry their duration.
                        itemInfo = new CommonItemInfo()
                        {
                            ItemId = items[index].GetType() != typeof(GameNormalItem) ? ((GameResourceItem)items[index]).ItemId : ((GameNormalItem)items[index]).itemId,
                            Count = items[index].GetType() != typeof(GameNormalItem) ? ((GameResourceItem)items[index]).amount : ((GameNormalItem)items[index]).quantity,
                            LeftTime = items[index].GetType() != typeof(GameNormalItem) ? 0 : ((GameNormalItem)items[index]).duration
                        };

                        m_ItemPool[index].InitItem(itemInfo, true, true);

                        m_ItemPool[index].SetViewVisible(true);
                    }
                    else
                    {
                        // When the pool runs short, a new view is made from the prefab, added to
                        // the pool and placed under the layout group at unit scale.
                        GameObject go = GameObject.Instantiate(m_RewardItemPrefab) as GameObject;
                        CommonItemBrief itembrief = go.GetComponent<CommonItemBrief>();
                        itemInfo = new CommonItemInfo()
                        {
                            ItemId = items[index].GetType() != typeof(GameNormalItem) ? ((GameResourceItem)items[index]).ItemId : ((GameNormalItem)items[index]).itemId,
                            Count = items[index].GetType() != typeof(GameNormalItem) ? ((GameResourceItem)items[index]).amount : ((GameNormalItem)items[index]).quantity,
                            LeftTime = items[index].GetType() != typeof(GameNormalItem) ? 0 : ((GameNormalItem)items[index]).duration
                        };

                        itembrief.InitItem(itemInfo, true, true);

                        itembrief.SetViewVisible(true);

                        m_ItemPool.Add(itembrief);

                        Transform tf = go.transform;
                        tf.SetParent(m_LayOutGroup.transform);
                        tf.localPosition = Vector3.zero;
                        tf.localScale = Vector3.one;
                    }
                }
            }
            
            // The field is written directly instead of through PositionId so that the redraw runs
            // even when the index was already 0.
            m_PositionId = 0;
            RefreshCurPosition();
        }
        else
        {
            m_CountDownTimeBottom.gameObject.SetActive(false);
        }

        // The figure sprite is indexed by target id and is set only when the array has an entry at
        // that index.
        if (m_TargetId < m_Figures.Length)
        {
            m_StateIcon.sprite = m_Figures[m_TargetId];
        }
    }

    public void Hide()
    {
        SetViewVisble(false);
    }
    
    void Update()
    {
        // Reads the countdown from the activity data every frame instead of counting down locally,
        // so it stays in step with server updates.
        if (m_TargetId < m_StagePoints.Length)
        {
            ShoppingStreetData data = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
            m_CurTime = data.CountDownTime;
            if (m_CurTime <= 0f)
            {
                m_CurTime = 0f;
                if (m_CurCountDownText != null)
                {
                    m_CurCountDownText.text = SystemTips.GetTipsContent("All_HaveGet");
                    m_CurCountDownText.color = Color.green;
                }
                m_CountDownTimeBottom.gameObject.SetActive(false);
            }
            else
            {
                if (m_CurCountDownText != null)
                {
                    m_CurCountDownText.text = CalOnlineTime((int)m_CurTime);
                }
                m_CountDownTimeBottom.text = CalOnlineTime((int)m_CurTime, true);
            }

            // Example: a 900 s leg with 600 s of walking and 5 waypoints gives unitTime 100; with
            // 650 s left, runTime is 250 and PositionId becomes 2. Past 600 s of walking the index
            // exceeds 5 and the icon moves to the next stage for the stay time.
            float runTime = (int)(m_CurTotleTime - m_CurTime);
            int maxIndex = m_StagePoints[m_TargetId].m_Points.Length;
            float unitTime = m_CurShoppintTime / (maxIndex + 1);
            PositionId = (int)(runTime / unitTime);
        }
        else
        {
            m_CountDownTimeBottom.gameObject.SetActive(false);
        }
    }

    private void RefreshCurPosition()
    {
        ShoppingStreetData data = ActivityLogic.Instance.GetActivityData().ShoppingStreetData;
        Transform tf;
        // Clamps the index to the last leg so maxIndex can be read even when the target id is past
        // every leg.
        int tmpTargetId = m_TargetId < m_StagePoints.Length ? m_TargetId : m_StagePoints.Length - 1;
        int maxIndex = m_StagePoints[tmpTargetId].m_Points.Length;
        if (m_TargetId < m_StagePoints.Length )
        {
            // Position 0 is the current stage and 1..maxIndex are the waypoints (1-based).
            // Anything beyond that is the next stage if the data knows that target (GetTargetIndex
            // not negative), or the last stage otherwise.
            if (PositionId < 1)
            {
                tf = m_Stages[m_TargetId];
            }
            else if (PositionId <= maxIndex && PositionId >= 1)
            {
                tf = m_StagePoints[m_TargetId].m_Points[PositionId - 1];
            }
            else
            {
                if (data.GetTargetIndex(m_TargetId + 1) >= 0)
                {
                    tf = m_Stages[m_TargetId + 1];
                }
                else
                {
                    tf = m_Stages[m_Stages.Length - 1];
                }
            }
        }
        else
        {
            tf = m_Stages[m_Stages.Length - 1];
        }
        // The icon is re-parented onto the chosen transform and placed 10 units above its pivot at
        // unit scale.
        m_roleIcon.transform.SetParent(tf);
        m_roleIcon.rectTransform.anchoredPosition3D = new Vector3(0f,10f,0f);
        m_roleIcon.transform.localScale = Vector3.one;

        for (int i = 0; i < m_StageIcons.Length; i++)
        {
            if (i < m_TargetId)
            {
                m_StageIcons[i].sprite = m_StageIconStates[1];
            }
            else if (i == m_TargetId)
            {
                if (m_PositionId == 0)
                {
                    m_StageIcons[i].sprite = m_StageIconStates[2];
                }
                else
                {
                    m_StageIcons[i].sprite = m_StageIconStates[1];
                }
            }
            else
            {
                m_StageIcons[i].sprite = m_StageIconStates[0];
            }
        }

        // Waypoints of finished legs are all drawn as passed. In the current leg, the first
        // PositionId waypoints are passed, and the remaining waypoints and every later leg are
        // drawn as not reached.
        for (int i = 0; i < m_StagePoints.Length; i++)
        {
            Image currentImg;
            if (i < m_TargetId)
            {
                for (int j = 0; j < m_StagePoints[i].m_Points.Length; j++)
                {
                    currentImg = m_StagePoints[i].m_Points[j].gameObject.GetComponent<Image>();
                    currentImg.sprite = m_WayPointStates[0];
                    currentImg.rectTransform.sizeDelta = new Vector2(17f, 17f);
                }
                
            }
            else if (i == m_TargetId)
            {
                for (int j = 0; j < m_StagePoints[i].m_Points.Length; j++)
                {
                    if (j < m_PositionId)
                    {
                        currentImg = m_StagePoints[i].m_Points[j].gameObject.GetComponent<Image>();
                        currentImg.sprite = m_WayPointStates[0];
                        currentImg.rectTransform.sizeDelta = new Vector2(17f, 17f);
                    }
                    else
                    {
                        currentImg = m_StagePoints[i].m_Points[j].gameObject.GetComponent<Image>();
                        currentImg.sprite = m_WayPointStates[1];
                        currentImg.rectTransform.sizeDelta = new Vector2(8f, 8f);
                    }
                }
            }
            else
            {
                for (int j = 0; j < m_StagePoints[i].m_Points.Length; j++)
                {
                    currentImg = m_StagePoints[i].m_Points[j].gameObject.GetComponent<Image>();
                    currentImg.sprite = m_WayPointStates[1];
                    currentImg.rectTransform.sizeDelta = new Vector2(8f, 8f);
                }
            }
        }
    }

    /// <summary>
    /// Splits whole seconds into hours, minutes and seconds. Example: 3725 gives "01:02:05", or
    /// with isChinese 1, 2 and 5, each followed by its localized unit tip; the hour part is left
    /// out when it is zero.
    /// </summary>
    private string CalOnlineTime(float seconds, bool isChinese = false)
    {
        int times = (int)seconds;
        int hour = times / 3600;
        int min = (times - hour * 3600) / 60;
        int second = times - hour * 3600 - min * 60;
        if (!isChinese)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, second);
        }
        else
        {
            if (hour == 0)
            {
                return min + SystemTips.GetTipsContent("All_MinuteSimple") + second + SystemTips.GetTipsContent("All_Second");
            }
            return hour + SystemTips.GetTipsContent("All_Hour") + min + SystemTips.GetTipsContent("All_MinuteSimple") + second + SystemTips.GetTipsContent("All_Second");
        }
    }

    private void OnEnable()
    {
        // The listener lives only while the panel is enabled, so notifications arriving while it
        // is hidden do not trigger a refresh.
        EventManager.AddL2UEventListener("L2U_PlayerActivityShoppingStreetStateNtf", OnHandleShoppingStreetStateNtf);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityShoppingStreetStateNtf", OnHandleShoppingStreetStateNtf);
    }

    private void OnHandleShoppingStreetStateNtf()
    {
        ReFresh();
    }

    private void Clear()
    {
        // Only hides the pooled views; they stay in m_ItemPool for reuse by the next ReFresh.
        for (int i = 0; i < m_ItemPool.Count; i++)
        {
            m_ItemPool[i].gameObject.SetActive(false);
        }
    }
}
