// The start: builds the scene, loads the prefs from --prefs FILE, runs the first frame (Unity runs
// every Start before any input reaches the game), then runs the commands read from standard
// input, one a line, and saves the prefs at the end of input.
using System;
using UnityEngine;

int at = Array.IndexOf(args, "--prefs");
Scene scene = Scene.Build(at >= 0 && at + 1 < args.Length ? args[at + 1] : null);
Host.Step(0.02f);
string line;
while ((line = Console.ReadLine()) != null)
{
    scene.Run(line);
}
PlayerPrefs.Save();
