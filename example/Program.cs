using System;
using UnityEngine;

/// <summary>
/// The start: loads the game's scene, runs it and reads a player's commands, one a line, until
/// quit or the game quits itself.
/// </summary>
public static class Program {

	public static void Main(string[] args)
	{
		GameScene scene = GameScene.build();
		scene.run(GameScene.commandTime);
		Console.WriteLine(scene.describe());
		string line;
		while(!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if(scene.command(line) && !Application.quitRequested)
				Console.WriteLine(scene.describe());
		}
	}
}
