// Stand-in for the VELSANIA farm server: `dotnet run --project stubs/FarmServer -- <port> <user> <password>`.
using System;
using System.Threading;

namespace FarmServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length != 3 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: FarmServer <port> <user> <password>");
				return 2;
			}
			using (var server = new FarmServer(port, args[1], args[2]))
			{
				server.Start();
				Console.WriteLine("VELSANIA farm server stand-in: http://127.0.0.1:{0}/wa/ (user {1}); Ctrl+C stops it", port, args[1]);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
