// Stand-in for the Unity engine: the phone's screen and touch, as a console. It prints what a
// person would see and reads what they do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        const string Usage = "commands: tap N | slide N VALUE | type N TEXT | key NAME | wait SECONDS | quit";

        /// <summary>
        /// The numbered controls of the last screen printed.
        /// </summary>
        static readonly List<Selectable> controls = new List<Selectable>();

        public static void Run(TextReader input, TextWriter output)
        {
            PlayerLoop.Paced = true;
            PlayerLoop.Run(1);
            output.WriteLine(Render());
            output.WriteLine(Usage);
            for (string line; (line = input.ReadLine()) != null && line.Trim() != "quit";)
            {
                try
                {
                    Execute(line);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException)
                {
                    output.WriteLine(Usage);
                    continue;
                }
                output.WriteLine(Render());
            }
        }

        /// <summary>
        /// Does one command, numbers referring to the last screen rendered, then runs a second of
        /// frames, or the seconds a wait asks for.
        /// </summary>
        public static void Execute(string command)
        {
            var words = command.Trim().Split(' ', 3);
            Selectable Control() => controls[int.Parse(words[1]) - 1];
            float seconds = 1;
            switch (words[0])
            {
                case "tap":
                    if (Control() is Button button && button.interactable)
                        button.onClick.Invoke();
                    break;
                case "slide":
                    if (Control() is Slider slider && slider.interactable)
                        slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                // Typing sets the text even when the field is not interactable, unlike Unity,
                // where a person cannot type into a non-interactable InputField.
                case "type":
                    ((InputField)Control()).text = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new FormatException();
            }
            PlayerLoop.Run(seconds);
        }

        /// <summary>
        /// Active objects on screen (offsets added up, within half a screen of the center) and not
        /// under a CanvasGroup of alpha 0, in hierarchy order, indented under what they lie in. A
        /// control is numbered and shows what lies in it on its own line. Playing sounds come last.
        /// </summary>
        public static string Render()
        {
            controls.Clear();
            var lines = new List<string>();
            var sounds = new List<string>();
            foreach (var root in Transform.roots.ToArray())
                Walk(root, Vector2.zero, string.Empty, lines, null, sounds);
            lines.AddRange(sounds);
            return string.Join(Environment.NewLine, lines);
        }

        static void Walk(Transform transform, Vector2 at, string indent, List<string> lines, List<string> merged, List<string> sounds)
        {
            var gameObject = transform.gameObject;
            var group = gameObject.GetComponent<CanvasGroup>();
            if (!gameObject.activeSelf || group != null && group.alpha == 0)
                return;
            at += ((RectTransform)transform).anchoredPosition;

            var audio = gameObject.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
                sounds.Add($"playing {audio.clip.name} {audio.time:0.00} of {audio.clip.length:0.00} s");

            var parts = new List<string>();
            Selectable control = null;
            if (Math.Abs(at.x) < Screen.width / 2f && Math.Abs(at.y) < Screen.height / 2f)
            {
                Describe(gameObject, parts);
                control = merged == null ? gameObject.GetComponent<Selectable>() : null;
            }

            if (merged != null)
                merged.AddRange(parts);
            else if (control != null)
            {
                controls.Add(control);
                parts.Insert(0, $"[{controls.Count}]");
                merged = parts;
            }
            else if (parts.Count > 0)
            {
                lines.Add(indent + string.Join(" ", parts));
                indent += "  ";
            }

            foreach (Transform child in transform)
                Walk(child, at, indent, lines, merged, sounds);

            if (control != null)
                lines.Add(indent + string.Join(" ", parts));
        }

        static void Describe(GameObject gameObject, List<string> parts)
        {
            var text = gameObject.GetComponent<Text>();
            if (text != null && text.text != string.Empty)
                parts.Add(text.text);
            var image = gameObject.GetComponent<Image>();
            if (image != null && image.sprite != null)
                parts.Add($"<{image.sprite.name}>");
            var rawImage = gameObject.GetComponent<RawImage>();
            if (rawImage != null && rawImage.texture != null)
                parts.Add($"<image {rawImage.texture.width}x{rawImage.texture.height}>");
            var slider = gameObject.GetComponent<Slider>();
            if (slider != null)
                parts.Add($"slider {slider.value:0.##} ({slider.minValue:0.##} to {slider.maxValue:0.##})");
            var inputField = gameObject.GetComponent<InputField>();
            if (inputField != null)
                parts.Add($"input \"{inputField.text}\"");
        }
    }
}
