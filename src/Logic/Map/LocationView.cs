/*
 * A location picker panel that builds one LocationItem per location record the first time it opens
 * and reuses them on later openings. InitView stores the caller's callback, shows the panel and
 * marks the entry whose id equals the given area id. A click on an entry comes back through
 * OnSelectArea, which reports the choice and hides the panel; cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;
using System.Collections;
using System.Collections.Generic;

public class LocationView : MonoBehaviour
{
    [SerializeField]
    private GridLayoutGroup m_GridLayoutGroup;

    [SerializeField]
    private GameObject m_LocationItemPreb;

    public bool HasInited { get; set; }

    private readonly List<LocationItem> m_LocationList = new List<LocationItem>();
    
    private System.Action<int, string> m_OnSelectLocation;

    public void InitView(System.Action<int, string> onSelectLocation, int areaId)
    {
        m_OnSelectLocation = onSelectLocation;

        SetViewVisible(true);

        // Items are created only once; later calls reuse m_LocationList, so records added after
        // the first opening are not shown.
        if (!HasInited)
        {
            ShowView();
            HasInited = true;
        }
        
        // Exactly the items whose id equals areaId show the check mark, all others are cleared; an
        // id with no match leaves every item unchecked.
        for (int i = 0; i < m_LocationList.Count; i++)
        {
            if (m_LocationList[i].GetAreaId() == areaId)
            {
                m_LocationList[i].OnShowCheckedImg(true);
            }
            else
            {
                m_LocationList[i].OnShowCheckedImg(false);                
            }
        }
    }

    private void ShowView()
    {
        IEnumerable<LocationStaticData> locationDatas = StaticDataVisitor.Instance.GetDataEnumerator<LocationStaticData>();

        IEnumerator<LocationStaticData> enumerator = locationDatas.GetEnumerator();
        // The loop ends at the end of the sequence or at the first null record, so records after a
        // null are never shown.
        while (enumerator.MoveNext() && enumerator.Current != null)
        {
            // Each instance is parented under the grid and reset to unit scale and zero position
            // so the layout group places it.
            GameObject obj = (GameObject)Instantiate(m_LocationItemPreb);
            obj.transform.SetParent(m_GridLayoutGroup.transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            LocationItem item = obj.GetComponent<LocationItem>();
            item.InitItem(enumerator.Current, this);
            m_LocationList.Add(item);
        }
    }
        
    /// <summary>
    /// Called by LocationItem.OnClick; the callback may be null if InitView was never called, in
    /// which case the panel only hides.
    /// </summary>
    public void OnSelectArea(int id, string areaName)
    {
        if (m_OnSelectLocation != null)
        {
            m_OnSelectLocation(id, areaName);
        }

        SetViewVisible(false);
    }

    /// <summary>
    /// 取消按钮回调
    /// </summary>
    public void OnCancelBtnClick()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// 设置当前界面是否显示
    /// </summary>
    /// <param name="flag">是否显示界面.</param>
    public void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    public void DestroySelf()
    {
        Destroy(this.gameObject);
    }

    private void Disable()
    {
        StopAllCoroutines();
    }
}
