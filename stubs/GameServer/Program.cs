// The game server stand-in: a plain in-memory server on 127.0.0.1 speaking the game's framing with the game's own
// protocol classes. Usage: GameServer <port> [<picture-server URL, e.g. https://127.0.0.1:8091/>]; the operator's
// commands (OperatorConsole) are read from its standard input.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer <port>");
                return 1;
            }
            StaticData.StaticDataVisitor.Instance.LoadAllTables(GlobalDefine.AppDir + GlobalDefine.s_StaDataMidDir);
            Server server = new Server(port);
            server.Log = Console.WriteLine;
            if (args.Length > 1) server.Data.PictureServerHostUrl = args[1];
            server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            OperatorConsole console = new OperatorConsole(server);
            Thread input = new Thread(() =>
            {
                for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
                {
                    Console.WriteLine(line.Trim().Length > 0 ? console.Run(line) : OperatorConsole.Usage);
                }
            });
            input.IsBackground = true;
            input.Start();
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
