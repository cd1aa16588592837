using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// One run of the player's scene with its own save folder (kept across runs made with the same folder).
	public class Run
	{
		public readonly string save;
		public readonly Player.Game game;

		/// <summary>
		/// Every test run works inside this one folder under the temp path.
		/// </summary>
		private static readonly string ROOT = Path.Combine(Path.GetTempPath(), "takoyaki-tests");

		// The save folders of the last test run are removed when the next one starts.
		static Run()
		{
			if(Directory.Exists(ROOT))
			{
				// Runs once per process, before the first Run, so saves from a previous run do not
				// leak into this one.
				Directory.Delete(ROOT, true);
			}
		}

		public Run(string save = null, string platform = null)
		{
			// A GUID folder per new run keeps the tests' saves apart. Passing a folder reuses its
			// save.
			this.save = save ?? Path.Combine(ROOT, Guid.NewGuid().ToString("N"));
			game = new Player.Game(this.save, null, platform);
		}

		// Runs the commands; returns what they printed.
		public string Do(params string[] commands)
		{
			// The outputs come back in command order.
			return string.Concat(commands.Select(command => game.execute(command)));
		}

		// The dump's line for the named object (null when it is not drawn).
		public string Line(string name)
		{
			// Dump lines read "kind name ...". Only the first line with that name is returned.
			return Do("dump").Split('\n').FirstOrDefault(line => line.Split(' ').Length > 1 && line.Split(' ')[1] == name);
		}
	}
}
