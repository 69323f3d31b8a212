/*
 * Keeps a client-side cache of the player's quests, keyed by template id, in two dictionaries: one
 * for per-quest status records and one for quest templates. Server messages bound in
 * RegistLogicMsg add, update or remove status records. Missing templates are fetched with
 * SendGetQuestTemplateReq, and the UI gets an L2U event only once every held quest has its
 * template. The Send methods turn a template id into the server quest id through the status
 * dictionary, so a quest must already be held before it can be accepted, submitted, reset or read.
 * ClearLogicData empties both caches.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class QuestLogic : LogicModule
{
    /// <summary>
    /// Created on first read of Instance, with no locking; every caller shares this one object and
    /// its two dictionaries.
    /// </summary>
    private static QuestLogic s_QuestLogic = null;

    /// <summary>
    /// Templates keyed by QuestTemplateId. They are filled only by AddQuestTemplateSet from the
    /// template response, and a repeated id replaces the older entry.
    /// </summary>
    private Dictionary<int, QuestTemplateBody> m_QuestTemplateDic = new Dictionary<int, QuestTemplateBody>();
    /// <summary>
    /// Status records keyed by TemplateId, not by the server quest Id, so at most one quest per
    /// template is held. AddQuest and UpdateQuest never store records whose status is None,
    /// Rejecting or not a defined AcceptedQuestStatus value.
    /// </summary>
    private Dictionary<int, QuestInfoBody> m_QuestStatusDic = new Dictionary<int, QuestInfoBody>();

    #region Props
    public static QuestLogic Instance
    {
        get
        {
            if (s_QuestLogic == null)
            {
                s_QuestLogic = new QuestLogic();
            }
            return s_QuestLogic;
        }
    }

    /// <summary>
    /// Walks every held record and counts those with IsRead false. An empty cache gives 0.
    /// </summary>
    public int UnreadQuestCount
    {
        get
        {
            int count = 0;
            List<int> list = new List<int>(m_QuestStatusDic.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                QuestInfoBody qb = m_QuestStatusDic[list[i]];
                if (!qb.IsRead)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Counts held records whose status is Submitted. A successful submit response removes the
    /// record, so only Submitted records the server sends back are counted here.
    /// </summary>
    public int FinishedQuestCount
    {
        get
        {
            int count = 0;
            List<int> list = new List<int>(m_QuestStatusDic.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                QuestInfoBody qb = m_QuestStatusDic[list[i]];
                if (qb.Status == (byte)AcceptedQuestStatus.Submitted)
                {
                    count++;
                }
            }
            return count;
        }
    }

    #endregion

    /// <summary>
    /// Returns true when every held status key has a cached template. Otherwise it requests the
    /// missing template ids and returns false. The caller must then wait for
    /// OnHandleGetQuestTemplateInfoRSP, which raises L2U_Quest_GetQuestTemplateInfoRsp once the set
    /// is complete.
    /// </summary>
    public bool LoadAllTemplateBody()
    {
        List<int> tmpLis = new List<int>();
        List<int> keysList = new List<int>(m_QuestStatusDic.Keys);
        for (int i = 0; i < keysList.Count; i++)
        {
            if (!m_QuestTemplateDic.ContainsKey(keysList[i]))
            {
                tmpLis.Add(keysList[i]);
            }
        }

        if (tmpLis.Count > 0)
        {
            SendGetQuestTemplateReq(tmpLis);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Counts Submitted quests whose template maps to the given filter type. A quest without a
    /// cached template is skipped and logged here, on top of the log from GetQuestTemplateByTempId.
    /// </summary>
    public int GetFinishedQuestCount(EQuestFIlterType type)
    {
        int count = 0;
        foreach (QuestInfoBody qib in m_QuestStatusDic.Values)
        {
            QuestTemplateBody tb = GetQuestTemplateByTempId(qib.TemplateId);
            if (tb != null)
            {
                if (JudgeQuestTemplateBodyType(tb) == type && qib.Status == (byte)AcceptedQuestStatus.Submitted)
                {
                    count++;
                }
            }
            else
            {
                Debug.LogError("GetFinishedQuestCount  have not get the quest template:" + qib.TemplateId);
            }

        }
        return count;
    }

    /// <summary>
    /// Maps a template to a UI filter category, with Max meaning null input or an unknown catalog.
    /// </summary>
    public EQuestFIlterType JudgeQuestTemplateBodyType(QuestTemplateBody info)
    {
        EQuestFIlterType type = EQuestFIlterType.Max;
        if (info == null)
        {
            return type;
        }

        // Guide quest ids win over the catalog. For example, a template whose id is defined in
        // EGuideQuestId but whose Catalog is Daily is still classed as Main.
        if (System.Enum.IsDefined(typeof(EGuideQuestId), info.QuestTemplateId))
        {
            type = EQuestFIlterType.Main;
            return type;
        }

        // Several catalogs share one filter: MainLine and BranchLine both give Main, and Daily and
        // Guild both give Daily.
        switch ((QuestCatalogues)info.Catalog)
        {
            case QuestCatalogues.MainLine:
                type = EQuestFIlterType.Main;
                break;
            case QuestCatalogues.BranchLine:
                type = EQuestFIlterType.Main;
                break;
            case QuestCatalogues.Daily:
                type = EQuestFIlterType.Daily;
                break;
            case QuestCatalogues.Guild:
                type = EQuestFIlterType.Daily;
                break;
            case QuestCatalogues.Activity:
                type = EQuestFIlterType.Activity;
                break;
            default:
                Debug.LogError("JudgeQuestTemplateBodyType the quest type is not available:" + info.Catalog + "  tempalteId:" + info.QuestTemplateId);
                break;
        }
        return type;
    }

    /// <summary>
    /// Pairs each held status record with its template when the template's filter type matches. The
    /// result follows the dictionary's enumeration order and is a new list on each call.
    /// </summary>
    public List<QuestInfoTempalteBody> GetQuestByFilterType(EQuestFIlterType type)
    {
        List<QuestInfoTempalteBody> tmpLis = new List<QuestInfoTempalteBody>();
        List<QuestInfoBody> questInfoList = new List<QuestInfoBody>(m_QuestStatusDic.Values);

        for (int i = 0; i < questInfoList.Count; i++)
        {
            QuestInfoBody qInfo = questInfoList[i];
            QuestTemplateBody qt = GetQuestTemplateByTempId(qInfo.TemplateId);
            if (qt != null)
            {
                if (type == JudgeQuestTemplateBodyType(qt))
                {
                    QuestInfoTempalteBody qi = new QuestInfoTempalteBody(qInfo, qt);
                    tmpLis.Add(qi);
                }
            }
            else
            {
                Debug.LogError("GetQuestByFilterType the questinfoboyd of templateid:" + qInfo.TemplateId + " is have not in local");
            }
        }

        return tmpLis;
    }

    /// <summary>
    /// A template id of zero or below returns null without logging. A positive id with no cached
    /// template logs an error and returns null.
    /// </summary>
    public QuestTemplateBody GetQuestTemplateByTempId(int templateId)
    {
        if (templateId > 0)
        {
            if (m_QuestTemplateDic.ContainsKey(templateId))
            {
                return m_QuestTemplateDic[templateId];
            }
            else
            {

                Debug.LogError("GetQuestTemplateByTempId is null:" + templateId);
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Looks up a held status record by template id and returns null when the quest is not held.
    /// </summary>
    public QuestInfoBody GetQuestInfoBodyByTemplateId(int templateId)
    {
        if (m_QuestStatusDic.ContainsKey(templateId))
        {
            return m_QuestStatusDic[templateId];
        }
        return null;
    }

    /// <summary>
    /// Returns None for a quest that is not held. Because None records are never stored, None here
    /// always means "not held".
    /// </summary>
    public AcceptedQuestStatus GetStatusByTemplateId(int templatedId)
    {
        QuestInfoBody qib = GetQuestInfoBodyByTemplateId(templatedId);
        if (qib != null)
        {
            return (AcceptedQuestStatus)qib.Status;
        }
        return AcceptedQuestStatus.None;
    }

    #region Send_REQ
    /// <summary>
    /// Sends the ids of templates still missing and starts a network wait on the template response
    /// id.
    /// </summary>
    private void SendGetQuestTemplateReq(List<int> tmpList)
    {
        GetQuestTemplateInfoReq req = new GetQuestTemplateInfoReq();
        req.TemplateIdSet = tmpList;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_QUEST_GETQUESTTEMPLATEINFO_RSP);
    }

    /// <summary>
    /// The quest id comes from the held status record; the request carries a set holding just that
    /// one id.
    /// </summary>
    public void SendSubmitQuestReq(int templateId)
    {
        SubmitQuestReq req = new SubmitQuestReq();
        long questId = ConvertTemplateIdToQuestId(templateId);
        req.QuestIdSet = new List<long>() { questId };
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_QUEST_SUBMITQUEST_RSP);
    }

    public void SendAcceptQuestReq(int templateId)
    {
        AcceptQuestReq req = new AcceptQuestReq();
        req.QuestId = ConvertTemplateIdToQuestId(templateId);
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_QUEST_ACCEPTQUEST_RSP);
    }

    public void SendResetQuestReq(int templateId)
    {
        ResetQuestReq req = new ResetQuestReq();
        req.QuestId = ConvertTemplateIdToQuestId(templateId);
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_QUEST_RESETQUEST_RSP);
    }

    /// <summary>
    /// Unlike the other requests, this one starts no network wait.
    /// </summary>
    public void SendReadQuestReq(int templateId)
    {
        ReadQuestReq req = new ReadQuestReq();
        req.QuestId = ConvertTemplateIdToQuestId(templateId);
        ClientNet.SendMessage(req);
    }

    #endregion
    #region Add && Remove
    /// <summary>
    /// Stores the template under its id, replacing any cached template with the same id.
    /// </summary>
    private void AddQuestTemplate(QuestTemplateBody questTmp)
    {
        if (m_QuestTemplateDic.ContainsKey(questTmp.QuestTemplateId))
        {
            m_QuestTemplateDic[questTmp.QuestTemplateId] = questTmp;
        }
        else
        {
            m_QuestTemplateDic.Add(questTmp.QuestTemplateId, questTmp);
        }
    }

    /// <summary>
    /// Stores the record and registers it with GuideData only when its status is valid and is
    /// neither None nor Rejecting. The quest-tips broadcast fires even when the record is rejected.
    /// </summary>
    private void AddQuest(QuestInfoBody questInfo)
    {
        if (System.Enum.IsDefined(typeof(AcceptedQuestStatus), questInfo.Status) && questInfo.Status != (byte)AcceptedQuestStatus.None && questInfo.Status != (byte)AcceptedQuestStatus.Rejecting)
        {
            if (m_QuestStatusDic.ContainsKey(questInfo.TemplateId))
            {
                m_QuestStatusDic[questInfo.TemplateId] = questInfo;
            }
            else
            {
                m_QuestStatusDic.Add(questInfo.TemplateId, questInfo);
            }
            Debug.Log("AddQuest TemplateId:" + questInfo.TemplateId + " Status:" + questInfo.Status);
            GuideData.Instance.AddGuideProc(questInfo);
        }

        Messenger.Broadcast("U2U_Quest_UpdateQuestTips", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Only replaces a record that is already held. An unknown template id or an invalid status is
    /// logged and dropped, with no guide update and no tips broadcast.
    /// </summary>
    private void UpdateQuest(QuestInfoBody questInfo)
    {
        if (m_QuestStatusDic.ContainsKey(questInfo.TemplateId))
        {
            if (System.Enum.IsDefined(typeof(AcceptedQuestStatus), questInfo.Status) && questInfo.Status != (byte)AcceptedQuestStatus.None && questInfo.Status != (byte)AcceptedQuestStatus.Rejecting)
            {
                m_QuestStatusDic[questInfo.TemplateId] = questInfo;
                Debug.Log("UpdateQuest TemplateId:" + questInfo.TemplateId + " status:" + questInfo.Status);
                GuideData.Instance.AddGuideProc(questInfo);
                Messenger.Broadcast("U2U_Quest_UpdateQuestTips", MessengerMode.DONT_REQUIRE_LISTENER);
            }
            else
            {
                Debug.LogError("UpdateQuest the quest status is error :" + questInfo.Status);
            }

        }
        else
        {
            Debug.LogError("UpdateQuest client have not the questId:" + questInfo.TemplateId + "  when udpate quest status.");
        }
    }

    /// <summary>
    /// Drops the status record and its guide entry. The cached template is kept.
    /// </summary>
    private void RemoveQuestById(int templateId)
    {
        m_QuestStatusDic.Remove(templateId);
        GuideData.Instance.RemoveGuideProc(templateId);
    }
    #endregion

    #region Converter
    /// <summary>
    /// Linear scan over held records for a matching server Id. Returns -1 when none matches, so it
    /// has to run before RemoveQuestById removes that record.
    /// </summary>
    private int ConverQuestIdToTemplateId(long questId)
    {
        QuestInfoBody qb = null;
        foreach (KeyValuePair<int, QuestInfoBody> kv in m_QuestStatusDic)
        {
            if (kv.Value.Id == questId)
            {
                qb = kv.Value;
                break;
            }
        }

        if (qb != null)
        {
            return qb.TemplateId;
        }
        else
        {
            Debug.LogError("ConverQuestIdToTemplateId m_QuestStatusDic have not the quest:" + questId);
            return -1;
        }
    }

    /// <summary>
    /// Returns the server quest Id of the held record, or -1 with an error log when the template is
    /// not held.
    /// </summary>
    private long ConvertTemplateIdToQuestId(int templateId)
    {
        if (m_QuestStatusDic.ContainsKey(templateId))
        {
            return m_QuestStatusDic[templateId].Id;
        }
        else
        {
            Debug.LogError("ConvertTemplateIdToQuestId m_QuestStatusDic have not the templateid:" + templateId);
            return -1;
        }
    }
    #endregion

    #region AddData
    private void AddQuestTemplateSet(List<QuestTemplateBody> questTemplateSet)
    {
        for (int i = 0; i < questTemplateSet.Count; i++)
        {
            AddQuestTemplate(questTemplateSet[i]);
        }
    }

    /// <summary>
    /// Adds each record and collects the template ids that have no cached template. This includes
    /// ids whose record AddQuest rejected, because that check runs regardless of the add.
    /// </summary>
    private List<int> AddQuestInfoSet(List<QuestInfoBody> questInfoSet)
    {
        List<int> tmpList = new List<int>();

        for (int i = 0; i < questInfoSet.Count; i++)
        {
            AddQuest(questInfoSet[i]);

            if (!m_QuestTemplateDic.ContainsKey(questInfoSet[i].TemplateId))
            {
                tmpList.Add(questInfoSet[i].TemplateId);
            }
        }

        // The missing templates are requested only while the quest window is open. A non-empty
        // returned list tells the handlers to leave the UI event to the template response.
        if (UIManager.uimanager.IsUIShowing(EWndID.UI_Quest))
        {
            if (tmpList.Count > 0)
            {
                SendGetQuestTemplateReq(tmpList);
            }
        }

        return tmpList;
    }

    #endregion

    #region Net
    /// <summary>
    /// Binds each quest response id to its handler; the request senders above wait on several of
    /// these ids.
    /// </summary>
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_REFRESHQUESTINFO_RSP, OnHandleRefreshQuestInfoRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_SYNCQUESTINFO_RSP, OnHandleSyncQuestInfoRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_SYNCQUESTSTATUS_RSP, OnHandleSyncQuestStatusRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_GETQUESTTEMPLATEINFO_RSP, OnHandleGetQuestTemplateInfoRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_SUBMITQUEST_RSP, OnHandleSubmitQuestRSP);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_RESETQUEST_RSP, OnHandleResetQuestRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_ACCEPTQUEST_RSP, OnHandleAcceptQuestRsp);
        AttachLogicMsgProcesser((ushort)ProtoID.CMD_QUEST_READQUEST_RSP, OnHandleReadQuestRsp);

    }

    /// <summary>
    /// Each successful quest id is turned into its template id first and then removed. Failures are
    /// logged and shown as bubble tips. The template ids of successful submits are broadcast
    /// together in one event.
    /// </summary>
    private void OnHandleSubmitQuestRSP(Protocols.Protocol protocol)
    {
        SubmitQuestRsp rsp = protocol.GetBody() as SubmitQuestRsp;
        List<int> submitSuccedList = new List<int>();

        foreach (KeyValuePair<long, Protocols.Error.ErrorID> kv in rsp.ResultSet)
        {
            if (kv.Value == Protocols.Error.ErrorID.Success)
            {
                int temlId = ConverQuestIdToTemplateId(kv.Key);
                submitSuccedList.Add(temlId);
                RemoveQuestById(temlId);
            }
            else
            {
                Debug.LogError("quest:" + kv.Key + "  commit error:" + kv.Value.ToString());
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(kv.Value.ToString()));
            }
        }

        EventManager.BroadcastL2UEvent("L2U_Quest_SubmitQuestRsp", submitSuccedList, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Broadcasts the refresh event at once only when no templates are missing and the quest window
    /// is open. If templates are missing while the window is open, the template response raises its
    /// own event later.
    /// </summary>
    private void OnHandleRefreshQuestInfoRSP(Protocol protocol)
    {
        RefreshQuestInfoRsp rsp = protocol.GetBody() as RefreshQuestInfoRsp;
        Debug.Log("OnHandleRefreshQuestInfoRSP questNum:" + rsp.QuestInfoSet.Count);
        List<int> tmpList = AddQuestInfoSet(rsp.QuestInfoSet);

        if (tmpList.Count <= 0)
        {
            if (UIManager.uimanager.IsUIShowing(EWndID.UI_Quest))
            {
                EventManager.BroadcastL2UEvent("L2U_Quest_RefreshQuestInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// Same flow as the refresh handler, but it raises the sync event.
    /// </summary>
    private void OnHandleSyncQuestInfoRSP(Protocol protocol)
    {
        SyncQuestInfoRsp rsp = protocol.GetBody() as SyncQuestInfoRsp;
        Debug.Log("OnHandleSyncQuestInfoRSP questNum:" + rsp.QuestInfoSet.Count);
        List<int> tmpList = AddQuestInfoSet(rsp.QuestInfoSet);
        if (tmpList.Count <= 0)
        {
            if (UIManager.uimanager.IsUIShowing(EWndID.UI_Quest))
            {
                EventManager.BroadcastL2UEvent("L2U_Quest_SyncQuestInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// Applies status changes to held quests. While the quest window is open, it broadcasts only
    /// after LoadAllTemplateBody confirms every template is cached, or requests the missing ones.
    /// </summary>
    private void OnHandleSyncQuestStatusRSP(Protocol protocol)
    {
        SyncQuestStatusRsp rsp = protocol.GetBody() as SyncQuestStatusRsp;

        for (int i = 0; i < rsp.QuestInfoSet.Count; i++)
        {
            UpdateQuest(rsp.QuestInfoSet[i]);
        }

        if (UIManager.uimanager.IsUIShowing(EWndID.UI_Quest))
        {
            if (LoadAllTemplateBody())
            {
                EventManager.BroadcastL2UEvent("L2U_Quest_SyncQuestStatusRsp", MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    /// <summary>
    /// Merges the received templates, then checks every held status key again. When all are covered
    /// it raises the completion event; otherwise it only logs the ids still missing and sends no
    /// new request.
    /// </summary>
    private void OnHandleGetQuestTemplateInfoRSP(Protocol protocol)
    {
        GetQuestTemplateInfoRsp rsp = protocol.GetBody() as GetQuestTemplateInfoRsp;
        AddQuestTemplateSet(rsp.TemplateSet);

        List<int> tmpList = new List<int>();
        List<int> keysList = new List<int>(m_QuestStatusDic.Keys);
        for (int i = 0; i < keysList.Count; i++)
        {
            if (!m_QuestTemplateDic.ContainsKey(keysList[i]))
            {
                tmpList.Add(keysList[i]);
            }
        }

        if (tmpList.Count <= 0)
        {
            EventManager.BroadcastL2UEvent("L2U_Quest_GetQuestTemplateInfoRsp", MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            string tempName = string.Empty;
            foreach (int tempId in tmpList)
            {
                tempName += tempId.ToString() + ",   ";
            }
            Debug.LogError("have not get these questTemplate:" + tempName);
        }
    }

    /// <summary>
    /// Only a failed result is shown, as an OK tip box; a success changes no local state here.
    /// </summary>
    private void OnHandleResetQuestRsp(Protocol protocol)
    {
        ResetQuestRsp rsp = protocol.GetBody() as ResetQuestRsp;
        if (rsp != null && rsp.Result != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.Result.ToString()), string.Empty));
        }
    }
    /// <summary>
    /// Shows a tip box only when reading the quest fails; success changes nothing locally.
    /// </summary>
    private void OnHandleReadQuestRsp(Protocol protocol)
    {
        ReadQuestRsp rsp = protocol.GetBody() as ReadQuestRsp;
        if (rsp != null && rsp.Result != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.Result.ToString()), string.Empty));
        }
    }
    /// <summary>
    /// Shows a tip box only when accepting the quest fails; success changes nothing locally.
    /// </summary>
    private void OnHandleAcceptQuestRsp(Protocol protocol)
    {
        AcceptQuestRsp rsp = protocol.GetBody() as AcceptQuestRsp;
        if (rsp != null && rsp.Result != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(rsp.Result.ToString()), string.Empty));
        }
    }

    #endregion

    /// <summary>
    /// Empties both caches, so later template lookups log errors until fresh data arrives.
    /// </summary>
    public override void ClearLogicData()
    {
        m_QuestTemplateDic.Clear();
        m_QuestStatusDic.Clear();
    }
}
