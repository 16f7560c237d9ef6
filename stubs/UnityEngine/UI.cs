// Stand-in for the Unity engine: the UI components.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class RawImage : Component
    {
        public Texture2D texture;
    }

    public class LayoutElement : Component
    {
        public float minHeight;
        public float preferredHeight;
    }

    public class Scrollbar : Component
    {
        public float value;
    }

    public class ScrollRect : Component
    {
        public Scrollbar verticalScrollbar;
    }

    /// <summary>
    /// What a person can tap, slide or type into.
    /// </summary>
    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// The value is kept within minValue..maxValue.
    /// </summary>
    public class Slider : Selectable
    {
        [SerializeField] float current;
        [SerializeField] float max = 1;

        /// <summary>
        /// Setting minValue here does not clamp the current value again, unlike Unity's Slider,
        /// whose minValue setter clamps it as the maxValue setter does.
        /// </summary>
        public float minValue;

        public float value
        {
            get => current;
            set => current = Math.Min(Math.Max(value, minValue), max);
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }
    }
}
