/*
 * One firework button on the panel, showing the cost item, the owned count for paid levels and a
 * cooldown overlay. FireWorksControl calls InitFireWork with the cooldown length and itself, then
 * InitData with the bag count. A click checks the cooldown and the count and, if both pass, asks
 * the panel to launch. The panel calls StartCD after the player's own firework plays, and Update
 * counts the cooldown down and redraws it.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class FireWorkItem : CommonItemBase
{
    [SerializeField]
    private GameObject m_NumGO;
    [SerializeField]
    private Text m_TxtCount;
    [SerializeField]
    private Image m_ImgCD;
    [SerializeField]
    private Text m_TxtCD;
    [SerializeField]
    private Text m_FireWorkName;
    /// <summary>
    /// Set per button in the inspector; it decides the cost item and whether the count is shown.
    /// </summary>
    public EFireWorkLevel m_FireWorkLevel;
    private float m_IntervalTime;
    private FireWorksControl m_FireWorksControl;

    private bool m_InCD = false;
    private float m_CoolTime = 0f;
    private int m_Count = 0;
    private int m_CostItemCount;


    protected override void Update()
    {
        base.Update();
        if (m_InCD)
        {
            m_CoolTime -= Time.deltaTime;
            // The cooldown ends once the time goes below zero. RefreshCD still runs once
            // afterwards, redrawing the hidden overlay at 0.
            if (m_CoolTime < 0)
            {
                m_InCD = false;
                m_CoolTime = 0;
                m_ImgCD.gameObject.SetActive(false);
            }
            RefreshCD();
        }
    }

    public void InitFireWork(float intervalTime, FireWorksControl fireWorksControl)
    {
        m_IntervalTime = intervalTime;
        m_FireWorksControl = fireWorksControl;
        m_InCD = false;
        m_ImgCD.gameObject.SetActive(false);
        // Free fireworks hide the count.
        m_NumGO.SetActive(m_FireWorkLevel != EFireWorkLevel.Free);
        int itemId = 0;
        if (m_FireWorkLevel == EFireWorkLevel.Advance)
        {
            itemId = ServerSetting.CoupleSetting.advanceFireworkCostItemId;
            m_CostItemCount = ServerSetting.CoupleSetting.advanceFireworkCostItemCount;
        }
        else if (m_FireWorkLevel == EFireWorkLevel.Normal)
        {
            itemId = ServerSetting.CoupleSetting.normalFireworkCostItemId;
            m_CostItemCount = ServerSetting.CoupleSetting.normalFireworkCostItemCount;
        }
        else if (m_FireWorkLevel == EFireWorkLevel.Free)
        {
            itemId = ServerSetting.CoupleSetting.freeFireworkCostItemId;
            m_CostItemCount = ServerSetting.CoupleSetting.freeFireworkCostItemCount;
        }
        InitItem(itemId,false,true);
        if (ItemStaticData != null)
        {
            m_FireWorkName.text = ItemStaticData.Name;
        }
        else
        {
            Debug.LogError("item.bytes have not the itemId:" + itemId);
        }
    }

    public void InitData(int count)
    {
        // m_Count stays 0 for Free, so a click on a Free button passes only if the configured free
        // cost count is 0 or less.
        if (m_FireWorkLevel != EFireWorkLevel.Free)
        {
            m_Count = count;
            m_TxtCount.text = "X" + count;
        }
    }

    public void OnClickEmission()
    {
        if (m_InCD)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Wedding_FireWokrsCDing"), false);
            return;
        }
        // When there are not enough items, the item id goes to the shopping cart logic instead of
        // launching.
        if (m_Count < m_CostItemCount)
        {
            if (ItemStaticData != null)
            {
                ShoppingCartLogic.Instance.HandleItemNotEnough(ItemStaticData.Id);
            }
            else
            {
                Debug.LogError("item.bytes have not the changeOathItem:" + ServerSetting.CoupleSetting.changeOathItemId);
            }
            return;
        }
        m_FireWorksControl.EmissionFireWork(m_FireWorkLevel);
    }

    public void StartCD()
    {
        m_InCD = true;
        m_ImgCD.gameObject.SetActive(true);
        m_CoolTime = m_IntervalTime;
    }

    private void RefreshCD()
    {
        m_TxtCD.text = Mathf.CeilToInt(m_CoolTime).ToString();
        // The fill runs from 1 down to 0. For example, with a 3-second interval and 1.2 s left,
        // the label reads 2 and the fill is 0.4.
        m_ImgCD.fillAmount = m_CoolTime / m_IntervalTime;
    }
}//end FireWorkItem
