using System;

// dotnet run --project example -- [LEVEL] [KEY=VALUE ...]: the level, as the loading page sets it,
// and the prefs that the menu saved; then the scene runs, fed one command a line from standard input.
foreach (string arg in args) {
	Level.Setting(arg);
}
Level level = new Level();
Console.WriteLine(level.Status());
string line;
while ((line = Console.ReadLine()) != null) {
	if (line.Trim() != "") {
		level.Run(line);
		Console.WriteLine(level.Status());
	}
}
