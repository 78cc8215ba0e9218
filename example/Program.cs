// Starts the app as the phone would: builds its screen, then runs the engine's fixed steps while it
// reads commands from standard input, printing the screen after each command and whenever a test
// changes its status or results. The end of input or Application.Quit ends it.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

AppScene scene = new AppScene();
BlockingCollection<string> lines = new BlockingCollection<string>();
Thread reader = new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
        lines.Add(line);
    lines.CompleteAdding();
});
reader.IsBackground = true;
reader.Start();
Console.WriteLine("commands: start, restart, lang, back, yes, no, size N, buffer N, drive N");

bool typed = true;
string status = null;
Engine.Run(() =>
{
    if (typed || scene.Status != status)
    {
        Console.WriteLine(scene.Screen());
        status = scene.Status;
        typed = false;
    }
    string line;
    if (lines.TryTake(out line))
    {
        if (!scene.Command(line))
            Console.WriteLine("unknown command: " + line);
        typed = true;
    }
    return !lines.IsCompleted || typed;
});
