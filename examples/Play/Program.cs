/*
 * Drives the game from standard input: it reads optional --data and --seed arguments, starts Host
 * with them, then turns each non-empty line into one Host call until input ends or Engine.HasQuit
 * is set. Words after the command are parsed up front as invariant-culture floats, and each
 * command checks its word count before using them; a wrong form prints a usage line.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// dotnet run --project examples/Play -- [--data DIR] [--seed N]
// then one command a line: tap NAME | tap X Y | drag X1 Y1 X2 Y2 | pinch X Y FROM TO | key escape | wait SECONDS | show | quit
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".thelateshow");
		int seed = 0;
		// Stops one short of the end so a flag always has its value; other words are skipped.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
		}
		Host.Start(data, seed);

		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			float[] n = new float[w.Length];
			bool numbers = true;
			// numbers is true only if every word after the command parses, and n[0] stays 0.
			for (int i = 1; i < w.Length; i++) numbers &= float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
			switch (w[0])
			{
				case "tap":
					// Two numbers mean a screen point; anything else after "tap " is a name, inner
					// spaces kept.
					if (w.Length == 3 && numbers) Host.TapAt(n[1], n[2]);
					else if (w.Length > 1) Host.Tap(line.Trim().Substring(4).Trim());
					else Console.WriteLine("usage: tap NAME | tap X Y");
					break;
				case "drag":
					if (w.Length == 5 && numbers) Host.Drag(n[1], n[2], n[3], n[4]);
					else Console.WriteLine("usage: drag X1 Y1 X2 Y2");
					break;
				case "pinch":
					if (w.Length == 5 && numbers) Host.Pinch(n[1], n[2], n[3], n[4]);
					else Console.WriteLine("usage: pinch X Y FROM TO");
					break;
				case "key":
					KeyCode key;
					if (w.Length == 2 && Enum.TryParse(w[1], true, out key)) Host.Key(key);
					else Console.WriteLine("unknown key");
					break;
				case "wait":
					if (w.Length == 2 && numbers) Host.Wait(n[1]);
					else Console.WriteLine("usage: wait SECONDS");
					break;
				case "show":
					foreach (string s in Host.Show()) Console.WriteLine(s);
					break;
				case "quit":
					Host.Quit();
					break;
				default:
					Console.WriteLine("commands: tap NAME | tap X Y | drag X1 Y1 X2 Y2 | pinch X Y FROM TO | key escape | wait SECONDS | show | quit");
					break;
			}
		}
		// Input that ends without a quit command still shuts Host down.
		if (!Engine.HasQuit) Host.Quit();
		return 0;
	}
}
