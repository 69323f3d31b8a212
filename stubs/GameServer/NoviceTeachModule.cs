using System;
using System.IO;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The mode tutorial: its teacher and the tutorial song's stage file (Res/Stage/Novice_{mode}.txt); a tutorial begun
    /// counts for the quests.
    public class NoviceTeachModule
    {
        public NoviceTeachModule(Server server)
        {
            server.Register<GetNewbieTeachReq>(OnGetNewbieTeach);
            server.Register<BeginNewbieTeachNtf>((session, ntf) => { ActivityRoleData.Of(session.Role).Tutorials.Add(DateTime.Now); ActivityModule.Progressed(session); });
        }

        private void OnGetNewbieTeach(ClientSession session, GetNewbieTeachReq req)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Res", "Stage", "Novice_" + req.mode + ".txt");
            GetNewbieTeachRsp rsp = new GetNewbieTeachRsp { mode = req.mode, error = File.Exists(file) ? ErrorID.Success : ErrorID.SceneIsNotValid };
            if (rsp.error == ErrorID.Success)
            {
                rsp.info = new NewbieTeachNtf { teacherName = "Teacher", teacherSex = ESex.Female, stage = File.ReadAllBytes(file) };
            }
            session.Send(rsp);
        }
    }
}
