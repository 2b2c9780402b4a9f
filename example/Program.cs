// The start: builds the game's scene and plays it from commands read on standard input, one a line.
// Usage: dotnet run --project example [-- PREFS_FILE]
using System;

public static class Program {
	public static void Main(string[] args) {
		Scene scene = Scene.Load(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null) {
			scene.Run(line);
		}
	}
}
