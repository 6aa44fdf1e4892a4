using System;
using UnityEngine;

/// The start: builds the game's scene and plays it from commands on standard input, one a line; end of input quits
public static class Program
{
	public static void Main (string[] args)
	{
		Scene scene = new Scene(args);
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null)
			scene.Run(line);
		Application.Quit();
	}
}
