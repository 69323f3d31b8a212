/*
 * The previous and next buttons record the target page, show its number and request that page of
 * the guild list from the server.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class DanceGroupPagination : MonoBehaviour
{
    [SerializeField]
    private Text m_PageText;

    /// <summary>
    /// Static, so every instance shares one page; it starts at 1 and the previous button never goes
    /// below it.
    /// </summary>
    private static int s_CurrentPage = 1;

    public static int CurrentPage
    {
        get { return s_CurrentPage; }
    }

    public void OnPrePageClick()
    {
        if (s_CurrentPage > 1)
        {
            SendPageReq(s_CurrentPage - 1);
        }
    }

    public void OnNextPageClick()
    {
        SendPageReq(s_CurrentPage + 1);
    }

    private void SendPageReq(int page)
    {
        s_CurrentPage = page;
        m_PageText.text = page.ToString();
        GetDanceGroupListPagingInfoReq req = new GetDanceGroupListPagingInfoReq();
        req.CurPageIndex = (short)page;
        ClientNet.SendMessage(req);
    }
}
