using System;
using UnityEngine;

// Starts the game: the argument, if any, is the playerprefs file.
if (args.Length > 0) PlayerPrefs.path = args[0];
var game = new Game();
string line;
while ((line = Console.ReadLine()) != null)
{
	try { game.Run(line); }
	catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
}
