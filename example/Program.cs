using System;

// The start: builds the scene and runs it on typed commands, one a line, until quit or the end of input.
var host = new Host();
Console.WriteLine("Commands: " + Host.Commands);
string line;
while (!host.quit && (line = Console.ReadLine()) != null) host.Run(line);
if (!host.quit) host.Run("quit");
