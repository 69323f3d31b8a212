/*
 * Maintains a room-list filter with two conditions, room state and dance mode, stored as integers
 * keyed by condition type, and sends it to the lobby control as a list of SceneListFilterCond
 * whenever it changes. InitFilter collapses the mode drop-down, resets both conditions to None,
 * sends the first filter and only then marks the component initialised. Opening the drop-down
 * fills a reusable pool of mode items with every mode except the current one. Picking a mode
 * collapses the drop-down, updates the label and the Mode condition, and sends the new filter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Protocols;

public class DanceRoomFilter : MonoBehaviour
{
    // 模式选项
    [SerializeField]
    private GameObject m_ComboModeUI;
    [SerializeField]
    private Transform m_ModeParent;
    [SerializeField]
    private DanceLobbyControl m_LobbyControl;
    // 房间等待状态
    [SerializeField]
    private Toggle m_ToggleRoomWaiting;
    // 模式列表
    [SerializeField]
    private ModeItem m_PreModeItem;
    [SerializeField]
    private Text m_TxtCurModeName;
    [SerializeField]
    private ListBox m_ListBox;
    [SerializeField]
    private RectTransform m_ListBoxBlock;
    [SerializeField]
    private RectTransform m_TriangleRectt;

    /// <summary>
    /// Stays false until InitFilter has sent its reset filter, so a waiting-toggle call that
    /// arrives before or during initialisation sends no extra request.
    /// </summary>
    private bool m_IsInited;

    private EDanceMode m_CurDanceMode;
    private Dictionary<EDanceSceneListFilterCond, int> m_DictRoomListCondition = new Dictionary<EDanceSceneListFilterCond, int>();
    private List<ModeItem> m_ModeItems = new List<ModeItem>();

    public void InitFilter()
    {
        m_ComboModeUI.gameObject.SetActive(true);
        m_ToggleRoomWaiting.isOn = false;

        Hide();
        SetCurMode(EDanceMode.None);
        SetRoomFilterCondition(EDanceSceneListFilterCond.State, (int)EDanceSceneState.None);
        SetRoomFilterCondition(EDanceSceneListFilterCond.Mode, (int)EDanceMode.None);
        // Both conditions are stored before this single call, so the first filter already carries
        // a State entry and a Mode entry.
        m_LobbyControl.OnHandleRoomFilter(CalcFilter());

        m_IsInited = true;
    }

    public void OnToggleRoomWaiting(bool isSelect)
    {
        if (m_IsInited)
        {
            // Checked maps to Waiting and unchecked maps back to None, the same value InitFilter
            // starts with.
            EDanceSceneState state = isSelect ? EDanceSceneState.Waiting : EDanceSceneState.None;
            SetRoomFilterCondition(EDanceSceneListFilterCond.State, (int)state);
            m_LobbyControl.OnHandleRoomFilter(CalcFilter());
        }
    }

    public void OnSelectDanceMode(EDanceMode danceMode)
    {
        Hide();
        SetCurMode(danceMode);
        SetRoomFilterCondition(EDanceSceneListFilterCond.Mode, (int)danceMode);
        m_LobbyControl.OnHandleRoomFilter(CalcFilter());
    }

    public void OnClickListBox()
    {
        // Expanded state: enlarge the block, rotate the triangle by -90 degrees and rebuild the
        // options each time the list opens, so the current mode never appears in it.
        if (m_ListBox.IsUnfloded)
        {
            m_ListBoxBlock.sizeDelta = Vector2.one * 2000;
            m_TriangleRectt.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            RefreshModeItemList(GetModeShowList());
        }
        else
        {
            m_ListBoxBlock.sizeDelta = new Vector2(130, 30);
            m_TriangleRectt.localRotation = Quaternion.identity;
        }
    }

    private void Hide()
    {
        m_ListBox.IsUnfloded = false;
        m_ListBoxBlock.sizeDelta = new Vector2(130, 30);
        m_TriangleRectt.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Reuses pooled items by index. With 4 pooled items and 3 modes, items 0 to 2 stay active and
    /// item 3 is hidden. With 1 pooled item and 3 modes, item 0 is activated and two new ones are
    /// instantiated. Equal counts take the second branch and simply activate every item.
    /// </summary>
    private void RefreshModeItemList(List<EDanceMode> modeList)
    {
        if (m_ModeItems.Count > modeList.Count)
        {
            for (int i = 0; i < m_ModeItems.Count; i++)
            {
                m_ModeItems[i].gameObject.SetActive(i < modeList.Count);
            }
        }
        else
        {
            int modeItemCount = m_ModeItems.Count;
            for (int i = 0; i < modeList.Count; i++)
            {
                if (i < modeItemCount)
                {
                    m_ModeItems[i].gameObject.SetActive(true);
                }
                else
                {
                    var go = Instantiate(m_PreModeItem.gameObject) as GameObject;
                    m_ModeItems.Add(go.GetComponent<ModeItem>());
                }
            }
        }

        // Active items are bound to modeList by the same index, so item i shows modeList[i]. Every
        // active item is re-parented and has its transform reset on each refresh.
        for (int i = 0; i < m_ModeItems.Count; i++)
        {
            if (m_ModeItems[i].gameObject.activeSelf)
            {
                var item = m_ModeItems[i];
                item.transform.SetParent(m_ModeParent);
                GlobalFunc.InitialTransform(item.transform);
                item.InitUI(modeList[i], this);
            }
        }
    }

    private void SetCurMode(EDanceMode eMode)
    {
        m_CurDanceMode = eMode;
        // The label is a tips lookup keyed by the enum name, for example "DanceMode_Karaoke".
        m_TxtCurModeName.text = SystemTips.GetTipsContent("DanceMode_" + eMode.ToString());
    }

    private List<EDanceMode> GetModeShowList()
    {
        List<EDanceMode> modeInArray = new List<EDanceMode>();
        modeInArray.Add(EDanceMode.None);
        modeInArray.Add(EDanceMode.Bubble);
        modeInArray.Add(EDanceMode.Audition);
        modeInArray.Add(EDanceMode.Karaoke);
        // Removes the current mode, so for Bubble the list is None, Audition, Karaoke. If the
        // current mode is not one of the four, Remove finds nothing and all four stay.
        modeInArray.Remove(m_CurDanceMode);
        return modeInArray;
    }

    /// <summary>
    /// Add or overwrite, so each condition type appears at most once in the filter.
    /// </summary>
    private void SetRoomFilterCondition(EDanceSceneListFilterCond cond, int param)
    {
        if (m_DictRoomListCondition.ContainsKey(cond))
            m_DictRoomListCondition[cond] = param;
        else
            m_DictRoomListCondition.Add(cond, param);
    }

    /// <summary>
    /// Builds a fresh list on every call, in the dictionary's enumeration order, with one
    /// SceneListFilterCond per stored condition.
    /// </summary>
    private List<SceneListFilterCond> CalcFilter()
    {
        List<SceneListFilterCond> list = new List<SceneListFilterCond>();
        foreach (var keyValue in m_DictRoomListCondition)
        {
            SceneListFilterCond cond = new SceneListFilterCond();
            cond.conditon = (int)keyValue.Key;
            cond.param = keyValue.Value;
            list.Add(cond);
        }
        return list;
    }
}
