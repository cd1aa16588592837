using System;

namespace Player
{
	// The start: builds the scene and runs commands from standard input, one a line.
	// Options: --save DIR (default ./save), --resources DIR, --platform Android.
	public static class Program
	{
		public static int Main(string[] args)
		{
			string save = "save";
			string resources = null;
			string platform = null;
			// Options come in pairs; a trailing option without a value is ignored.
			for(int i = 0; i + 1 < args.Length; i += 2)
			{
				switch(args[i])
				{
				case "--save": save = args[i + 1]; break;
				case "--resources": resources = args[i + 1]; break;
				// An unknown platform name gets the usage line and exit code 2, so Game never
				// parses a bad one.
				case "--platform" when Enum.TryParse(args[i + 1], true, out UnityEngine.RuntimePlatform _): platform = args[i + 1]; break;
				default:
					Console.Error.WriteLine("usage: Player [--save DIR] [--resources DIR] [--platform Android]");
					return 2;
				}
			}
			Game game = new Game(save, resources, platform);
			string line;
			while(!game.quitRequested && (line = Console.ReadLine()) != null)
			{
				Console.Write(game.execute(line));
				Console.Out.Flush();
			}
			return 0;
		}
	}
}
