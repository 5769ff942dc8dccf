// The start: loads the first scene and hands stdin to the headless player.
using System;
using UnityEngine;

HeadlessPlayer.Start("Launch");
HeadlessPlayer.Run(Console.In);
