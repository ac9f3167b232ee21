// The start: plays the game from typed input, one command a line (see README).
using System;
using UnityEngine;

var platform = RuntimePlatform.WindowsPlayer;
int width = 960, height = 640;
bool online = true;
// Flags may come in any order, as in --platform Android --screen 1280x720 --offline; a flag given
// without its value throws.
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--platform") platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i]);
    else if (args[i] == "--screen") { var wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); }
    else if (args[i] == "--offline") online = false;
}
var host = new Host(platform, width, height, online, Console.WriteLine);
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    int before = host.Events.Count;
    try { host.Run(line); }
    catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
    // A show's lines reached Events without echo, so they are printed here, starting from the
    // count taken before the command.
    if (line.Trim() == "show") for (int i = before; i < host.Events.Count; i++) Console.WriteLine("  " + host.Events[i]);
}
