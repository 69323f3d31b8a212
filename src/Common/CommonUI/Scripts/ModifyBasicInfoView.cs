/*
 * Popup for editing birthday and location. ShowView fills the fields and stores a callback, and
 * the location picker changes the chosen id. Confirm checks that the birthday text matches
 * yyyy-MM-dd, then passes the date and the location id to the callback as strings and hides
 * itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModifyBasicInfoView : MonoBehaviour
{
    private const string c_DateFormat = "yyyy-MM-dd";

    [SerializeField]
    private InputField m_BirthdayInput;
    [SerializeField]
    private Text m_LocationText;
    [SerializeField]
    private Text m_ItemNameText;
    [SerializeField]
    private LocationView m_LocationView;

    /// <summary>
    /// Location id currently shown; ShowView sets it first, and after that only the picker callback
    /// changes it.
    /// </summary>
    private int m_LocationId;
    private Action<string, string> m_ConfirmAction;

    public void ShowView(DateTime birthday, int location, string itemName, Action<string, string> confirmAction)
    {
        m_ConfirmAction = confirmAction;
        m_BirthdayInput.text = birthday.ToString(c_DateFormat);
        SetLocation(location);
        m_ItemNameText.text = itemName;
        gameObject.SetActive(true);
    }

    private void SetLocation(int locationId)
    {
        m_LocationId = locationId;
        m_LocationText.text = LoginLogic.loginLogic.GetLocationNameById(locationId);
    }

    public void OnClickLocation()
    {
        // The picker gets the current id as its starting choice; the callback ignores the name it
        // is given and looks the display name up again by id.
        m_LocationView.InitView((locationId, locationName) =>
        {
            SetLocation(locationId);
        }, m_LocationId);
    }

    public void OnClickConfirm()
    {
        DateTime birthday;
        // An exact parse with no format provider uses the current culture. An input such as
        // 2001-02-30 fails, and the popup stays open with a tip. The parsed date is formatted
        // again rather than passing the raw text on.
        if (!DateTime.TryParseExact(m_BirthdayInput.text, c_DateFormat, null, System.Globalization.DateTimeStyles.None, out birthday))
        {
            CommonUI.Instance.BubbleTips.Push("Please input the birthday as " + c_DateFormat);
            return;
        }
        if (m_ConfirmAction != null)
        {
            m_ConfirmAction(birthday.ToString(c_DateFormat), m_LocationId.ToString());
        }
        gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
