using System;
using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A couple's wedding room: number, password, state (waiting or in the ceremony) and who is in it, each with
    /// a status (groom, bride, groomsman, bridesmaid, guest, audience). The church has places for six guests; the
    /// room's time runs for Seconds from its making.
    public class WeddingRoom
    {
        public const int MaxGuests = 6;
        public const int MaxAudiance = 20;
        public const int Seconds = 2 * 3600;
        public int Index;
        public string Name;
        public string Password = string.Empty;
        public CoupleRecord Couple;
        public EWeddingSceneState State = EWeddingSceneState.Idle;
        public readonly DateTime CreateTime = DateTime.Now;
        public readonly Dictionary<ClientSession, EWeddingScenePlayerStatus> Members = new Dictionary<ClientSession, EWeddingScenePlayerStatus>();

        public static bool IsGuest(EWeddingScenePlayerStatus status)
        {
            return status == EWeddingScenePlayerStatus.Guest || status == EWeddingScenePlayerStatus.Bridesmaid || status == EWeddingScenePlayerStatus.Groomsman;
        }

        public int Count(Func<EWeddingScenePlayerStatus, bool> match)
        {
            int count = 0;
            foreach (EWeddingScenePlayerStatus status in Members.Values)
            {
                count += match(status) ? 1 : 0;
            }
            return count;
        }

        public ClientSession Find(ulong roleId)
        {
            foreach (ClientSession session in Members.Keys)
            {
                if (session.Role.RoleId == roleId)
                {
                    return session;
                }
            }
            return null;
        }

        public WeddingSceneInfoNtf Brief(ServerData data)
        {
            RoleData groom = data.Roles[Couple.MaleId], bride = data.Roles[Couple.FemaleId];
            return new WeddingSceneInfoNtf
            {
                sceneId = Index, sceneIndex = Index, sceneName = Name, hasPassword = Password.Length > 0, state = (int)State, weddingSceneType = (int)EWeddingSceneType.Normal,
                groomId = groom.RoleId, groomName = groom.Name, maleAvatar = groom.HeadIcon ?? string.Empty, brideId = bride.RoleId, brideName = bride.Name, femaleAvatar = bride.HeadIcon ?? string.Empty,
                guestCount = Count(IsGuest), maxGuestCount = MaxGuests, audianceCount = Count(s => s == EWeddingScenePlayerStatus.Audiance), maxAudianceCount = MaxAudiance,
                countDownSeconds = Math.Max(0, (CreateTime.AddSeconds(Seconds) - DateTime.Now).TotalSeconds),
            };
        }

        public WeddingScenePlayerDetailInfo Detail(ClientSession session, ServerData data)
        {
            RoleData role = session.Role;
            return new WeddingScenePlayerDetailInfo { playerId = role.RoleId, playerName = role.Name, sex = (int)role.Sex, status = (int)Members[session], level = role.Level, attrs = role.AttrNtf(data) };
        }

        public void SendAll(ProtoBody body, ClientSession except = null)
        {
            foreach (ClientSession session in new List<ClientSession>(Members.Keys))
            {
                if (session != except)
                {
                    session.Send(body);
                }
            }
        }
    }
}
