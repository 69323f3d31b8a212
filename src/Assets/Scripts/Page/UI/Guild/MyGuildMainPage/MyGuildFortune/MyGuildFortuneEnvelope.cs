/*
 * Drives the guild red-envelope panel. ShowView refreshes the envelope list and money, activates
 * the panel, and, when asked to open one envelope, sends it to the grab view or the detail view.
 * Activating matters because OnEnable registers the listeners for list, open-result and money
 * notifications, and OnDisable removes them, so updates only arrive while the panel is shown. An
 * open response waits in a coroutine until the grab view's rotation ends, then reloads the detail
 * view from the shared guild envelope data.
 */
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class MyGuildFortuneEnvelope : MonoBehaviour
{
    [SerializeField]
    private GetEnvelopeView m_GetEnvelopeView;
    [SerializeField]
    private EnvelopeDetailView m_EnvelopeDetailView;
    [SerializeField]
    private SendEnvelopeView m_SendEnvelopeView;
    [SerializeField]
    private FortuneEnvelopeView m_EnvelopeView;
    [SerializeField]
    private GuildChatControl m_GuildChatControl;
    [SerializeField]
    private GameObject m_SystemDescriptionPre;
    private SystemIntro m_SystemIntro;

    /// <summary>
    /// Creates the intro panel from its prefab on first access, parents it here with zero offset,
    /// unit scale and zero size delta, and reuses the same instance afterwards.
    /// </summary>
    private SystemIntro SystemIntro
    {
        get
        {
            if (m_SystemIntro == null)
            {
                GameObject obj = (GameObject)Instantiate(m_SystemDescriptionPre);
                obj.transform.SetParent(this.transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                RectTransform t = obj.GetComponent<RectTransform>();
                t.anchoredPosition3D = Vector3.zero;
                t.sizeDelta = Vector2.zero;
                
                m_SystemIntro = obj.GetComponent<SystemIntro>();
            }
            return m_SystemIntro;
        }
    }

    public void ShowView(bool isOpenEnvelope, int envelopeId)
    {
        m_EnvelopeView.ReFreshEnvelope();
        m_EnvelopeView.RefreshOwnMoney();

        SetViewVisible(true);
        m_GuildChatControl.Refresh();

        if (isOpenEnvelope)
        {
            GuildFortuneEnvelopeData mGFEnvelope = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData;
            RedEnvelopeInfo info = mGFEnvelope.GetRedEnvelopeInfoById(envelopeId);

            if (info != null)
            {
                // Expired envelopes go straight to the detail view in its expired mode, whoever
                // opened them.
                if (info.expired)
                { 
                    m_EnvelopeDetailView.ShowView(true, info);
                }
                else if (info.redEnvelopes != null)
                {
                    bool isEnvelopeComplete = IsEnvelopeComplete(info.redEnvelopes);
                    // Looks for a slot whose opener is the local role; one match is enough to stop
                    // the scan.
                    bool isGetOwn = false;
                    for (int i = 0; i < info.redEnvelopes.Count; i++)
                    {
                        if (info.redEnvelopes[i].openerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
                        {
                            isGetOwn = true;
                            break;
                        }
                    }
                    // The grab view appears only when the local role has not opened a slot and at
                    // least one slot is still unopened; otherwise the detail view is shown.
                    if (!isGetOwn && !isEnvelopeComplete)
                    {
                        m_GetEnvelopeView.ShowView(info);
                    }
                    else
                    {
                        m_EnvelopeDetailView.ShowView(false, info);
                    }
                }
                else
                {
                    Debug.LogError("have not this envelope");
                }
                
            }
            else
            {
                // An id missing from the guild data shows an OK tip instead of any view.
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Activity_RedEnvelopeNotExist"), string.Empty, null), null, false);
            }
        }
    }

    public void OnClickTipBtn()
    {
        SystemIntro.ShowView(SystemTips.GetIntroContent("Guild_Envelope"));
    }

    public void OnClickCloseBtn()
    {
        SetViewVisible(false);
        // Reading the property here creates the intro panel even if it was never opened.
        SystemIntro.HideView();
    }

    public void SetViewVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    public void OnClickSendBtn()
    {
        m_SendEnvelopeView.ShowView();
    }

    private void OnEnable()
    {
        // Event names and handlers must match those in OnDisable exactly, or the listeners would
        // stay attached after the panel closes.
        EventManager.AddL2UEventListener<Protocols.EnvelopeOpType>("L2U_DanceGroup_DanceGroupRedEnvelopListNtf", ReFreshEnvelope);
        EventManager.AddL2UEventListener<int>("L2U_DanceGroup_DanceGroupOpenRedEnvelopeRsp", OnHandleOpenRedEnvelopeRsp);
        EventManager.AddL2UEventListener("L2U_DanceGroup_DanceGroupCreateRedEnvelopeRsp", OnHandleCreateRedEnvelopeRsp);
        EventManager.AddL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<Protocols.EnvelopeOpType>("L2U_DanceGroup_DanceGroupRedEnvelopListNtf", ReFreshEnvelope);
        EventManager.RemoveL2UEventListener<int>("L2U_DanceGroup_DanceGroupOpenRedEnvelopeRsp", OnHandleOpenRedEnvelopeRsp);
        EventManager.RemoveL2UEventListener("L2U_DanceGroup_DanceGroupCreateRedEnvelopeRsp", OnHandleCreateRedEnvelopeRsp);
        EventManager.RemoveL2UEventListener("L2U_RefreshOwnMoney", RefreshOwnMoney);
    }

    private void ReFreshEnvelope(Protocols.EnvelopeOpType type)
    {
        m_EnvelopeView.ReFreshEnvelope();
        // The detail view is reloaded only when it is already open, using the id it currently
        // shows, so a list update never pops it up.
        if (m_EnvelopeDetailView.gameObject.activeSelf)
        {
            ReFreshDetailView(m_EnvelopeDetailView.EnvelopeId);
        }
    }

    private void RefreshOwnMoney()
    {
        m_EnvelopeView.RefreshOwnMoney();
    }

    private void ReFreshDetailView(int envelopeId)
    {
        GuildFortuneEnvelopeData mGFEnvelope = MyDanceGroupData.s_MyDanceGroupData.EnvelopeData;
        RedEnvelopeInfo info = mGFEnvelope.GetRedEnvelopeInfoById(envelopeId);

        if (info != null)
        {
            // Passes the expired flag through, so the detail view picks its mode from the current
            // data.
            m_EnvelopeDetailView.ShowView(info.expired, info);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Activity_RedEnvelopeNotExist"), string.Empty, null), null, false);
        }
    }

    private void OnHandleOpenRedEnvelopeRsp(int envelopeId)
    {
        StartCoroutine(WaiteGetEnvelopeRotate(envelopeId));
    }

    private void OnHandleCreateRedEnvelopeRsp()
    {

    }

    /// <summary>
    /// Polls once per frame until the grab view reports its rotation finished, so the detail view
    /// replaces it only after the animation; deactivating this object stops the coroutine.
    /// </summary>
    private IEnumerator WaiteGetEnvelopeRotate(int envelopeId)
    {
        while (!m_GetEnvelopeView.IsRotateFinish)
        {
            yield return null;
        }

        ReFreshDetailView(envelopeId);
    }

    /// <summary>
    /// Null or empty lists count as complete; a slot with openerId of zero or less is unopened, so
    /// openers [5, 0] return false and [5, 7] return true.
    /// </summary>
    private bool IsEnvelopeComplete(List<RedEnvelopeState> list)
    {
        if (list == null || list.Count == 0)
        {
            return true;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].openerId <= 0)
            {
                return false;
            }
        }

        return true;
    }
}
