/*
 * Lists real-time challenge records with a three-option dropdown filter and a lazily built detail
 * panel. InitView stores the records. RefreshView hides every row, fills one row per record
 * (cloning the first row as needed) and shows it only if it passes the filter: 0 keeps attackers
 * from the local player's dance group, 1 keeps the others, any other index keeps all. Choosing a
 * filter option updates the label, redraws and collapses the dropdown. Rows read Tips and
 * FlagSprites from this view and open RecordDetailView.
 */
using System;
using System.Collections.Generic;



using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// 跛时鄳盯
/// </summary>
public class GBRealTimeRecordView : MonoBehaviour
{
    [SerializeField]
    private GBRankRecordView m_RankRecordView;
    [SerializeField]
    private string[] m_Tips;

    [SerializeField]
    private Sprite[] m_FlagSprites;

    [SerializeField]
    private ScrollRect mScorllRect;

    [SerializeField]
    private Text m_currentModeTxt;

    [SerializeField]
    private GameObject[] m_ObjsForChoose;

    [SerializeField]
    private Transform m_TriImg;

    [SerializeField]
    private RectTransform m_MaskTran;

    [SerializeField]
    private GameObject m_FilterBlocking;

    [SerializeField]
    private GameObject m_RecordDetailPreb;

    private GBRecordDetail m_RecordDetailView;

    /// <summary>
    /// 缕逄猁弍
    /// </summary>
    [SerializeField]
    List<GBRealTimeRecordItem> recordList = new List<GBRealTimeRecordItem>();

    /// <summary>
    /// Starts at 2, so all records show until another option is picked. It also indexes
    /// m_ObjsForChoose for the label.
    /// </summary>
    private int currentFilterIndex = 2;
    /// <summary>
    /// 戝洟鄳盯数猁弍
    /// </summary>
    private List<ChallengeRecord> challengeRecords = new List<ChallengeRecord>();

    /// <summary>
    /// Set only by InitView: true when that call redrew immediately.
    /// </summary>
    private bool m_refreshDone = false;

    #region Part Property
    public bool RefreshDone
    {
        get { return m_refreshDone; }
    }

    public string[] Tips
    {
        get { return m_Tips; }
    }

    public Sprite[] FlagSprites
    {
        get { return m_FlagSprites; }
    }

    /// <summary>
    /// Built on first access from the prefab under the rank record view. It is placed last among
    /// siblings so it draws on top, with unit scale, zero anchored position and zero size delta. A
    /// child named Blocking, if present, gets a Button (added when missing) whose click hides the
    /// panel. This wiring runs once, because later accesses return the cached instance.
    /// </summary>
    public GBRecordDetail RecordDetailView
    {
        get
        {
            if (m_RecordDetailView == null)
            {
                var element = (GameObject)Instantiate(m_RecordDetailPreb);
                element.transform.SetParent(this.m_RankRecordView.transform);
                element.transform.SetAsLastSibling();
                element.transform.localScale = Vector3.one;
                element.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                element.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                m_RecordDetailView = element.GetComponent<GBRecordDetail>();
                var blockingTran = element.transform.Find("Blocking");
                if (blockingTran!=null)
                {
                    var blockingBtn = blockingTran.GetComponent<Button>();
                    if (blockingBtn==null)
                    {
                        blockingBtn = blockingTran.gameObject.AddComponent(typeof(Button)) as Button;
                    }
                    blockingBtn.onClick.AddListener(HideDetailPanel);
                }

                
            }
            return m_RecordDetailView;
        }
    }
    #endregion

    #region External Method
    /// <summary>
    /// Shows the blocking layer, turns the triangle 90 degrees and tweens the mask to 125x108 over
    /// 0.2 seconds. Of the first three options, only those other than the current one are shown.
    /// </summary>
    public void OnClickFilter()
    {
        m_FilterBlocking.SetActive(true);
        m_TriImg.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        TweenSize.Tween(m_MaskTran.gameObject, new Vector2(125, 108), EaseType.Linear, LoopType.None, 0.2f);
        for (int i = 0; i < 3; i++)
        {
            m_ObjsForChoose[i].SetActive(i != currentFilterIndex);
        }
      
    }

    public void OnClickFilterIndex(int i)
    {
        this.currentFilterIndex = i;
        // The label copies the text of the chosen option's first child, so the option order must
        // match the filter indices RefreshView uses.
        m_currentModeTxt.text = m_ObjsForChoose[currentFilterIndex].transform.GetChild(0).GetComponent<Text>().text;
        RefreshView();
       
        // The redraw happens before closing, so the list is already filtered when the dropdown
        // collapses.
        OnCloseFilter();
    }

    public void OnCloseFilter()
    {
        m_FilterBlocking.SetActive(false);
        m_TriImg.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // Collapses the mask height to zero at once, without a tween.
        m_MaskTran.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    }


    /// <summary>
    /// 无复涔☉
    /// </summary>
    /// <param name="list">Rank</param>
    /// <param name="refreshNow"></param>
    public void InitView(List<ChallengeRecord>list,bool refreshNow = true)
    {
        m_refreshDone = refreshNow;
        // A null list leaves every row hidden on refresh.
        challengeRecords = list;
        if (refreshNow)
            RefreshView();
    }

    public void RefreshView()
    {
        for (int i = 0; i < recordList.Count; i++)
        {
            recordList[i].gameObject.SetActive(false);
        }

        if (challengeRecords == null)
            return;


        for (int i = 0; i < challengeRecords.Count; i++)
        {
            GBRealTimeRecordItem item = null;
            if (i >= recordList.Count)
            {
                var element = Instantiate(recordList[0].transform) as Transform;
                element.SetParent(recordList[0].transform.parent, false);
                item = element.GetComponent<GBRealTimeRecordItem>();
                recordList.Add(item);
            }
            if (item == null)
            {
                item = recordList[i];
            }
            // Every row is initialised even when the filter then keeps it hidden; rows past the
            // record count stay hidden from the first loop.
            item.InitItem(challengeRecords[i]);

            // Filter 0: only records whose attacker is in the local player's dance group.
            if (currentFilterIndex == 0)
            {
                if (challengeRecords[i].attacker.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else if (currentFilterIndex == 1)
            {
                // Filter 1: only attackers from other groups.
                if (challengeRecords[i].attacker.groupId != GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId)
                {
                    item.gameObject.SetActive(true);
                }
            }
            else
            {
                item.gameObject.SetActive(true);
            }
        }
    }
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void ShowTipBox()
    {
              m_RankRecordView.ShowTipBox(SystemTips.GetIntroContent("GuildBattle_RealTimeRecordView"));
    }

    #endregion

    #region Native Method
    /// <summary>
    /// On each activation the dropdown starts closed, the label matches the kept filter index and
    /// the list scrolls to the top (normalized position 1).
    /// </summary>
    void OnEnable()
    {
        OnCloseFilter();
        m_currentModeTxt.text = m_ObjsForChoose[currentFilterIndex].transform.GetChild(0).GetComponent<Text>().text;
        this.mScorllRect.verticalNormalizedPosition = 1;
    }

    void OnDisable()
    {
        OnCloseFilter();
    }

    /// <summary>
    /// Click handler attached to the detail panel's Blocking button.
    /// </summary>
    void HideDetailPanel()
    {
        RecordDetailView.gameObject.SetActive(false);
    }
    #endregion
}
