using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A dance room: number, name, password, song and mode, the four dance seats (open or closed), its members
    /// (the first is the host), its state and the stage being danced (its song drawn at start if the room's is random).
    public class RoomData
    {
        public const int SeatCount = 4;
        public int Index;
        public string Name;
        public string Password = string.Empty;
        public EDanceSceneState State = EDanceSceneState.Waiting;
        public DanceSceneMutableInfo Info = new DanceSceneMutableInfo { musicId = 1, mode = EDanceMode.Audition, difficulty = EDifficulty.Easy, backgroundId = 1 };
        public DanceSceneMutableInfo Stage;
        public readonly bool[] Closed = new bool[SeatCount];
        public readonly List<RoomMember> Members = new List<RoomMember>();
        public System.Action<EndStageNtf> Ended;

        public RoomMember Host
        {
            get { return Members.Count > 0 ? Members[0] : null; }
        }

        public RoomMember Find(ulong roleId)
        {
            return Members.Find(m => m.RoleId == roleId);
        }

        public RoomMember AtSeat(int pos)
        {
            return Members.Find(m => m.Status == EDanceScenePlayerStatus.Dancer && m.Position == pos);
        }

        public int FreeSeat()
        {
            for (int i = 0; i < SeatCount; i++)
            {
                if (!Closed[i] && AtSeat(i) == null)
                {
                    return i;
                }
            }
            return -1;
        }

        public List<RoomMember> Dancers()
        {
            return Members.FindAll(m => m.Status == EDanceScenePlayerStatus.Dancer);
        }

        public DanceSceneBriefInfoNtf Brief()
        {
            DanceSceneBriefInfoNtf brief = new DanceSceneBriefInfoNtf { sceneIndex = Index, sceneName = Name, hasPassword = Password.Length > 0, state = (int)State, info = Info };
            for (int i = 0; i < SeatCount; i++)
            {
                RoomMember dancer = AtSeat(i);
                brief.dictPositionState[i] = Closed[i] ? EPositionState.Closed : dancer == null ? EPositionState.None : dancer.Session.Role.Sex == ESex.Female ? EPositionState.Female : EPositionState.Male;
            }
            return brief;
        }

        public DanceScenePlayerDetailInfo Detail(RoomMember member, ServerData data)
        {
            return new DanceScenePlayerDetailInfo { playerId = member.RoleId, playerName = member.Session.Role.Name, sex = (int)member.Session.Role.Sex, status = (int)member.Status, position = member.Position, state = (int)member.State, bHost = member == Host, attrs = member.Session.Role.AttrNtf(data) };
        }

        public void SendAll(ProtoBody body)
        {
            foreach (RoomMember member in Members.ToArray())
            {
                member.Session.Send(body);
            }
        }
    }
}
