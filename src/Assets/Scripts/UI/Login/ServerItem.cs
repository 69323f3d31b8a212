/*
 * Represents one row of the server picker and the ServerInfo behind it. SelectServerControl places
 * a row with InitTemplate, fills it with RefreshData, and clears it with ClearData before pooling.
 * A click on the row goes back to the control through OnSelectServer. ServerInfo holds the parsed
 * fields and defines the list's sort order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerItem : MonoBehaviour {

    [SerializeField]
    private Text m_TxtServerName;

    [SerializeField]
    private Text m_TxtState;

    [SerializeField]
    private Image m_SignImage;

    private SelectServerControl m_SelectServerControl;
    public ServerInfo m_ServerInfo;

    public void InitTemplate(Transform m_ParentTrans, SelectServerControl selectServerControl)
    {
        // The row starts hidden, and only RefreshData activates it. Scale, rotation and position
        // are reset after reparenting so the row sits at the parent's origin.
        gameObject.SetActive(false);
        RectTransform tempTemplateTransform = GetComponent<RectTransform>();
        tempTemplateTransform.SetParent(m_ParentTrans);
        tempTemplateTransform.localScale = Vector3.one;
        tempTemplateTransform.localRotation = Quaternion.identity;
        tempTemplateTransform.anchoredPosition3D = Vector3.zero;

        m_SelectServerControl = selectServerControl;
    }

    public void RefreshData(ServerInfo info)
    {
        m_ServerInfo = info;
        m_TxtServerName.text = info.m_ServerName;

        if (info.m_ServerRecommend == 1)
        {
            m_SignImage.gameObject.SetActive(true);
        }
        else
        {
            m_SignImage.gameObject.SetActive(false);
        }

        // State codes: 101 shows Smooth, 102 Normal, 103 Full. Any other value, including the
        // default 0, shows Maintenance.
        if (info.m_ServerState == 102)
        {
            m_TxtState.text = "<color=#00ffffff>(Normal)</color>";
        }
        else if (info.m_ServerState == 101)
        {
            m_TxtState.text = "<color=#00ff00ff>(Smooth)</color>";
        }
        else if (info.m_ServerState == 103)
        {
            m_TxtState.text = "<color=#ff0000ff>(Full)</color>";
        }
        else
        {
            m_TxtState.text = "（Maintenance）";
        }

        gameObject.SetActive(true);
    }

    public void OnSelectServer()
    {
        m_SelectServerControl.SelectServer(this);
    }

    public void ClearData()
    {
        m_ServerInfo = null;
    }
}

public class ServerInfo : System.IComparable<ServerInfo>
{
	public int m_ServerPort = 10000;
	public int m_GetIndex = 0;
	public int m_ServerSortedId = 0;
	public int m_ServerState = 0;
	public int m_ServerRecommend = 0;
	public string m_ServerName = null;
	public string m_ServerIp = null;
	public string m_ServerDes = null;
	public string m_StrServerMMId = null;
    public int m_ServerId = 0;

	/// <summary>
	/// Recommended servers (m_ServerRecommend == 1) come first, then higher m_ServerSortedId, then
	/// lower m_GetIndex. Example: A{recommend 0, id 9} against B{recommend 1, id 2} returns 1, so B
	/// sorts first. Two servers with recommend 0 and 2 differ, but neither is 1, so only m_GetIndex
	/// decides.
	/// </summary>
	public int CompareTo(ServerInfo other)
	{
		int val = 0;
		if (m_ServerRecommend != other.m_ServerRecommend)
		{
			if (m_ServerRecommend == 1)
			{
				val = -1;
			}
			else if (other.m_ServerRecommend == 1)
			{
				val = 1;
			}
			else
			{
				val = 0;
			}
		}
		else
		{
			val = other.m_ServerSortedId - this.m_ServerSortedId;
		}
		if (val == 0)
		{
			val = m_GetIndex - other.m_GetIndex;
		}
		return val;
	}
}
