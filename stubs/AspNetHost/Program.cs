// Stand-in for the web server (IIS): serves one ASP.NET site folder on 127.0.0.1 until the process ends.
using System;
using System.IO;
using System.Threading;

namespace AspNetHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: AspNetHost.exe <site folder> <port>");
				return 2;
			}
			AspNetServer server = AspNetServer.Start(args[0], int.Parse(args[1]));
			Console.WriteLine("Serving {0} at {1}", Path.GetFullPath(args[0]), server.Url);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
