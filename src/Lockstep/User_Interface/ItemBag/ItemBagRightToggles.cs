/*
 * Shows toggles, one per id, drawn from a pool of toggle instances that grows as needed and hides
 * what is left over. Ids below EItemBagRightToggleType.All name collocations and are labelled with
 * the collocation's name; other ids take their label from SystemTips. Choosing a different toggle
 * stores it as selected and passes its id to the callback given to ShowView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemBagRightToggles : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_Layout;
    [SerializeField]
    private Toggle m_TogglePreb;

    private Action<int> m_OnClickToggle;
    private List<int> m_ToggleIds = new List<int>();
    private int m_SelectedToggleId;
    /// <summary>
    /// True while RefreshView sets isOn itself, so those changes are not taken as clicks.
    /// </summary>
    private bool m_IsRefreshing = false;
    private readonly List<Toggle> m_Toggles = new List<Toggle>();

    public void ShowView(List<int> toggleIds, int selectedToggleId, Action<int> onClickToggle)
    {
        // A null id list counts as empty.
        m_ToggleIds = toggleIds ?? new List<int>();
        m_SelectedToggleId = selectedToggleId;
        m_OnClickToggle = onClickToggle;
        RefreshView();
    }

    public void RefreshView()
    {
        m_IsRefreshing = true;
        for (int i = 0; i < m_ToggleIds.Count; i++)
        {
            if (i >= m_Toggles.Count)
            {
                Toggle newToggle = Instantiate(m_TogglePreb.gameObject).GetComponent<Toggle>();
                newToggle.transform.SetParent(m_Layout);
                newToggle.transform.localScale = Vector3.one;
                newToggle.group = m_Layout.GetComponent<ToggleGroup>();
                // The lambda captures this iteration's newToggle, so each listener reports its own
                // toggle.
                newToggle.onValueChanged.AddListener(isOn => OnToggleValueChanged(newToggle, isOn));
                m_Toggles.Add(newToggle);
            }
            Toggle toggle = m_Toggles[i];
            toggle.name = "Toggle" + m_ToggleIds[i];
            // An id at or above All, or a collocation id that isn't found, is labelled with the
            // tips text keyed "ItemBag_" plus the enum name of the id.
            Collocation col = m_ToggleIds[i] < (int)EItemBagRightToggleType.All ? ItemBagLogic.Instance.GetCollocationById(m_ToggleIds[i]) : null;
            toggle.GetComponentInChildren<Text>(true).text = col != null ? col.Name : SystemTips.GetTipsContent("ItemBag_" + (EItemBagRightToggleType)m_ToggleIds[i]);
            toggle.gameObject.SetActive(true);
            // Only the toggle whose id equals the selection starts on; if the layout has a
            // ToggleGroup, it keeps the others off.
            toggle.isOn = m_ToggleIds[i] == m_SelectedToggleId;
        }
        for (int i = m_ToggleIds.Count; i < m_Toggles.Count; i++)
        {
            m_Toggles[i].gameObject.SetActive(false);
        }
        m_IsRefreshing = false;
    }

    public Toggle GetToggleItemByToggleId(int toggleId)
    {
        int index = m_ToggleIds.IndexOf(toggleId);
        // Returns the toggle at the id's first position, or null when the id isn't listed.
        return index >= 0 && index < m_Toggles.Count ? m_Toggles[index] : null;
    }

    private void OnToggleValueChanged(Toggle clicked, bool isOn)
    {
        // Turning a toggle off and changes made during refresh are ignored, and picking the
        // already selected id calls nothing.
        if (m_IsRefreshing || !isOn)
        {
            return;
        }
        for (int i = 0; i < m_ToggleIds.Count; i++)
        {
            if (m_Toggles[i] == clicked && m_ToggleIds[i] != m_SelectedToggleId)
            {
                // The selection is stored before the callback runs, so a RefreshView from inside
                // the callback keeps this toggle on.
                m_SelectedToggleId = m_ToggleIds[i];
                if (m_OnClickToggle != null)
                {
                    m_OnClickToggle(m_SelectedToggleId);
                }
                break;
            }
        }
    }
}
