// Stand-in for the game's server: a console program on 127.0.0.1.
//   GameServer PORT [FILES_DIR]
// The api data comes from data/ beside the program; downloads from FILES_DIR (default: files/
// beside the program). The game is pointed at it by GAME_SERVER_URL=http://127.0.0.1:PORT/.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535) {
				Console.Error.WriteLine("usage: GameServer PORT [FILES_DIR]");
				return 2;
			}
			string data_dir = Path.Combine(AppContext.BaseDirectory, "data");
			string files_dir = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "files");

			Server server = new Server(port, data_dir, files_dir);
			server.Start();
			Console.WriteLine("[GameServer] listening on http://127.0.0.1:" + port + "/ (data " + data_dir + ", files " + Path.GetFullPath(files_dir) + ")");

			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
