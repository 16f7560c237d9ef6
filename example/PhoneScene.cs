// The host's part: builds the scene as Unity's scene file would hold it, with the inspector values
// and the wiring of buttons and events that a scene author gives.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class PhoneScene
{
    /// <summary>
    /// Holder of every template: the badge, the preview and message views, the folder button and
    /// one entry per content file. It is made inactive in Build before any template is parented
    /// under it.
    /// </summary>
    static Transform Prefabs;
    /// <summary>
    /// One TweenUIHelper, the one on the PersOS node, shared by PersOS, the call screen, the file
    /// explorer and the close and show lambdas. It must be assigned before the Build* methods run,
    /// because BuildCall and BuildFiles copy it into fields at build time.
    /// </summary>
    static TweenUIHelper Tween;

    /// <summary>
    /// The scene is built inactive and then activated, so each Awake runs with the inspector values
    /// set, as when Unity loads a scene.
    /// </summary>
    public static void Build(string assetsPath)
    {
        PlayerLoop.Reset();
        // Must come before BuildFiles: RegisterFileEntries reads Application.streamingAssetsPath,
        // which is dataPath + "/StreamingAssets". For example, "X/Assets" gives
        // "X/Assets/StreamingAssets/Content".
        Application.dataPath = assetsPath;

        var scene = new GameObject("Scene");
        scene.SetActive(false);
        Prefabs = Node("Prefabs", scene.transform).transform;
        // Kept inactive so the templates stay inactive after the scene is activated. A
        // GetComponentsInChildren call without includeInactive stops at this node and skips
        // everything under it.
        Prefabs.gameObject.SetActive(false);

        var system = Node("PersOS", scene.transform);
        var persOS = system.AddComponent<PersOS>();
        Tween = system.AddComponent<TweenUIHelper>();
        persOS.DisableAllAppAtStart = true;
        persOS.TweenHelper = Tween;

        var contacts = system.AddComponent<ContactManager>();
        contacts.PlayerContact.Name = "Me";
        // "Alex" must match the ContactName given to each story behaviour in BuildStory, since
        // those behaviours refer to the contact only by this name.
        contacts.Contacts.Add(new Contact { Name = "Alex", Avatar = Art("avatar_alex") });

        var operatorManager = system.AddComponent<OperatorManager>();
        // Lengths in whole seconds, turned into samples by Clip: 3 gives 132300 samples at 44100
        // Hz, which is a clip of 3.0 seconds.
        operatorManager.YouHaveMessageAudio = Clip("operator_you_have_messages", 3);
        operatorManager.YouHaveNoMessageAudio = Clip("operator_no_message", 2);

        // Sentences.csv is read from the Assets folder itself, not StreamingAssets.
        // File.ReadAllText throws if it is missing, which ends Build.
        system.AddComponent<CSVReader>().CSVFile = new TextAsset(File.ReadAllText(Path.Combine(assetsPath, "Sentences.csv")));
        // One entry per Emoji value, each with a placeholder sprite named after the enum member;
        // for example, Emoji.Hearth gets a sprite named "Hearth".
        system.AddComponent<EmojiManager>().Emojis = Enum.GetValues<Emoji>()
            .Select(emoji => new EmojiDatas { Signification = emoji, Image = Art(emoji.ToString()) }).ToArray();

        var home = Panel("Home", scene.transform, Art("wallpaper"));
        Clock(home);
        // The single badge template is handed to all four desktop icons. Its Count label starts
        // empty.
        var badge = Node("Badge", Prefabs, Art("badge"));
        Label("Count", badge.transform, string.Empty);

        // The desktop icons are created as children of the home panel. Home and Lockscreen get no
        // DesktopAppIconGo.
        persOS.AppDatas = new[]
        {
            new AppData { AppType = App.Home, AppGo = home.gameObject },
            new AppData { AppType = App.Call, AppGo = BuildCall(scene.transform), DesktopAppIconGo = Icon(home, "Call", badge) },
            new AppData { AppType = App.GoogleMaps, AppGo = BuildMaps(scene.transform), DesktopAppIconGo = Icon(home, "Maps", badge) },
            new AppData { AppType = App.Messaging, AppGo = BuildMessaging(scene.transform), DesktopAppIconGo = Icon(home, "Messages", badge) },
            new AppData { AppType = App.FileExplorer, AppGo = BuildFiles(scene.transform), DesktopAppIconGo = Icon(home, "Files", badge) },
            new AppData { AppType = App.Lockscreen, AppGo = BuildLockscreen(scene.transform) },
        };

        BuildStory(scene.transform);
        scene.SetActive(true);
    }

    /// <summary>
    /// The lock screen, then a message from Alex and a voicemail, a wait for a heart in answer, and
    /// Alex's answering machine.
    /// </summary>
    static void BuildStory(Transform parent)
    {
        var story = Node("Story", parent).AddComponent<Animator>();

        var newMessage = ScriptableObject.CreateInstance<FSM_NewMessage>();
        newMessage.ContactName = "Alex";
        newMessage.SentenceKey = "FIRST_MESSAGE";

        var voicemail = ScriptableObject.CreateInstance<FSM_AddNewOperatorMesage>();
        voicemail.ContactName = "Alex";
        voicemail.VocalMessage = Clip("voicemail_alex", 4);

        var wait = ScriptableObject.CreateInstance<FSM_WaitForAnswer>();
        wait.ContactName = "Alex";
        wait.ExpectedEmoji = Emoji.Hearth;

        var answeringMachine = ScriptableObject.CreateInstance<FSM_AnsweringMachineMessage>();
        answeringMachine.ContactName = "Alex";
        answeringMachine.SentenceKey = "ANSWERING_MACHINE";
        answeringMachine.MinuteOffset = 2;
        answeringMachine.SecondsOffet = 30;

        // With the Animator here, this state is left once the bool IsLockscreenLocked reads false.
        // The next two states set neither trigger nor bool, so each is left at the following
        // evaluation.
        story.states.Add(new AnimatorState { behaviours = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<FSM_Lockscreen>() }, boolName = "IsLockscreenLocked", boolValue = false });
        story.states.Add(new AnimatorState { behaviours = new StateMachineBehaviour[] { newMessage } });
        story.states.Add(new AnimatorState { behaviours = new StateMachineBehaviour[] { voicemail } });
        // Left only when the behaviour's own TriggerName has been set on the Animator; leaving
        // consumes the trigger.
        story.states.Add(new AnimatorState { behaviours = new StateMachineBehaviour[] { wait }, trigger = wait.TriggerName });
        // Being the last state, it is never left: Evaluate returns at once when current + 1
        // reaches states.Count.
        story.states.Add(new AnimatorState { behaviours = new StateMachineBehaviour[] { answeringMachine } });
    }

    static GameObject BuildLockscreen(Transform parent)
    {
        var lockscreen = Panel("Lockscreen", parent, Art("lockscreen"));
        Clock(lockscreen);
        Node("Unlock", lockscreen).AddComponent<UISliderControl>();

        var hint = Label("Hint", lockscreen, "Slide to the end to unlock");
        // The hint starts hidden; the TimeBeforeAction below, with timer 3, turns it on through
        // onTimeFinish.
        hint.gameObject.SetActive(false);
        var showHint = lockscreen.gameObject.AddComponent<TimeBeforeAction>();
        showHint.timer = 3;
        showHint.onTimeFinish.AddListener(() => hint.gameObject.SetActive(true));
        return lockscreen.gameObject;
    }

    static GameObject BuildCall(Transform parent)
    {
        var panel = AppPanel("Call", parent, "Phone");
        panel.gameObject.AddComponent<AudioSource>();
        var call = panel.gameObject.AddComponent<CallScript>();

        var number = Node("Number", panel).AddComponent<UIText>();
        // EmptyString is wired to the Number node's OnEnableEvent, so the dialled text is cleared
        // from that event.
        number.gameObject.AddComponent<OnEnableEvent>().onEnableEvent.AddListener(number.EmptyString);

        var keypad = Panel("Keypad", panel);
        // Each pass captures its own digit, because a foreach variable is new on every iteration.
        // Key7 therefore adds "7", and the keys are made in the order Key1 to Key9, then Key0.
        foreach (var digit in "1234567890")
            Press("Key" + digit, keypad, digit.ToString(), () => number.AddCharacter(digit.ToString()));
        Press("Delete", keypad, "Delete", number.RemoveEndCharacter);
        Press("Clear", keypad, "Clear", number.EmptyString);
        Press("Dial", keypad, "Call", call.Call);
        // The keypad's OnStartEvent asks the shared tween helper to force the keypad shown.
        keypad.gameObject.AddComponent<OnStartEvent>().onStartEvent.AddListener(() => Tween.ForceShow(keypad));
        Press("HangUp", panel, "Hang up", call.HangUp);

        call.TweenHelper = Tween;
        // CallScript gets the keypad panel and the Text found on the Number node, next to the
        // UIText that the keys edit.
        call.NumberPanel = keypad;
        call.NumbersField = number.GetComponent<Text>();
        // The Home button calls PersOS.CloseApp directly. BuildMaps, BuildMessaging and BuildFiles
        // end the same way.
        Press("Home", panel, "Home", PersOS.CloseApp);
        return panel.gameObject;
    }

    static GameObject BuildMaps(Transform parent)
    {
        var panel = AppPanel("Maps", parent, "Maps");

        var mapNode = Node("Map", panel);
        mapNode.AddComponent<RawImage>();
        var map = mapNode.AddComponent<GoogleMap>();
        // The map is centred on the address "Paris" instead of a located position, and loading on
        // start is turned on.
        map.autoLocateCenter = false;
        map.loadOnStart = true;
        map.centerLocation.address = "Paris";
        // A marker placed by address only; Place leaves latitude and longitude at 0.
        map.markers = new[]
        {
            new GoogleMapMarker { size = GoogleMapMarker.GoogleMapMarkerSize.Mid, color = GoogleMapColor.red, label = "A", locations = new[] { Place("Eiffel Tower, Paris") } },
        };
        // A path placed by coordinates only, with an empty address: two points at 48.8584, 2.2945
        // and 48.8606, 2.3376.
        map.paths = new[]
        {
            new GoogleMapPath { color = GoogleMapColor.blue, locations = new[] { Place(string.Empty, 48.8584f, 2.2945f), Place(string.Empty, 48.8606f, 2.3376f) } },
        };
        // The RawImage added above sits on this same node, beside GoogleMapToRawImage, which is
        // given the map.
        mapNode.AddComponent<GoogleMapToRawImage>().GoogleMapReference = map;

        var manager = panel.gameObject.AddComponent<GoogleMapAppManager>();
        manager.GoogleMapManager = map;
        manager.CoordinatesInputField = Node("Search", panel).AddComponent<InputField>();
        Press("Go", panel, "Go", manager.HandleCoordinatesRequest);

        // The error panel has a CanvasGroup, a full-screen InputCanceller, and a message box
        // holding the text and an OK button that calls HandleErrorPanelValidation.
        var errorPanel = Panel("ErrorPanel", panel);
        errorPanel.gameObject.AddComponent<CanvasGroup>();
        var error = errorPanel.gameObject.AddComponent<ErrorPanel>();
        error.InputCanceller = Panel("InputCanceller", errorPanel).gameObject;
        error.ErrorMessageBox = Node("MessageBox", errorPanel, Art("message_box"));
        error.ErrorMessageText = Label("Message", error.ErrorMessageBox.transform, string.Empty);
        Press("OK", error.ErrorMessageBox.transform, "OK", error.HandleErrorPanelValidation);
        manager.ErrorPanel = error;

        Press("Home", panel, "Home", PersOS.CloseApp);
        return panel.gameObject;
    }

    static GameObject BuildMessaging(Transform parent)
    {
        var panel = AppPanel("Messaging", parent, "Messages");
        var manager = panel.gameObject.AddComponent<MessagingAppManager>();

        manager.DiscussionPreviewsPanel = Node("Previews", panel);
        // Preview rows go under List, inside the previews panel; the messages of a discussion go
        // under Content, inside the ScrollRect.
        manager.MessagesPreviewUIRootRef = Node("List", manager.DiscussionPreviewsPanel.transform);
        manager.MessagePreviewPrefab = PreviewPrefab();

        manager.DiscussionPanel = Node("Discussion", panel);
        var scroll = Node("Scroll", manager.DiscussionPanel.transform).AddComponent<ScrollRect>();
        manager.MessageViewUIRootRef = Node("Content", scroll.transform);
        scroll.verticalScrollbar = Node("Scrollbar", scroll.transform).AddComponent<Scrollbar>();
        manager.DiscussionScrollViewRect = scroll;
        manager.MessageViewPrefab = MessageViewPrefab();

        var keyboard = Node("Keyboard", manager.DiscussionPanel.transform).AddComponent<MessagingKeyboard>();
        keyboard.KeyboardInputRef = Node("Input", keyboard.transform).AddComponent<Image>();
        manager.MessagingKeyboardRef = keyboard;
        // One key per Emoji value. Each click closure captures its own EmojiImageSet, so a key
        // passes its own emoji to SetInput.
        foreach (var emoji in Enum.GetValues<Emoji>())
        {
            var key = Node(emoji.ToString(), keyboard.transform);
            key.AddComponent<Image>();
            var emojiImageSet = key.AddComponent<EmojiImageSet>();
            emojiImageSet.Emoji = emoji;
            key.AddComponent<Button>().onClick.AddListener(() => keyboard.SetInput(emojiImageSet));
        }
        Press("Send", keyboard.transform, "Send", manager.HandleKeyboardSubmit);

        Press("Back", panel, "Back", manager.HandleBack);
        // OnAppQuit is wired to PersOS.CloseApp as well as the Home button, so both lead to the
        // same close.
        manager.OnAppQuit.AddListener(PersOS.CloseApp);
        Press("Home", panel, "Home", PersOS.CloseApp);
        return panel.gameObject;
    }

    static GameObject PreviewPrefab()
    {
        var preview = Node("Preview", Prefabs, Art("preview_row"));
        preview.AddComponent<LayoutElementScreenSize>().PreferredHeight = 0.1f;
        var data = preview.AddComponent<ContactPreviewData>();
        // Row colours with alpha 1, the Color constructor's default: white for ColorPeer and a
        // pale blue-grey for ColorOdd.
        data.ColorPeer = new Color(1, 1, 1);
        data.ColorOdd = new Color(0.9f, 0.9f, 0.95f);
        data.AvatarRef = Node("Avatar", preview.transform).AddComponent<Image>();
        data.NameRef = Label("Name", preview.transform, string.Empty);
        data.MessagePreviewRef = Node("Last", preview.transform).AddComponent<GenericMessage>();
        data.MessagePreviewRef.TextRef = Label("Text", data.MessagePreviewRef.transform, string.Empty);
        data.MessagePreviewRef.ImageRef = Node("Emoji", data.MessagePreviewRef.transform).AddComponent<Image>();
        preview.AddComponent<Button>().onClick.AddListener(data.HandleContactPreviewClick);
        return preview;
    }

    static GameObject MessageViewPrefab()
    {
        var view = Node("MessageView", Prefabs, Art("bubble")).AddComponent<MessageView>();
        view.ColorPeer = new Color(0.85f, 0.95f, 1);
        view.ColorOdd = new Color(0.95f, 0.95f, 0.95f);
        view.MessageItemViewContentRoot = Node("Items", view.transform);
        // Two item templates, built by MessageItemPrefab: one with text content and one with emoji
        // content.
        view.MessageItemViewPrefab = MessageItemPrefab("MessageItem", false);
        view.EmojiMessageItemViewPrefab = MessageItemPrefab("EmojiMessageItem", true);
        return view.gameObject;
    }

    static GameObject MessageItemPrefab(string name, bool emoji)
    {
        var item = Node(name, Prefabs).AddComponent<MessageItemView>();
        // Only one of MessageContentImage and MessageContentText is set on a template; the other
        // field stays unset. Both kinds get a Time label.
        if (emoji)
            item.MessageContentImage = Node("Content", item.transform).AddComponent<Image>();
        else
            item.MessageContentText = Label("Content", item.transform, string.Empty);
        item.TimeText = Label("Time", item.transform, string.Empty);
        return item.gameObject;
    }

    static GameObject BuildFiles(Transform parent)
    {
        var panel = AppPanel("Files", parent, "Files");
        var explorer = Node("Explorer", panel).AddComponent<FileExplorer>();
        explorer.tweenUiRef = Tween;
        // The folder template is a Button under Prefabs with an empty Name label. The field name
        // is used as it stands.
        explorer._folerPrefab = Node("Folder", Prefabs, Art("folder")).AddComponent<Button>();
        Label("Name", explorer._folerPrefab.transform, string.Empty);

        var picture = Viewer("PictureViewer", panel).AddComponent<UIPictureManager>();
        picture.ImgRef = Node("Picture", picture.transform).AddComponent<Image>();
        picture.txtRef = Label("Caption", picture.transform, string.Empty);
        explorer.pictureManagerRef = picture;

        var audio = Viewer("AudioPlayer", panel).AddComponent<UIAudioManager>();
        audio.AudioSliderRef = Node("Progress", audio.transform).AddComponent<Slider>();
        audio.MinTimerTextRef = Label("Elapsed", audio.transform, string.Empty);
        audio.MaxTimerTextRef = Label("Length", audio.transform, string.Empty);
        Press("Play", audio.transform, "Play", audio.PlaySound);
        // The Pause button is the only one that also carries an AudioPauseButton.
        Press("Pause", audio.transform, "Pause", audio.Pause).gameObject.AddComponent<AudioPauseButton>();
        Press("Stop", audio.transform, "Stop", audio.Stop);
        explorer.audioManagerRef = audio;

        var text = Viewer("TextViewer", panel).AddComponent<UITextManager>();
        text.txtTitleRef = Label("Name", text.transform, string.Empty);
        text.txtContentRef = Label("Content", text.transform, string.Empty);
        explorer.textManagerRef = text;

        // Runs while the Files app is built. It needs Application.dataPath from Build, and
        // Directory.GetFiles throws if the Content folder does not exist.
        RegisterFileEntries();
        Press("Home", panel, "Home", PersOS.CloseApp);
        return panel.gameObject;
    }

    /// <summary>
    /// A viewer starts hidden; its Close button slides it away.
    /// </summary>
    static GameObject Viewer(string name, Transform parent)
    {
        var viewer = Panel(name, parent, Art("viewer"));
        viewer.gameObject.SetActive(false);
        // The lambda reads Tween when clicked and slides this viewer out to the left.
        Press("Close", viewer, "Close", () => Tween.HidePanelLeft(viewer));
        return viewer.gameObject;
    }

    /// <summary>
    /// The prefab of each entry under StreamingAssets/Content, under the path FileExplorer loads:
    /// a picture and a sound are named after their file, a text holds the file's lines.
    /// </summary>
    static void RegisterFileEntries()
    {
        var content = Path.Combine(Application.streamingAssetsPath, "Content");
        foreach (var file in Directory.GetFiles(content, "*.prefab", SearchOption.AllDirectories))
        {
            // Builds the key that Resources.Register stores the entry under. For example,
            // ".../Content/Audio/song.prefab" becomes "Audio/song.prefab", then "Audio/song", then
            // "Content/Audio/song". Backslashes become slashes so Windows paths give the same key.
            var path = "Content/" + Path.ChangeExtension(Path.GetRelativePath(content, file), null).Replace('\\', '/');
            var name = Path.GetFileNameWithoutExtension(file);
            var entry = Node(name, Prefabs, Art("file"));
            var button = entry.AddComponent<Button>();
            Label("Name", entry.transform, string.Empty);
            // Sorted by substring of the whole key, with Picture checked first. "Pictures" matches
            // too, a path holding both words counts as a picture, and any other entry becomes a
            // text file.
            if (path.Contains("Picture"))
            {
                var imageFile = entry.AddComponent<ImageFile>();
                imageFile.spriteFile = Art(name);
                imageFile.SpriteName = name;
                button.onClick.AddListener(imageFile.SetImage);
            }
            else if (path.Contains("Audio"))
            {
                var audioFile = entry.AddComponent<AudioFile>();
                // Every sound entry gets a 5-second placeholder clip named after its file.
                audioFile.ClipeFile = Clip(name, 5);
                audioFile.ClipName = name;
                button.onClick.AddListener(audioFile.SetSound);
            }
            else
            {
                var textFile = entry.AddComponent<TextFile>();
                textFile.textFile = name;
                // The text shown is the content of the .prefab file itself, with trailing
                // whitespace and line breaks removed.
                textFile.textContent = File.ReadAllText(file).TrimEnd();
                button.onClick.AddListener(textFile.SetText);
            }
            // Register writes through the dictionary indexer, so a later file with the same key
            // replaces the earlier entry.
            Resources.Register(path, entry);
        }
    }

    static GameObject Icon(Transform home, string name, GameObject badge)
    {
        // Sprite names are "icon_" plus the lowercased name; for example, "Maps" gives
        // "icon_maps".
        var icon = Node(name, home, Art("icon_" + name.ToLowerInvariant()));
        // The icon passes itself to PersOS.OpenApp: the same GameObject stored as DesktopAppIconGo
        // in Build.
        icon.AddComponent<Button>().onClick.AddListener(() => PersOS.OpenApp(icon));
        icon.AddComponent<Notifiable>().NotificationPanelPrefab = badge;
        Label("Label", icon.transform, name);
        return icon;
    }

    static void Clock(Transform parent)
    {
        // Each clock has two UITime labels, one set to Hours and one to Day.
        Node("Hours", parent).AddComponent<UITime>().actualTimeText = UITime.TIME_NEEDED.Hours;
        Node("Day", parent).AddComponent<UITime>().actualTimeText = UITime.TIME_NEEDED.Day;
    }

    static GameObject Node(string name, Transform parent, Sprite sprite = null)
    {
        var node = new GameObject(name);
        // Passing false to SetParent keeps the node's local values instead of recomputing them to
        // hold its world position.
        node.transform.SetParent(parent, false);
        // An Image is added only when a sprite is given, so Node(name, parent) yields an object
        // with only its transform.
        if (sprite != null)
            node.AddComponent<Image>().sprite = sprite;
        return node;
    }

    /// <summary>
    /// A full-screen panel: anchors 0 to 1, so a slide moves it by a whole screen.
    /// </summary>
    static RectTransform Panel(string name, Transform parent, Sprite sprite = null)
    {
        // The cast holds because the GameObject constructor gives every new object a RectTransform
        // as its first component.
        var panel = (RectTransform)Node(name, parent, sprite).transform;
        panel.anchorMin = Vector2.zero;
        panel.anchorMax = new Vector2(1, 1);
        return panel;
    }

    static RectTransform AppPanel(string name, Transform parent, string title)
    {
        var panel = Panel(name, parent, Art("app_background"));
        Label("Title", panel, title);
        return panel;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Press(string name, Transform parent, string label, UnityAction onClick)
    {
        // A button whose caption is a child Text named "Label", with a single click listener.
        var button = Node(name, parent).AddComponent<Button>();
        Label("Label", button.transform, label);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// A placeholder with only a name. Every call makes a new instance, so two calls to Art("x")
    /// give sprites that are not equal under Object's reference comparison.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Mono at 44100 Hz. AudioClip.Create divides the samples back by the frequency, so Clip(name,
    /// 5) gives 220500 samples and a length of 5.0 seconds.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);

    static GoogleMapLocation Place(string address, float latitude = 0, float longitude = 0) =>
        new GoogleMapLocation { address = address, latitude = latitude, longitude = longitude };
}
