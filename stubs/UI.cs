// Stand-in for Unity's UI and events, written from this project's callers: plain values, nothing drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
    }

    public class Slider : Component
    {
        /// <summary>
        /// Plain fields: value is never clamped to maxValue, unlike Unity's Slider, which clamps.
        /// </summary>
        public float value, maxValue;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Shadow : Component
    {
        public Color effectColor;
        public Vector2 effectDistance;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}
