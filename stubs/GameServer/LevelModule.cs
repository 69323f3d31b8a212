using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

namespace GameServer
{
    /// Experience and levels: a match's end gives each dancer experience by its grade (its settings below), and the
    /// level rises by the game's LevelStaticData: reaching the next level takes that level's Exp from the role's Exp.
    public static class LevelModule
    {
        public static int MatchExp = 50;
        public static int GradeExp = 10;

        /// A dancer's match has ended with a grade: it is counted for the targets and quests, and its experience
        /// given; returns that experience.
        public static int Danced(ClientSession session, EDanceGrade grade)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            data.Matches.Add(DateTime.Now);
            data.BestGrade = grade > data.BestGrade ? grade : data.BestGrade;
            int exp = MatchExp + GradeExp * Math.Max(0, grade - EDanceGrade.D);
            AddExp(session, exp);
            return exp;
        }

        /// Adds experience to the role, raises its level as far as it reaches, and tells the client.
        public static void AddExp(ClientSession session, long amount)
        {
            RoleData role = session.Role;
            role.Exp += amount;
            LevelStaticData next;
            while ((next = StaticDataVisitor.Instance.GetDataById<LevelStaticData>(role.Level + 1)) != null && role.Exp >= next.Exp)
            {
                role.Exp -= next.Exp;
                role.Level++;
            }
            RankModule.Add(RANK_TYPE.EXP, role.RoleId, amount);
            ItemModule.SendAttrs(session, new Dictionary<string, object> { { "Level", role.Level }, { "Exp", role.Exp } });
            ActivityModule.Progressed(session);
        }
    }
}
