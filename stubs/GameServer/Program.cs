// Stand-in for the game's server: starts it on 127.0.0.1 (--port N, else GAME_SERVER_URL's port,
// else 5087) and serves until stopped.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			int port = Server.PortFrom(args);
			server.Start(port);
			Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
