/*
 * Tests the game's components one at a time on bare GameObjects in an emptied scene. xUnit makes a
 * new instance for each test, so the constructor's reset runs before every test. Each test sets
 * fields as an inspector would. It then runs single frames with PlayerLoop.Frame or lets simulated
 * seconds pass with PlayerLoop.Run, and checks the visible result: text, alpha, sprites, positions
 * or event counts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's parts on the engine stand-in, each in a scene of its own.
/// </summary>
public class PartsTests
{
    public PartsTests() => PlayerLoop.Reset();

    /// <summary>
    /// The object is named after the component type, for example "CSVReader".
    /// </summary>
    static T Make<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    [Fact]
    public void CsvReaderMapsKeysToSentences()
    {
        var csv = Make<CSVReader>();
        // The key is before the first semicolon and the sentence after it, and a third column is
        // ignored. The blank line is skipped, a key with no semicolon maps to an empty sentence,
        // and lone \n endings are read like \r\n.
        csv.CSVFile = new TextAsset("GREETING;Hello;unused\r\n\r\nNO_SENTENCE\nLAST;Bye\n");
        // One frame lets the reader load its file before the static lookups below.
        PlayerLoop.Frame();

        Assert.Equal("Hello", CSVReader.GetSentence("GREETING"));
        Assert.Equal(string.Empty, CSVReader.GetSentence("NO_SENTENCE"));
        Assert.Equal("Bye", CSVReader.GetSentence("LAST"));
        Assert.Throws<KeyNotFoundException>(() => CSVReader.GetSentence("MISSING"));
    }

    [Fact]
    public void ContactManagerMatchesNamesExactlyAndCreatesOnce()
    {
        var contacts = Make<ContactManager>();
        var alex = contacts.CreateNewContact("Alex", null);

        Assert.Same(alex, contacts.GetContact("Alex"));
        // Names are matched case-sensitively, so "alex" finds nothing.
        Assert.Null(contacts.GetContact("alex"));
        var sam = contacts.GetOrCreateNewContact("Sam");
        Assert.Same(sam, contacts.GetOrCreateNewContact("Sam"));
        // Alex plus one Sam: the second GetOrCreateNewContact returned the existing contact
        // instead of adding one.
        Assert.Equal(2, contacts.Contacts.Count);
    }

    [Fact]
    public void OperatorGreetsByQueueAndHandsItOutOnce()
    {
        var operatorManager = Make<OperatorManager>();
        // 100 samples at 100 Hz on one channel make each clip one second long.
        operatorManager.YouHaveMessageAudio = AudioClip.Create("messages", 100, 1, 100, false);
        operatorManager.YouHaveNoMessageAudio = AudioClip.Create("none", 100, 1, 100, false);
        operatorManager.AddNewMessage(new SoundMessage());

        var first = operatorManager.CallOperator();
        // The first call takes the queued message, so the second finds the queue empty and gets
        // the no-message greeting.
        var second = operatorManager.CallOperator();

        Assert.Same(operatorManager.YouHaveMessageAudio, first.OperatorSoundMsg);
        Assert.Single(first.Messages);
        Assert.Same(operatorManager.YouHaveNoMessageAudio, second.OperatorSoundMsg);
        Assert.Empty(second.Messages);
    }

    [Fact]
    public void UITextKeepsTheLastCharactersDeletesAndClears()
    {
        var number = Make<UIText>();
        var text = number.GetComponent<Text>();

        foreach (var digit in "1234567890")
            number.AddCharacter(digit.ToString());
        // Only the last nine characters are kept: after ten digits "1234567890" the leading 1 is
        // gone.
        Assert.Equal("234567890", text.text);
        number.RemoveEndCharacter();
        Assert.Equal("23456789", text.text);
        number.EmptyString();
        // Removing from an empty text leaves it empty and does not throw.
        number.RemoveEndCharacter();
        Assert.Equal(string.Empty, text.text);
    }

    [Fact]
    public void TweensSlideByTheAnchorSpanAndEndAtTheirTarget()
    {
        var helper = Make<TweenUIHelper>();
        // The cast holds only if a new object's transform is a RectTransform.
        var panel = (RectTransform)new GameObject("Panel").transform;
        // With anchorMin at 0,0 the panel spans half the width and the whole height. On a 1080 by
        // 1920 screen, sliding left moves it by 0.5 × 1080 = 540 and sliding down by 1 × 1920 =
        // 1920.
        panel.anchorMax = new Vector2(0.5f, 1);

        TweenRectTransform.ForceLeft(panel);
        Assert.Equal(-540, panel.anchoredPosition.x);
        TweenRectTransform.ForceDown(panel);
        Assert.Equal(-1920, panel.anchoredPosition.y);

        var ended = false;
        TweenRectTransform.ShowPanel(panel, () => ended = true);
        PlayerLoop.Run(9);
        // The show tween has not ended after 9 seconds but has ended by 10.1, and it leaves the
        // panel at 0.
        Assert.False(ended);
        PlayerLoop.Run(1.1f);
        Assert.True(ended);
        Assert.Equal(0, panel.anchoredPosition.y);

        helper.HidePanelRight(panel);
        PlayerLoop.Run(1);
        // ForceShow starts while the hide is a second in, and ten seconds later x is back at 0.
        helper.ForceShow(panel);
        PlayerLoop.Run(10);
        Assert.Equal(0, panel.anchoredPosition.x);
    }

    [Fact]
    public void ErrorPanelShowsHidesAndThenReports()
    {
        var panel = new GameObject("ErrorPanel");
        var group = panel.AddComponent<CanvasGroup>();
        var error = panel.AddComponent<ErrorPanel>();
        error.InputCanceller = new GameObject("InputCanceller");
        error.ErrorMessageText = Make<Text>();
        // After one frame the panel is hidden and its input blocker is off.
        PlayerLoop.Frame();
        Assert.Equal(0, group.alpha);
        Assert.False(error.InputCanceller.activeSelf);

        error.TriggerErrorMessage("Bad coordinates format.");
        Assert.Equal(1, group.alpha);
        Assert.True(error.InputCanceller.activeSelf);
        Assert.Equal("Bad coordinates format.", error.ErrorMessageText.text);

        float alphaWhenReported = -1;
        error.OnErrorMessageCompleted += () => alphaWhenReported = group.alpha;
        error.HandleErrorPanelValidation();
        // The completion event is raised only after the panel's alpha is back to 0.
        Assert.Equal(0, alphaWhenReported);

        error.Display = true;
        PlayerLoop.Frame();
        // Display alone drives the alpha, and each change shows after a frame.
        Assert.Equal(1, group.alpha);
        error.Display = false;
        PlayerLoop.Frame();
        Assert.Equal(0, group.alpha);
    }

    [Fact]
    public void NotifiableCountsUpAndClearingRestarts()
    {
        var prefabs = new GameObject("Prefabs");
        // The badge template sits under an inactive object, so it stays inactive in the hierarchy,
        // as a prefab would.
        prefabs.SetActive(false);
        var badge = new GameObject("Badge");
        badge.transform.SetParent(prefabs.transform);
        new GameObject("Count").AddComponent<Text>().transform.SetParent(badge.transform);
        var icon = Make<Notifiable>();
        icon.NotificationPanelPrefab = badge;

        icon.AddNotification();
        icon.AddNotification();
        // Two notifications give one badge reading 2.
        Assert.Equal("2", icon.GetComponentInChildren<Text>().text);

        icon.ClearNotifications();
        // The frame lets the badge's removal take effect.
        PlayerLoop.Frame();
        Assert.Null(icon.GetComponentInChildren<Text>());
        icon.AddNotification();
        // After clearing, the count starts again from 1.
        Assert.Equal("1", icon.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void StartEventsFireOnceAndTheTimerAfterItsTime()
    {
        int started = 0, enabled = 0, timed = 0;
        var holder = new GameObject("Events");
        holder.AddComponent<OnStartEvent>().onStartEvent.AddListener(() => started++);
        holder.AddComponent<OnEnableEvent>().onEnableEvent.AddListener(() => enabled++);
        var timer = holder.AddComponent<TimeBeforeAction>();
        timer.timer = 2;
        timer.onTimeFinish.AddListener(() => timed++);

        PlayerLoop.Run(1.9f);
        // At 1.9 s, start and enable have each fired once, and the 2-second timer has not.
        Assert.Equal((1, 1, 0), (started, enabled, timed));
        holder.SetActive(false);
        // Turning the object off and on leaves both counts at 1. At 2.9 s the timer has fired,
        // which it would not have done had the toggle restarted its 2 seconds.
        holder.SetActive(true);
        PlayerLoop.Run(1);
        Assert.Equal((1, 1, 1), (started, enabled, timed));
    }

    [Fact]
    public void LayoutElementFollowsTheScreenHeight()
    {
        var sizer = Make<LayoutElementScreenSize>();
        sizer.MinHeight = 0.05f;
        sizer.PreferredHeight = 0.1f;
        PlayerLoop.Frame();

        var layout = sizer.GetComponent<LayoutElement>();
        // The fractions are of the screen height: 0.05 × 1920 = 96 and 0.1 × 1920 = 192, compared
        // to three decimals.
        Assert.Equal(96, layout.minHeight, 3);
        Assert.Equal(192, layout.preferredHeight, 3);
    }

    [Fact]
    public void EmojiImageFollowsItsEmojiValue()
    {
        var heart = new Sprite { name = "Hearth" };
        var star = new Sprite { name = "Star" };
        var manager = Make<EmojiManager>();
        manager.Emojis = new[] { new EmojiDatas { Signification = Emoji.Hearth, Image = heart }, new EmojiDatas { Signification = Emoji.Star, Image = star } };
        // An emoji with no entry in the list gives null.
        Assert.Null(manager.FindEmojiDatasByEmoji(Emoji.House));

        var key = new GameObject("Key");
        var image = key.AddComponent<Image>();
        var emojiImageSet = key.AddComponent<EmojiImageSet>();
        emojiImageSet.Emoji = Emoji.Hearth;
        // One frame lets the image take the sprite of its emoji.
        PlayerLoop.Frame();
        Assert.Same(heart, image.sprite);
        Assert.Equal(Emoji.Hearth, emojiImageSet.GetEmojiDatas().Signification);

        emojiImageSet.Emoji = Emoji.Star;
        PlayerLoop.Frame();
        // A changed emoji shows its new sprite after the next frame.
        Assert.Same(star, image.sprite);
    }
}
