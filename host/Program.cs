// The start of the game, as the Unity player: `dotnet run --project host [-- --prefs FILE] [--offline] [--cloud FILE]`.
// Boots to the main menu, then reads commands from standard input, one a line, until EOF or `quit`.
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string prefs = "PlayerPrefs.json";
		bool online = true;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				prefs = args[++i];
			else if (args[i] == "--offline")
				online = false;
			else if (args[i] == "--cloud" && i + 1 < args.Length)
				CoreService.file = System.IO.Path.GetFullPath(args[++i]);
		}
		UnityHost.OnLog += Console.WriteLine;
		GameHost.Boot(System.IO.Path.GetFullPath(prefs), online);
		string line;
		while ((line = Console.ReadLine()) != null && GameHost.Run(line, Console.WriteLine))
		{
		}
	}
}
