/*
 * Keeps the client's sign-in state for the current month in a singleton that is created on first
 * use: the reward list, the records of each signed day, whether today is already signed, and the
 * chosen mood id. Each Handle method copies one server response into these fields. The sign-in
 * window and the mood board then read the values back through the getters. A SignIn_MonthInvalid
 * error on signing in or on setting a mood moves the state to the new month the server sends, with
 * no records and no mood.
 */
using System.Collections.Generic;
using Protocols;
using Error = Protocols.Error;
using UnityEngine;
using StaticData;

public class SignInData {

    private static SignInData s_SignInData;

    /// <summary>
    /// Creating the instance also loads the mood static table. After ClearData, the next access
    /// builds a new instance and loads the table again.
    /// </summary>
    public static SignInData Instance
    {
        get
        {
            if (s_SignInData == null)
            {
                s_SignInData = new SignInData();
                s_SignInData.LoadStaticData();
            }
            return s_SignInData;
        }
    }

    private List<SignInReward> m_SignInRewards;

    private List<SignInRecord> m_SignInRecords;

    private bool m_AlreadySignIn;

    private int m_MoodId;

    private int m_Month;

    public List<SignInReward> SignInRewards { get { return m_SignInRewards; } }

    public List<SignInRecord> SignInRecords { get { return m_SignInRecords; } }

    public bool AlreadySignIn { get { return m_AlreadySignIn; } }

    public int MoodId { get { return m_MoodId; } }

    public int Month { get { return m_Month; } }

    public void ClearUpSignInRecords()
    {
        m_SignInRecords = new List<SignInRecord>();
    }

    public void HandleGetSignInRewardListRsp(GetSignInRewardListRsp rsp)
    {
        m_Month = rsp.month;
        // A null list in the response becomes an empty list, so readers can use Count without a
        // null check.
        if (rsp.listSignInReward != null)
        {
            m_SignInRewards = rsp.listSignInReward;
        }
        else
        {
            m_SignInRewards = new List<SignInReward>();
        }

        if (rsp.listSignInRecord != null)
        {
            m_SignInRecords = rsp.listSignInRecord;
        }
        else
        {
            m_SignInRecords = new List<SignInRecord>();
        }
    }

    public void HandleGetSignInStateRsp(GetSignInStateRsp rsp)
    {
        m_AlreadySignIn = rsp.alreadySignIn;
        m_SignInRecords = rsp.listSignInRecord;
        // The mood comes from the last record only when today is signed. For example, with four
        // records the mood of index 3 is used; when not signed, 0 stands for "no mood".
        if (!m_AlreadySignIn)
        {
            m_MoodId = 0;
        }
        else
        {
            SignInRecord signInRecord = m_SignInRecords[m_SignInRecords.Count - 1];
            m_MoodId = signInRecord.moodId;
        }
    }

    public void HandleSignInRsp(SignInRsp rsp)
    {
        if (rsp.error == Error.ErrorID.Success)
        {
            m_AlreadySignIn = true;
            m_SignInRecords = rsp.listNewSignInRecord;
        }
        else if (rsp.error == Error.ErrorID.SignIn_MonthInvalid)
        {
            // The server has moved to another month, so the new reward list and month replace the
            // old ones and the signed state is cleared.
            m_SignInRewards = rsp.listNewSignInReward;
            m_SignInRecords = new List<SignInRecord>();
            m_AlreadySignIn = false;
            m_MoodId = 0;
            m_Month = rsp.month;
        }
    }
    public void HandleSetSignInMoodRsp(SetSignInMoodRsp rsp)
    {        
        if (rsp.error == Error.ErrorID.Success)
        {
            m_MoodId = rsp.moodId;
            // The new mood is written to the cached id and also into the last record, so readers
            // of either one see it.
            SignInRecord signInRecord = m_SignInRecords[m_SignInRecords.Count - 1];
            signInRecord.moodId = rsp.moodId;
        }
        else if (rsp.error == Error.ErrorID.SignIn_MonthInvalid)
        {
            m_SignInRewards = rsp.listNewSignInReward;
            m_SignInRecords = new List<SignInRecord>();
            m_AlreadySignIn = false;
            m_MoodId = 0;
            m_Month = rsp.month;
        }
    }

    public void LoadStaticData()
    {
        GlobalFunc.LoadStaticBytes("signin.bytes", typeof(StaticData.SignInMoodStaticData));
    }

    public void ClearData()
    {
        // Only the static reference is dropped; the next Instance access builds a new, empty state
        // and reloads the static data.
        s_SignInData = null;
    }
}
