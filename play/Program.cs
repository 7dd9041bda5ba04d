// The host: plays the part of Unity's player. Starts the game at a scene and reads commands from standard input.
using System;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Start(args.Length > 0 ? args[0] : "_Init");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Host.Command(line))
					break;
			}
			Host.Quit();
			return 0;
		}
	}
}
