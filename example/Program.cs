// The host's part: builds the phone's scene and runs it on the console.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PhoneScene.Build(Path.Combine(AppContext.BaseDirectory, "Assets"));
        ConsolePlayer.Run(Console.In, Console.Out);
    }
}
