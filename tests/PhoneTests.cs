/*
 * Plays the phone scene from the Assets folder end to end, as a person would. Before every test
 * the constructor builds the scene and runs one second. Each test then taps numbered controls
 * found by their label, types, slides or waits through ConsolePlayer commands, and checks the
 * printed screen. The tests cover the lock screen, the message thread and its timed answer, calls
 * to the operator and to other numbers, the file browser with its viewers, and the audio player.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs through the example's scene and its story, as a person plays them.
/// </summary>
public class PhoneTests
{
    /// <summary>
    /// The story's opening message, checked both in the thread preview and in its bubble.
    /// </summary>
    const string FirstMessage = "Hi, it's Alex. I'm locked out and my battery is nearly dead. Send me a heart if you read this.";

    public PhoneTests() => Phone.Start();

    /// <summary>
    /// Counts the literal occurrences of text on the current screen.
    /// </summary>
    static int Count(string text) => Regex.Matches(Phone.Screen, Regex.Escape(text)).Count;

    [Fact]
    public void UnlockingNeedsTheSliderAtItsEndAndStartsTheStory()
    {
        ConsolePlayer.Execute($"slide {Phone.Control("slider")} 0.9");
        Assert.Contains("<lockscreen>", Phone.Screen);
        // A slide to 0.9 is not enough: the lock screen stays, and its animator still reports it
        // as locked.
        Assert.True(UnityEngine.Object.FindObjectOfType<Animator>().GetBool("IsLockscreenLocked"));

        Phone.Unlock();
        Assert.DoesNotContain("<lockscreen>", Phone.Screen);
        // One unread message shows as a badge on the Messages icon.
        Assert.Contains("<icon_messages> Messages <badge> 1", Phone.Screen);
        Assert.Matches(@"<wallpaper>\s+\d\d:\d\d\s+" + DateTime.Now.ToString("dddd"), Phone.Screen);
        PlayerLoop.Run(10);
        // Ten seconds after unlocking, the lock screen's app object is inactive.
        Assert.False(PersOS.FindApp(App.Lockscreen).activeSelf);
    }

    [Fact]
    public void MessagingShowsTheThreadAndSendsTheAnswer()
    {
        Phone.Unlock();
        Phone.Tap("<icon_messages>");
        // Opening Messages clears the badge.
        Assert.DoesNotContain("<badge>", Phone.Screen);
        Assert.Contains("<avatar_alex> Alex " + FirstMessage, Phone.Screen);

        Phone.Tap("<preview_row>");
        Assert.Contains("<bubble>" + Environment.NewLine + "    " + FirstMessage, Phone.Screen);
        Phone.Tap("<Hearth>");
        Phone.Tap("Send");

        var thread = Phone.Screen;
        // Three bubbles: the opening message, the heart that was sent and the automatic reply.
        Assert.Equal(3, Count("<bubble>"));
        Assert.Matches(@"<bubble>\s+<Hearth>\s+\S+ \S+\s+<bubble>\s+Automatic reply", thread);
        var answerAt = DateTime.ParseExact(Regex.Match(thread, @"answer at (\S+)\.").Groups[1].Value, "HH:mm:ss", CultureInfo.InvariantCulture);
        // The reply names an answer time 140 to 152 seconds ahead, parsed as HH:mm:ss whatever the
        // culture.
        Assert.InRange((answerAt - DateTime.Now).TotalSeconds, 140, 152);
        Assert.DoesNotContain("<badge>", Phone.Screen);

        Phone.Tap("Back");
        // Going back shows the automatic reply as the thread's preview.
        Assert.Contains("<avatar_alex> Alex Automatic reply", Phone.Screen);
        ConsolePlayer.Execute("key Escape");
        PersOS.CloseApp();
        // After Escape and CloseApp, no app background is left on screen.
        Assert.DoesNotContain("<app_background>", Phone.Screen);
    }

    /// <summary>
    /// Unlocks, opens the app by its icon, then taps each label in order.
    /// </summary>
    static void Open(string icon, params string[] taps)
    {
        Phone.Unlock();
        Phone.Tap(icon);
        foreach (var label in taps)
            Phone.Tap(label);
    }

    [Fact]
    public void CallingTheOperatorPlaysTheGreetingThenTheVoicemails()
    {
        Open("<icon_call>", "1", "2", "3", "Call");
        Assert.Contains("playing operator_you_have_messages", Phone.Screen);
        // Dialing 123 reaches the operator, and Delete is hidden while the call lasts.
        Assert.DoesNotContain("Delete", Phone.Screen);

        ConsolePlayer.Execute("wait 2.1");
        Assert.DoesNotContain("playing", Phone.Screen);
        // The greeting is over by 2.1 s and is followed by a pause; Alex's voicemail is playing by
        // 2.3 s.
        ConsolePlayer.Execute("wait 0.2");
        Assert.Contains("playing voicemail_alex", Phone.Screen);
        ConsolePlayer.Execute("wait 4");
        Assert.DoesNotContain("playing", Phone.Screen);
        // Once the voicemail has ended, Delete comes back.
        Assert.Contains("] Delete", Phone.Screen);

        Phone.Tap("Call");
        // The voicemails were handed out by the first call, so the second call gets the no-message
        // greeting.
        Assert.Contains("playing operator_no_message", Phone.Screen);
        ConsolePlayer.Execute("wait 2");
        Assert.DoesNotContain("playing", Phone.Screen);
        Assert.Contains("] Delete", Phone.Screen);
    }

    [Fact]
    public void AnyOtherNumberPlaysNothingUntilHangUp()
    {
        Open("<icon_call>", "9", "9", "Call");
        Assert.DoesNotContain("playing", Phone.Screen);
        Assert.DoesNotContain("Delete", Phone.Screen);

        Phone.Tap("Hang up");
        Assert.Contains("] Delete", Phone.Screen);
        // An unknown number plays nothing, and after hanging up the dialed 99 is still shown.
        Assert.Contains("  99" + Environment.NewLine, Phone.Screen);
    }

    [Fact]
    public void FilesListFoldersAndGoBackOneLevel()
    {
        Open("<icon_files>");
        // Takes each listed folder or file entry and sorts them, so the order on screen does not
        // matter.
        var entries = Regex.Matches(Phone.Screen, @"\] (<f\w+> \S+)").Select(match => match.Groups[1].Value).OrderBy(entry => entry);
        Assert.Equal(new[] { "<folder> Audio", "<folder> Picture", "<folder> Text" }, entries);

        Phone.Tap("<folder> Picture");
        Assert.Contains("] <file> Sunset", Phone.Screen);
        Assert.Contains("] <folder> ../", Phone.Screen);
        Assert.DoesNotContain("<folder> Audio", Phone.Screen);

        Phone.Tap("<folder> Holidays");
        Assert.Contains("] <file> Beach", Phone.Screen);
        Assert.DoesNotContain("Sunset", Phone.Screen);
        // Nested two levels deep, there is still one single way up.
        Assert.Equal(1, Count("<folder> ../"));

        Phone.Tap("<folder> ../");
        Assert.Contains("] <file> Sunset", Phone.Screen);
        Assert.DoesNotContain("Beach", Phone.Screen);
        Phone.Tap("<folder> ../");
        Assert.Contains("] <folder> Audio", Phone.Screen);
        // Each ../ goes up one level; at the top there is none.
        Assert.DoesNotContain("../", Phone.Screen);
    }

    [Fact]
    public void PicturesAndTextsOpenInTheirViewers()
    {
        Open("<icon_files>", "<folder> Picture");
        Phone.Tap("<file> Sunset");
        Assert.Matches(@"<viewer>\s+\[\d+\] Close\s+<Sunset>\s+Sunset", Phone.Screen);

        Phone.Tap("Close");
        Phone.Tap("<folder> ../");
        Phone.Tap("<folder> Text");
        Phone.Tap("<file> Diary");
        Assert.Matches(@"<viewer>\s+\[\d+\] Close\s+Diary\s+Monday: Alex gave me a spare key.\s+Tuesday", Phone.Screen);
    }

    [Fact]
    public void TheAudioPlayerPlaysPausesAndStops()
    {
        Open("<icon_files>", "<folder> Audio");
        Phone.Tap("<file> Ringtone");
        // Opening the five-second ringtone puts the slider at its start.
        Assert.Contains("slider 0 (0 to 5)", Phone.Screen);

        Phone.Tap("Play");
        Assert.Contains("slider 1 (0 to 5)", Phone.Screen);
        // 1f formatted with the current culture, so the check holds whatever the decimal
        // separator.
        Assert.Contains(1f.ToString("F"), Phone.Screen);
        Phone.Tap("Pause");
        ConsolePlayer.Execute("wait 2");
        // While paused, two seconds of waiting leave the position at 1.
        Assert.Contains("slider 1 (0 to 5)", Phone.Screen);
        Phone.Tap("Play");
        // Play resumes from where it paused.
        Assert.Contains("slider 2 (0 to 5)", Phone.Screen);

        Phone.Tap("Stop");
        Phone.Tap("Play");
        // Stop rewinds, so playing again counts from the start.
        Assert.Contains("slider 1 (0 to 5)", Phone.Screen);
        Assert.Contains("playing Ringtone 1.00 of 5.00 s", Phone.Screen);
    }
}
