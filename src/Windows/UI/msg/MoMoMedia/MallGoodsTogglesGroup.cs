/*
 * Fills one toggle group with category toggles, reusing items made earlier and creating more from
 * the prefab when needed. Each toggle is labelled with its EMomoMallDetailToggleType name, and
 * leftover items are hidden. The toggle of the selected type is turned on last. Value changes
 * reach the caller's callback only for active toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MallGoodsTogglesGroup : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_Layout;
    [SerializeField]
    private GameObject m_ToggleItemPreb;

    private Action<Toggle> m_OnClickToggle;
    private readonly List<MallGoodsToggleItem> m_ToggleItems = new List<MallGoodsToggleItem>();

    public List<MallGoodsToggleItem> ToggleItems
    {
        get { return m_ToggleItems; }
    }

    public void ShowView(List<int> toggleTypes, int selectType, Action<Toggle> onClickToggle)
    {
        m_OnClickToggle = onClickToggle;
        Toggle selectToggle = null;
        for (int i = 0; i < toggleTypes.Count; i++)
        {
            if (i >= m_ToggleItems.Count)
            {
                GameObject go = (GameObject)Instantiate(m_ToggleItemPreb);
                go.transform.SetParent(m_Layout);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                Toggle newToggle = go.GetComponent<Toggle>();
                newToggle.group = m_Layout.GetComponent<ToggleGroup>();
                // The lambda captures this toggle, so each listener reports its own toggle; it is
                // added only at creation, so reusing an item never stacks listeners.
                newToggle.onValueChanged.AddListener(isOn => OnToggleValueChanged(newToggle));
                m_ToggleItems.Add(go.GetComponent<MallGoodsToggleItem>());
            }
            MallGoodsToggleItem item = m_ToggleItems[i];
            item.ToggleType = ((EMomoMallDetailToggleType)toggleTypes[i]).ToString();
            item.gameObject.SetActive(true);
            Toggle toggle = item.GetComponent<Toggle>();
            // All toggles start off, so turning the selected one on below always raises a change,
            // even if it was on before.
            toggle.isOn = false;
            if (toggleTypes[i] == selectType)
            {
                selectToggle = toggle;
            }
        }
        for (int i = toggleTypes.Count; i < m_ToggleItems.Count; i++)
        {
            m_ToggleItems[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        // Done after the group is active; when no type matches selectType, every toggle stays off.
        if (selectToggle != null)
        {
            selectToggle.isOn = true;
        }
    }

    private void OnToggleValueChanged(Toggle toggle)
    {
        if (toggle.gameObject.activeSelf && m_OnClickToggle != null)
        {
            m_OnClickToggle(toggle);
        }
    }
}
