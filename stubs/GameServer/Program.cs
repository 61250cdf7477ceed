// Stand-in for the game's HTTP server: console entry, port from the first argument (default 8080).
using System;
using System.Globalization;
using System.Threading;

namespace GameServerStub
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
			var server = new GameServer(port);
			server.Start();
			Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
