/*
 * Shows short text tips as a few stacked lines that slide up and out. Push queues strings, and
 * Update releases one every m_Interval seconds while m_Processing is set and the player location
 * allows it. ShowTip draws on a fixed pool of m_InitItemCount line objects built in Awake. The
 * pool is tracked by array index in a free list and a used list, with the oldest line first in the
 * used list. Existing lines move up before the new one is filled. Items report back through index
 * callbacks: ItemLifeTimeOutAction slides a line away, and FreeOneTip returns it to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 贴士提示控制
/// </summary>
public class TieshiTipsControl : MonoBehaviour
{
    /// <summary>
    /// Rest position of every idle item; a pooled item is parked here, so a newly shown tip appears
    /// here.
    /// </summary>
    [SerializeField]
    private RectTransform m_Bottom;
    /// <summary>
    /// Start point of the exit slide used when no item is free; the oldest line moves from here to
    /// m_OutFrame.
    /// </summary>
    [SerializeField]
    private RectTransform m_Top;
    [SerializeField]
    private RectTransform m_OutFrame;
    [SerializeField]
    private float m_Duration;        //动画移动持续时间
    [SerializeField]
    private int m_InitItemCount = 3;     //初始元素个数
    /// <summary>
    /// Compared against wall-clock seconds from DateTime.Now, so Time.timeScale does not affect it.
    /// </summary>
    [SerializeField]
    private float m_Interval;        //间隔时间（每条提示文字出现的间隔时间）
    [SerializeField]
    private GameObject m_TipItemPreb;    //元素预设

    private Transform m_Transform;
    /// <summary>
    /// Starts at DateTime.MinValue, so the first queued tip passes the interval check at once.
    /// </summary>
    private DateTime m_LastTipTime;       //最近一个需要显示的提示显示的时间

    /// <summary>
    /// Pending tips in arrival order; index 0 is shown next.
    /// </summary>
    private readonly List<string> m_TipsStrList = new List<string>();
    /// <summary>
    /// Set by Push and cleared when the queue empties or by ClearAllTips; while it is false, Update
    /// does nothing.
    /// </summary>
    private bool m_Processing;      //正常运行模式

    /// <summary>
    /// An item's position in this array is the index used by both lists and passed to every
    /// completion callback.
    /// </summary>
    private GameObject[] m_TipObjArr;       //元素预设对象数组
    /// <summary>
    /// GetOneTip appends and FreeOneTip removes by value, so element 0 is the oldest line on
    /// screen, which ShowTip's callbacks rely on.
    /// </summary>
    private List<int> m_UsedTipObjList;     //已经使用的元素对象的索引列表
    private List<int> m_FreeTipObjList;     //空闲的元素对象的索引列表

    #region Public Interface

    public void Push(string tip)
    {
        // A tip is queued even while CanShowView is false, and it waits there until the location
        // allows display.
        m_TipsStrList.Add(tip);
        m_Processing = true;
    }

    public void Push(string tip, MsgBoxItemModel msgBoxItemModel)
    {
        // Also hands the model to the shared message box on CommonUI.
        Push(tip);
        CommonUI.Instance.MsgBox.Push(msgBoxItemModel);
    }

    public void SetVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void ClearAllTips()
    {
        // Only drops tips still waiting; lines already on screen keep their animations.
        m_TipsStrList.Clear();
        m_Processing = false;
    }
    #endregion


    #region Mono method

    private void Awake()
    {
        // Keeps this control across scene loads, so queued tips outlive a scene change.
        DontDestroyOnLoad(this);
        m_Transform = transform;
        m_Processing = false;
        m_LastTipTime = DateTime.MinValue;

        InitTipObjArr();
    }

    private void Update()
    {
        if (m_Processing)
        {
            if (m_TipsStrList.Count > 0)
            {
                DateTime curTime = DateTime.Now;
                // At most one tip leaves the queue per frame, and only m_Interval seconds after
                // the last one. Example: with m_Interval 1, three tips pushed in one frame appear
                // at about 0, 1 and 2 seconds.
                if (curTime.Subtract(m_LastTipTime).TotalSeconds >= m_Interval && CanShowView())
                {
                    ShowTip(m_TipsStrList[0]);
                    m_TipsStrList.RemoveAt(0);
                    m_LastTipTime = curTime;
                }
            }
            else
            {
                // Clearing the flag skips the time check until the next Push.
                m_Processing = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitTipObjArr()
    {
        // With a count of zero or less, no pool or index lists are created.
        if (m_InitItemCount > 0)
        {
            m_TipObjArr = new GameObject[m_InitItemCount];
            m_FreeTipObjList = new List<int>();
            m_UsedTipObjList = new List<int>();
            for (int i = 0; i < m_InitItemCount; i++)
            {
                // Each item starts parented here, hidden and at m_Bottom, and stores its index so
                // its callbacks can name it.
                GameObject itemObj = (GameObject)Instantiate(m_TipItemPreb);
                itemObj.transform.SetParent(m_Transform);
                itemObj.transform.localPosition = m_Bottom.localPosition;
                itemObj.transform.localScale = Vector3.one;

                itemObj.SetActive(false);
                TieshiTipItem tipItem = itemObj.GetComponent<TieshiTipItem>();
                tipItem.Index = i;
                tipItem.LifeTimeOutAction = ItemLifeTimeOutAction;

                m_TipObjArr[i] = itemObj;
                m_FreeTipObjList.Add(i);
            }
        }
    }

    /// <summary>
    /// 元素动画结束后的回调函数
    /// </summary>
    /// <param name="index"></param>
    private void ItemLifeTimeOutAction(int index)
    {
        GameObject itemObj = m_TipObjArr[index];
        TieshiTipItem tipItem = itemObj.GetComponent<TieshiTipItem>();
        tipItem.StartMoveLeft(itemObj.transform.localPosition, itemObj.transform.localPosition - new Vector3(169.0f, 0.0f, 0.0f),
                                m_Duration, FreeOneTip);
    }

    /// <summary>
    /// 获取一个空闲元素对象
    /// </summary>
    /// <returns></returns>
    private GameObject GetOneTip()
    {
        // Returns null after logging when every pooled item is in use.
        if (m_FreeTipObjList.Count == 0)
        {
            Debug.LogError("There is no free tip obj now !");
            return null;
        }

        // Moves the front of the free list to the end of the used list, making it the newest line;
        // it is activated here, but the caller sets its text.
        int cachedIndex = m_FreeTipObjList[0];
        m_FreeTipObjList.RemoveAt(0);
        m_UsedTipObjList.Insert(m_UsedTipObjList.Count, cachedIndex);

        GameObject itemObj = m_TipObjArr[cachedIndex];
        itemObj.SetActive(true);
        return itemObj;
    }

    /// <summary>
    /// 释放一个元素对象
    /// </summary>
    /// <param name="index"></param>
    private void FreeOneTip(int index)
    {
        GameObject itemObj = m_TipObjArr[index];
        Text itemText = itemObj.GetComponentInChildren<Text>();
        // Only an item with a Text child is reset; without one it stays active and listed as used.
        if (itemText != null)
        {
            itemText.text = string.Empty;
            itemObj.SetActive(false);
            // Parking it back at m_Bottom means the next GetOneTip shows it in the bottom slot.
            itemObj.transform.localPosition = m_Bottom.localPosition;

            m_FreeTipObjList.Add(index);
            m_UsedTipObjList.Remove(index);
        }
    }

    /// <summary>
    /// 显示一个提示
    /// </summary>
    /// <param name="tip"></param>
    private void ShowTip(string tip)
    {
        // The branch depends on how many pool items are free, matched against the fixed counts 3,
        // 2, 1 and 0.
        int freeCount = m_FreeTipObjList.Count;
        // Three free items, the whole default pool: the tip goes straight into a free item at
        // m_Bottom with no movement.
        if (freeCount == 3)
        {
            GameObject itemObj = GetOneTip();
            Text itemText = itemObj.GetComponentInChildren<Text>();
            itemText.text = tip;
        }
        else if (freeCount == 2 || freeCount == 1)
        {
            // Every visible line rises 45 units together. Example: with lines A (oldest) and B in
            // use, both rise; when A's move completes, a free item takes the new tip at the
            // bottom, giving A, B, new.
            for (int i = 0; i < m_UsedTipObjList.Count; i++)
            {
                int cachedIndex = m_UsedTipObjList[i];
                GameObject itemObj = m_TipObjArr[cachedIndex];

                TieshiTipItem tipItem = itemObj.GetComponent<TieshiTipItem>();
                tipItem.StartMoveUp(itemObj.transform.localPosition, itemObj.transform.localPosition + new Vector3(0.0f, 45.0f, 0.0f),
                    m_Duration, (index) =>
                    {
                        // Only the oldest line's completion places the tip, so it is set once and
                        // not once per moving line.
                        if (index == m_UsedTipObjList[0])//最旧的一个
                        {
                            GameObject item = GetOneTip();
                            Text text = item.GetComponentInChildren<Text>();
                            text.text = tip;
                        }
                    });
            }
        }
        else if (freeCount == 0)
        {
            // No free item: the oldest line slides from m_Top to m_OutFrame and is freed, then the
            // rest rise and the freed slot takes the new tip.
            GameObject itemObj = m_TipObjArr[m_UsedTipObjList[0]];
            if (itemObj != null)
            {
                TieshiTipItem tipItem = itemObj.GetComponent<TieshiTipItem>();
                tipItem.StartMoveLeft(m_Top.localPosition, m_OutFrame.localPosition, m_Duration, (index) =>
                    {
                        //移除最下面的文字
                        FreeOneTip(index);
                        // After the free, the used list no longer holds the removed line, so its
                        // element 0 is the next oldest.
                        for (int i = 0; i < m_UsedTipObjList.Count; i++)
                        {
                            int cachedIndex = m_UsedTipObjList[i];
                            GameObject itemObj1 = m_TipObjArr[cachedIndex];

                            TieshiTipItem tipItem1 = itemObj1.GetComponent<TieshiTipItem>();
                            tipItem1.StartMoveUp(itemObj1.transform.localPosition, itemObj1.transform.localPosition + new Vector3(0.0f, 45.0f, 0.0f),
                                m_Duration, (index1) =>
                                {
                                    // Same single-placement check as in the one-or-two-free case.
                                    if (index1 == m_UsedTipObjList[0])//最早后面的一个（（压到最下面的一个））
                                    {
                                        GameObject item = GetOneTip();
                                        Text text = item.GetComponentInChildren<Text>();
                                        text.text = tip;
                                    }
                                });
                        }
                    });
            }
        }
    }

    /// <summary>
    /// Tips are held in the queue, not dropped, while the player is in the dance or wedding scene.
    /// </summary>
    private bool CanShowView()
    {
        switch (GlobalDefine.s_CurPlayerLocation)
        {
            case EPlayerLocation.DANCESCENE:
            case EPlayerLocation.WEDDINGSCENE:
                return false;
            default:
                return true;
        }
    }
}
