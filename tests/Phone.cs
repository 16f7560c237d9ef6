using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene as a person does: through the printed screen and its numbered
/// controls.
/// </summary>
static class Phone
{
    public static void Start()
    {
        PhoneScene.Build(Path.Combine(AppContext.BaseDirectory, "Assets"));
        PlayerLoop.Run(1);
    }

    public static string Screen => ConsolePlayer.Render();

    /// <summary>
    /// The number of the first control whose line starts with the label.
    /// </summary>
    public static string Control(string label)
    {
        var line = Regex.Match(Screen, @"^\s*\[(\d+)\] " + Regex.Escape(label) + @"( |\r?$)", RegexOptions.Multiline);
        Assert.True(line.Success, $"no control '{label}' on screen:\n{Screen}");
        return line.Groups[1].Value;
    }

    public static void Tap(string label) => ConsolePlayer.Execute("tap " + Control(label));

    public static void Unlock() => ConsolePlayer.Execute($"slide {Control("slider")} 1");

    /// <summary>
    /// Runs frames in real time until the condition holds, for work done outside the frame loop.
    /// </summary>
    public static void WaitFor(Func<bool> condition)
    {
        for (int frame = 0; frame < 500 && !condition(); frame++)
        {
            Thread.Sleep(10);
            PlayerLoop.Frame();
        }
        Assert.True(condition());
    }
}
