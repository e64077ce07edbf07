// The start: plays the engine's part. Loads the first scene from the game's data folder and runs the
// typed commands (from a file or standard input) through the engine stand-in's driver.
using System;
using System.IO;
using Engine;

class Program
{
	static int Main(string[] args)
	{
		string save = Path.Combine(Path.GetTempPath(), "game-host-save"), file = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
			else if (args[i] == "--server" && i + 1 < args.Length) WsWebService.pSettingsFile = Path.GetFullPath(args[++i]);
			else file = args[i];
		string data = FindData(AppContext.BaseDirectory) ?? FindData(Directory.GetCurrentDirectory());
		if (data == null) { Console.Error.WriteLine("Assets/ not found"); return 1; }
		TextReader input = file == null ? Console.In : File.OpenText(file);
		Driver.Start(data, save, "Launch");
		string line;
		while (!Driver.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Driver.Run(line);
		}
		return 0;
	}

	static string FindData(string dir)
	{
		for (; dir != null; dir = Path.GetDirectoryName(dir))
			if (Directory.Exists(Path.Combine(dir, "Assets", "Scenes"))) return Path.Combine(dir, "Assets");
		return null;
	}
}
