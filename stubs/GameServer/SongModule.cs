using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Songs: each role's favourites, and each song's score board by mode (a role's best mark, highest first),
    /// filled from the room's ended stages; its first is the song's champion.
    public class SongModule
    {
        public const int BoardSize = 30;
        private static readonly Dictionary<Server, SongModule> s_Modules = new Dictionary<Server, SongModule>();
        private readonly Dictionary<ulong, List<int>> m_Favourites = new Dictionary<ulong, List<int>>();
        private readonly Dictionary<EDanceMode, Dictionary<int, List<SongScoreRankInfo>>> m_Boards = new Dictionary<EDanceMode, Dictionary<int, List<SongScoreRankInfo>>>();

        public static SongModule Of(Server server)
        {
            return s_Modules[server];
        }

        public SongModule(Server server)
        {
            s_Modules[server] = this;
            server.Register<GetCollectedSongListReq>((s, r) => s.Send(new GetCollectedSongListRsp { listSong = new List<int>(Favourites(s.Role)) }));
            server.Register<CollectSongReq>(OnCollect);
            server.Register<UnCollectSongReq>(OnUnCollect);
            server.Register<GetSongScoreRankListReq>((s, r) => s.Send(new GetSongScoreRankListRsp { req = r, rankList = new List<SongScoreRankInfo>(Board(r.mode, r.songId)) }));
            server.Register<GetMySongScoreRankListReq>(OnMyRanks);
            RoomModule.Of(server).StageEnded += OnStageEnded;
        }

        private List<int> Favourites(RoleData role)
        {
            if (!m_Favourites.ContainsKey(role.RoleId))
            {
                m_Favourites[role.RoleId] = new List<int>();
            }
            return m_Favourites[role.RoleId];
        }

        private void OnCollect(ClientSession session, CollectSongReq req)
        {
            List<int> songs = Favourites(session.Role);
            ErrorID error = songs.Contains(req.songId) ? ErrorID.Music_AlreadyCollectSong : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                songs.Add(req.songId);
            }
            session.Send(new CollectSongRsp { error = error, req = req });
        }

        private void OnUnCollect(ClientSession session, UnCollectSongReq req)
        {
            ErrorID error = Favourites(session.Role).Remove(req.songId) ? ErrorID.Success : ErrorID.Music_DontExistCollectSong;
            session.Send(new UnCollectSongRsp { error = error, req = req });
        }

        public List<SongScoreRankInfo> Board(EDanceMode mode, int songId)
        {
            if (!m_Boards.ContainsKey(mode))
            {
                m_Boards[mode] = new Dictionary<int, List<SongScoreRankInfo>>();
            }
            if (!m_Boards[mode].ContainsKey(songId))
            {
                m_Boards[mode][songId] = new List<SongScoreRankInfo>();
            }
            return m_Boards[mode][songId];
        }

        public SongScoreRankInfo Champion(DanceSceneMutableInfo info)
        {
            List<SongScoreRankInfo> board = Board(info.mode, info.musicId);
            return board.Count > 0 ? board[0] : new SongScoreRankInfo();
        }

        /// Keeps each dancer's mark if it beats the dancer's own best on the board; the board stays sorted and
        /// holds the best BoardSize.
        private void OnStageEnded(RoomData room, List<RoomMember> dancers)
        {
            DanceSceneMutableInfo stage = room.Stage ?? room.Info;
            List<SongScoreRankInfo> board = Board(stage.mode, stage.musicId);
            foreach (RoomMember dancer in dancers)
            {
                SongScoreRankInfo entry = board.Find(e => e.playerInfo.id == dancer.RoleId);
                if (entry == null)
                {
                    board.Add(new SongScoreRankInfo { playerInfo = ChatModule.BaseInfo(dancer.Session.Role), score = dancer.Mark });
                }
                else if (entry.score < dancer.Mark)
                {
                    entry.score = dancer.Mark;
                }
            }
            board.Sort((a, b) => b.score.CompareTo(a.score));
            if (board.Count > BoardSize)
            {
                board.RemoveRange(BoardSize, board.Count - BoardSize);
            }
        }

        private void OnMyRanks(ClientSession session, GetMySongScoreRankListReq req)
        {
            GetMySongScoreRankListRsp rsp = new GetMySongScoreRankListRsp();
            foreach (KeyValuePair<EDanceMode, Dictionary<int, List<SongScoreRankInfo>>> mode in m_Boards)
            {
                foreach (KeyValuePair<int, List<SongScoreRankInfo>> song in mode.Value)
                {
                    int index = song.Value.FindIndex(e => e.playerInfo.id == session.Role.RoleId);
                    if (index >= 0)
                    {
                        if (!rsp.dictRankList.ContainsKey(mode.Key))
                        {
                            rsp.dictRankList[mode.Key] = new Dictionary<int, int>();
                        }
                        rsp.dictRankList[mode.Key][song.Key] = index + 1;
                    }
                }
            }
            session.Send(rsp);
        }
    }
}
