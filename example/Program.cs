using System;

// The start: builds the scene and runs it on typed commands, one a line, until quit or the end of input.
var host = new Host();
Console.WriteLine("Commands: " + Host.Commands);
string line;
while (!host.quit && (line = Console.ReadLine()) != null)
{
    // As the engine logs a script's exception and goes on, the start prints it and reads the next command.
    try { host.Run(line); }
    catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
}
if (!host.quit) host.Run("quit");
