/*
 * Shows one selectable location in a grid: InitItem copies a location record's id and name into
 * the label and fields and keeps the owning LocationView, which receives them back on click and
 * toggles the checked marker by id.
 */
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class LocationItem : MonoBehaviour
{
    [SerializeField]
    private Text m_LocationText;//地区文字

    [SerializeField]
    private Image m_CheckedImg;

    private int m_Id;//地区ID

    private string m_Name;

    private LocationView m_locationControl;

    public void InitItem(LocationStaticData locationData,LocationView locationControl)
    {
        m_LocationText.text = locationData.Name;
        m_Id = locationData.Id;
        m_Name = locationData.Name;
        m_locationControl = locationControl;
    }

    /// <summary>
    /// Hands this entry's id and name to the view, which forwards them to its callback and then
    /// hides itself.
    /// </summary>
    public void OnClick()
    {
        m_locationControl.OnSelectArea(m_Id, m_Name);
    }

    public void OnShowCheckedImg(bool show)
    {
        m_CheckedImg.gameObject.SetActive(show);
    }

    public int GetAreaId()
    {
        return m_Id;
    }
}
