// Starts the level server stand-in: dotnet run --project stubs/LevelServer -- PORT (default 8765).
using System;
using System.Threading;

namespace LevelServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
			var host = new LevelServerHost(port);
			host.Start();
			Console.WriteLine("level server listening on http://127.0.0.1:" + port);
			Console.CancelKeyPress += (sender, e) =>
			{
				host.Stop();
				Environment.Exit(0);
			};
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
