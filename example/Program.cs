// Starts the game as Unity's player would: scene 0, then one command a line from standard input.
using System;

Host.Boot();
string line;
while (!UnityEngine.Application.quit && (line = Console.ReadLine()) != null) Console.Write(Host.Run(line));
