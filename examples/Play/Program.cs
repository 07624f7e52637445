// The host example: Unity would load the game's scenes from its scene files and run them; here the
// scenes are built in code (Scenes.cs, Prefabs.cs) on the engine stand-in, and typed commands are the
// player's input (Game.cs). See README.md for the options and commands.
using System;

public static class Program {
	public static void Main(string[] args) {
		Game game = new Game(args, Console.WriteLine);
		string line;
		while ((line = Console.ReadLine()) != null && game.Run(line)) {
		}
		game.Quit();
	}
}
