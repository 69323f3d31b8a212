using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Signing in on the mood board: the month's list, today's sign-in (kept in the role's SignIns) and the
    /// mood chosen for it, kept here by role and day.
    public class SignInModule
    {
        public const int MoodCount = 6;
        private readonly Server m_Server;
        private readonly Dictionary<ulong, Dictionary<DateTime, int>> m_Moods = new Dictionary<ulong, Dictionary<DateTime, int>>();

        public SignInModule(Server server)
        {
            m_Server = server;
            server.Register<GetSignInRewardListReq>((session, req) => session.Send(new GetSignInRewardListRsp { month = DateTime.Today.Month, listSignInRecord = Records(session.Role), listSignInReward = Rewards() }));
            server.Register<SignInReq>(OnSignIn);
            server.Register<SetSignInMoodReq>(OnSetMood);
        }

        private static List<SignInReward> Rewards()
        {
            List<SignInReward> list = new List<SignInReward>();
            for (int day = DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month); day > 0; day--)
            {
                list.Add(new SignInReward { ItemCount = 1 });
            }
            return list;
        }

        private Dictionary<DateTime, int> Moods(RoleData role)
        {
            Dictionary<DateTime, int> moods;
            if (!m_Moods.TryGetValue(role.RoleId, out moods))
            {
                m_Moods[role.RoleId] = moods = new Dictionary<DateTime, int>();
            }
            return moods;
        }

        private List<SignInRecord> Records(RoleData role)
        {
            List<SignInRecord> list = new List<SignInRecord>();
            foreach (DateTime time in role.SignIns)
            {
                int mood;
                if (time.Year == DateTime.Today.Year && time.Month == DateTime.Today.Month)
                {
                    Moods(role).TryGetValue(time.Date, out mood);
                    list.Add(new SignInRecord { time = time, moodId = mood });
                }
            }
            return list;
        }

        private void OnSignIn(ClientSession session, SignInReq req)
        {
            RoleData role = session.Role;
            SignInRsp rsp = new SignInRsp { month = DateTime.Today.Month, error = ErrorID.Success };
            if (req.month != DateTime.Today.Month)
            {
                rsp.error = ErrorID.SignIn_MonthInvalid;
            }
            else if (role.SignIns.Exists(t => t.Date == DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_AlreadySignIn;
            }
            else
            {
                role.SignIns.Add(DateTime.Now);
            }
            rsp.listNewSignInRecord = Records(role);
            session.Send(rsp);
        }

        private void OnSetMood(ClientSession session, SetSignInMoodReq req)
        {
            RoleData role = session.Role;
            SetSignInMoodRsp rsp = new SetSignInMoodRsp { month = req.month, moodId = req.moodId, error = ErrorID.Success, buffDesc = string.Empty };
            if (!role.SignIns.Exists(t => t.Date == DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_NotSignInYet;
            }
            else if (Moods(role).ContainsKey(DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_AlreadySetMood;
            }
            else if (req.moodId < 1 || req.moodId > MoodCount)
            {
                rsp.error = ErrorID.SignIn_MoodInvalid;
            }
            else
            {
                Moods(role)[DateTime.Today] = req.moodId;
            }
            session.Send(rsp);
        }
    }
}
