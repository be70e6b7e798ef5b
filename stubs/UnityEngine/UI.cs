// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems):
// texts, images, buttons with their click listeners, input fields with their end-of-edit
// listeners, and the drag and pointer-up handlers that a joystick receives.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { listeners.ForEach(call => call()); }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent
        {
            readonly List<Action<string>> listeners = new List<Action<string>>();
            public void AddListener(Action<string> call) { listeners.Add(call); }
            public void Invoke(string text) { listeners.ForEach(call => call(text)); }
        }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>Screen position of the pointer, in pixels.</summary>
        public Vector2 position;
    }

    public interface IEventSystemHandler { }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
