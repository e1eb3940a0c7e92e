// The example: a console stand-in for Unity's player. It starts in scene Init (or the scene named
// as its one argument), builds each scene as it loads (Scenes.cs) and reads commands, one a line,
// from standard input (Host.cs; the README lists them).
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Host.Start(args.Length > 0 ? args[0] : "Init");
Engine.Step();   // the scene's first frame, before any command
string line;
while (!quit && (line = Console.ReadLine()) != null && Host.Execute(line)) { }
