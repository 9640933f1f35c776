// The start: does Unity's part for the GamePlay scene, one typed command a line.
// Usage: dotnet run --project example -- MODE LEVEL (the main menu's choice, default 0 0).
using System;

Constants.gameMode = args.Length > 0 ? int.Parse(args[0]) : 0;
Constants.currentLevel = args.Length > 1 ? int.Parse(args[1]) : 0;
GamePlayScene.Build();
string line;
while ((line = Console.ReadLine()) != null && GamePlayScene.Command(line))
{
}
