using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// Daily sign-in: this month's records and rewards (a flower a sign-in, two for every tenth), signing in once a
    /// day for the current month with the reward of the month's n-th sign-in (the cell it marks) into the bag, and
    /// the day's mood, set once after signing in, which gives a buff for the day drawn by the rates of the mood buff table.
    public class SignInModule
    {
        public const int RewardItemId = 5001;
        private static readonly Random s_Random = new Random();
        private readonly Dictionary<ulong, Dictionary<DateTime, int>> m_Moods = new Dictionary<ulong, Dictionary<DateTime, int>>();

        public SignInModule(Server server)
        {
            server.Register<GetSignInStateReq>((session, req) => session.Send(new GetSignInStateRsp { alreadySignIn = session.Role.SignIns.Contains(DateTime.Today), listSignInRecord = Records(session.Role) }));
            server.Register<GetSignInRewardListReq>((session, req) => session.Send(new GetSignInRewardListRsp { month = DateTime.Today.Month, listSignInRecord = Records(session.Role), listSignInReward = Rewards() }));
            server.Register<SignInReq>(OnSignIn);
            server.Register<SetSignInMoodReq>(OnSetMood);
        }

        private Dictionary<DateTime, int> Moods(RoleData role)
        {
            Dictionary<DateTime, int> moods;
            if (!m_Moods.TryGetValue(role.RoleId, out moods))
            {
                moods = m_Moods[role.RoleId] = new Dictionary<DateTime, int>();
            }
            return moods;
        }

        private List<SignInRecord> Records(RoleData role)
        {
            List<SignInRecord> records = new List<SignInRecord>();
            foreach (DateTime day in role.SignIns)
            {
                int mood;
                if (day.Year == DateTime.Today.Year && day.Month == DateTime.Today.Month)
                {
                    Moods(role).TryGetValue(day, out mood);
                    records.Add(new SignInRecord { time = day, moodId = mood });
                }
            }
            return records;
        }

        private static List<SignInReward> Rewards()
        {
            List<SignInReward> rewards = new List<SignInReward>();
            for (int day = 1; day <= DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month); day++)
            {
                rewards.Add(new SignInReward { MaleItemId = RewardItemId, FemaleItemId = RewardItemId, ItemCount = day % 10 == 0 ? 2 : 1 });
            }
            return rewards;
        }

        private void OnSignIn(ClientSession session, SignInReq req)
        {
            SignInRsp rsp = new SignInRsp { month = DateTime.Today.Month, error = ErrorID.Success };
            if (req.month != DateTime.Today.Month)
            {
                rsp.error = ErrorID.SignIn_MonthInvalid;
                rsp.listNewSignInReward = Rewards();
            }
            else if (session.Role.SignIns.Contains(DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_AlreadySignIn;
            }
            else
            {
                session.Role.SignIns.Add(DateTime.Today);
                ItemModule.Give(session, RewardItemId, Rewards()[Records(session.Role).Count - 1].ItemCount);
                ActivityModule.CountDaily(session, EDailyActivityTarget.DA_Sign);
            }
            rsp.listNewSignInRecord = Records(session.Role);
            session.Send(rsp);
        }

        private int MoodBuffId()
        {
            List<SignInMoodBuffStaticData> buffs = new List<SignInMoodBuffStaticData>(StaticDataVisitor.Instance.GetDataEnumerator<SignInMoodBuffStaticData>());
            int roll = s_Random.Next(buffs.ConvertAll(b => b.Rate).Sum());
            foreach (SignInMoodBuffStaticData b in buffs)
            {
                if ((roll -= b.Rate) < 0)
                {
                    return b.Id;
                }
            }
            return buffs[0].Id;
        }

        private void OnSetMood(ClientSession session, SetSignInMoodReq req)
        {
            SetSignInMoodRsp rsp = new SetSignInMoodRsp { month = DateTime.Today.Month, moodId = req.moodId, error = ErrorID.Success };
            SignInMoodStaticData mood = StaticDataVisitor.Instance.GetDataById<SignInMoodStaticData>(req.moodId);
            if (req.month != DateTime.Today.Month)
            {
                rsp.error = ErrorID.SignIn_MonthInvalid;
                rsp.listNewSignInReward = Rewards();
            }
            else if (!session.Role.SignIns.Contains(DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_NotSignInYet;
            }
            else if (Moods(session.Role).ContainsKey(DateTime.Today))
            {
                rsp.error = ErrorID.SignIn_AlreadySetMood;
            }
            else if (mood == null)
            {
                rsp.error = ErrorID.SignIn_MoodInvalid;
            }
            else
            {
                Moods(session.Role)[DateTime.Today] = req.moodId;
                BuffStaticData buff = StaticDataVisitor.Instance.GetDataById<BuffStaticData>(MoodBuffId());
                BuffData buffData = session.Role.Buffs[buff.Id] = new BuffData { Id = buff.Id, Timeout = DateTime.Today.AddDays(1) };
                session.Send(new PlayerAddBuffNtf { buff = buffData });
                rsp.buffDesc = buff.Desc;
            }
            session.Send(rsp);
        }
    }
}
