// Plays a scene of the game from typed commands: this host does Unity's part (the player loop,
// the mouse and the table of scenes). See README.md for the commands.
using System;

var host = new Host(args.Length > 0 ? args[0] : "01_princess_room");
string line;
while ((line = Console.ReadLine()) != null) {
	host.Run(line);
}
