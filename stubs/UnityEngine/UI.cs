// Stand-in for the Unity engine's UI and events (not the engine itself), written from the game's
// callers: the state the game sets and reads, and listeners that run when invoked.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// The events run a snapshot of their listeners on Invoke, and Copy duplicates the listener
    /// list for PlayerLoop's Clone.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
        /// <summary>
        /// Copy carries over listeners added with AddListener, which Unity's Instantiate leaves off
        /// the copy.
        /// </summary>
        internal override UnityEventBase Copy() => new UnityEvent { listeners = new List<UnityAction>(listeners) };
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
        internal override UnityEventBase Copy() => new UnityEvent<T0> { listeners = new List<UnityAction<T0>>(listeners) };
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public UnityEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public UnityEvent<float> onValueChanged = new SliderEvent();
        float current;
        public float value
        {
            get => current;
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public class Canvas : Behaviour { }
}
