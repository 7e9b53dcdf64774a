using System;
using UnityEngine;

// The start: builds the scene, runs its first frame, then one command a line from standard input.
GameScene.Build();
Scene.Step();
Console.WriteLine(Commands.Usage);
string line;
while ((line = Console.ReadLine()) != null)
{
    string output = Commands.Run(line);
    if (output.Length > 0)
        Console.WriteLine(output.TrimEnd());
}
